// Stand-in for Unity's built-in components. No simulation: rendering, audio, particles, cameras and animators
// keep the values set on them; colliders and rigidbodies only hold their settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public int cullingMask { get; set; } = -1;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // A plain pin-hole projection on the screen of Screen.width x Screen.height.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z == 0f ? 1e-5f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x * f / z, Screen.height * 0.5f + local.y * f / z, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * position.z / f, (position.y - Screen.height * 0.5f) * position.z / f, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, 1f));
            return new Ray(transform.position, p - transform.position);
        }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Size); } }
        internal virtual Vector3 Size { get { return Vector3.zero; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Vector3 Size { get { return Vector3.Scale(size, transform.lossyScale); } }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector3 Size { get { return Vector3.one * radius * 2f; } }
    }

    /// <summary>What a contact hands to OnCollisionEnter; a caller makes it, as the engine would.</summary>
    public class Collision
    {
        readonly Collider m_Collider;

        public Collision(Collider collider) { m_Collider = collider; }

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public class Renderer : Component
    {
        Material[] m_Materials = { new Material() };
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new[] { value }; }
        }

        public Material[] materials
        {
            get { return m_Materials; }
            set { m_Materials = value; }
        }

        public Material[] sharedMaterials
        {
            get { return m_Materials; }
            set { m_Materials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh = new Mesh();

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Play(bool withChildren) { }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public struct AnimatorStateInfo
    {
        internal float m_NormalizedTime;

        /// <summary>With no animation clips here, the state a caller asks about is the one playing.</summary>
        public bool IsName(string name) { return true; }

        /// <summary>How far the state has played: one clip length is one second since it was entered.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        float m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public void SetTrigger(string name) { Set(name, true); }

        void Set(string name, object value)
        {
            object old;
            if (m_Parameters.TryGetValue(name, out old) && Equals(old, value)) return;
            m_Parameters[name] = value;
            m_StateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_NormalizedTime = (Time.time - m_StateStart) * speed };
        }

        public bool IsInTransition(int layerIndex) { return false; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class GUIContent
    {
        internal readonly Texture m_Image;

        public GUIContent(Texture image) { m_Image = image; }
    }

    public sealed class GUIStyle
    {
        public Vector2 CalcSize(GUIContent content)
        {
            return content.m_Image == null ? Vector2.zero : new Vector2(content.m_Image.width, content.m_Image.height);
        }
    }

    public sealed class GUISkin : Object
    {
        readonly GUIStyle m_Label = new GUIStyle();

        public GUIStyle label { get { return m_Label; } }
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>Immediate-mode GUI: nothing is drawn and no button is ever pressed.</summary>
    public static class GUI
    {
        static readonly GUISkin s_Skin = new GUISkin();

        public static GUISkin skin { get { return s_Skin; } }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}
