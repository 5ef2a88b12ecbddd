// Stand-in for the Unity engine's object model: Object (with the engine's null rules), GameObject,
// Component, Behaviour, MonoBehaviour, Transform and RectTransform. The life cycle they trigger
// (Awake, OnEnable, OnDisable) is run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Each object keeps its own name here, so a component's name is not its GameObject's name,
        /// unlike Unity, where Component.name reads and writes the name of the GameObject it sits
        /// on.
        /// </summary>
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        internal Object Clone() { return (Object)MemberwiseClone(); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { Host.Destroy(obj); }

        /// <summary>
        /// Sets the flag on whatever object it is given, root or not, unlike Unity, which keeps
        /// only root objects (or components on them) and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            (obj as GameObject ?? ((Component)obj).gameObject).keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        /// <summary>
        /// Only a GameObject can be cloned here: a component passed as original fails the cast and
        /// throws, unlike Unity, which clones the component's whole GameObject and returns the
        /// matching component of the copy. worldPositionStays is passed on to Host.Clone.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)(Object)Host.Clone((GameObject)(Object)original, parent, worldPositionStays);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, prefab;

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            components.Add(new Transform { go = this });
            if (!prefab) Host.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>False for prefabs and their parts, which have no life cycle.</summary>
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && InScene) Host.Activate(this, value);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            if (type == typeof(RectTransform))
            {
                return transform is RectTransform ? transform : transform.BecomeRect();
            }
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy && InScene && !Host.building) Host.Wake(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>Inactive objects are left out unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        /// <summary>
        /// Inactive objects on the way up are searched too, unlike Unity, whose
        /// GetComponentInParent without includeInactive returns components only from active
        /// GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;
        internal int enabledFrame = -1;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A name, or a path of names split by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Keeps the local position, rotation and scale: every caller passes worldPositionStays false.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!go.prefab) Host.roots.Add(go);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Puts a RectTransform in this transform's place, as adding one does in the engine.</summary>
        internal RectTransform BecomeRect()
        {
            var rect = new RectTransform { go = go, parentTransform = parentTransform, children = children,
                localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            foreach (Transform child in children) child.parentTransform = rect;
            go.components[0] = rect;
            return rect;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Plain stored values that nothing reads in this stub, unlike Unity, where setting them
        /// moves the rect's edges and changes its size.
        /// </summary>
        public Vector2 offsetMin, offsetMax;

        /// <summary>A screen-space canvas is as big as the screen; nothing reads the rect of another.</summary>
        public Rect rect
        {
            get { return GetComponent<Canvas>() != null ? new Rect(0, 0, Screen.width, Screen.height) : new Rect(); }
        }

        /// <summary>
        /// Here this is just the x and y of localPosition, unlike Unity, where it is measured from
        /// the anchors' reference point and matches localPosition only when that point lies on the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
