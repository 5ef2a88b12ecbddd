// Stand-in for the Unity engine's UI, events and scene management (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement): components that keep
// their values; a Button invokes its listeners when clicked through OnPointerClick; scenes are
// built by Host.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate listener) { listeners.Add(listener); }

        protected void Call(params object[] args)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { Call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { Call(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { Call(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    /// <summary>Pointers on this host never rest on the UI: buttons are clicked by name.</summary>
    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// One instance made outside any scene, so it is never null, unlike Unity, where current is
        /// the scene's active EventSystem and is null when there is none.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject(int pointerId = -1) { return false; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// eventData is ignored, so any pointer counts, unlike Unity, which invokes onClick only
        /// for the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) Host.Run(onClick.Invoke);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }

        internal static void Clear() { sceneLoaded = null; }

        internal static void RaiseLoaded(string name)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
