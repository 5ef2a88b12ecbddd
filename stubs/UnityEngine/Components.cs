// Stand-in for the Unity engine's rendering, audio and physics objects: named placeholders that
// keep the values the scripts give them (no drawing, no sound, no physics), plus a Camera whose
// WorldToScreenPoint is a real perspective projection, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public byte[] bytes;
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetColor(string property, Color value) { properties[property] = value; }
        public void SetFloat(string property, float value) { properties[property] = value; }
        public float GetFloat(string property) { return properties.TryGetValue(property, out object v) ? (float)v : 0; }
    }

    public class Renderer : Component
    {
        Material[] materials = new Material[1];
        bool ownMaterial;

        public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; } }
        public Material[] sharedMaterials { get { return (Material[])materials.Clone(); } set { materials = (Material[])value.Clone(); } }

        /// <summary>The first read gives this renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && materials[0] != null) materials[0] = new Material(materials[0]);
                ownMaterial = true;
                return materials[0];
            }
            set
            {
                materials[0] = value;
                ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class TextMesh : Component { }

    public class ParticleSystem : Component
    {
        public void Emit(int count) { }
    }

    public class Rigidbody : Component { }

    public class Collision { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip played as a one-shot effect.</summary>
        public AudioClip lastOneShot;

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip audio, float volumeScale) { lastOneShot = audio; }
    }

    public class AudioLowPassFilter : Behaviour { }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active, enabled camera.</summary>
        public static Camera main { get { return Host.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); } }

        /// <summary>Pixels from the bottom left, z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(
                (local.x / (local.z * tan * aspect) + 1) * 0.5f * Screen.width,
                (local.y / (local.z * tan) + 1) * 0.5f * Screen.height,
                local.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class SerializeField : Attribute { }
    public class PropertyAttribute : Attribute { }
    public sealed class SpaceAttribute : PropertyAttribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }
}
