// Stand-in for the Unity engine's scene objects (UnityEngine is not rebuilt here): game objects,
// their components and transforms, found, parented, activated and destroyed as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum PrimitiveType { Quad }

    public class Object
    {
        public string name = string.Empty;
        /// <summary>
        /// Unity's overloaded == makes a destroyed object equal null; there is no such operator
        /// here, so a destroyed object stays non-null and only this flag marks it.
        /// </summary>
        internal bool destroyed;

        /// <summary>Destroys at once: the object leaves the scene, with its children and components.</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers the removal to the end of the frame; here Find stops seeing the object
            // at once.
            if (obj is GameObject) ((GameObject)obj).Remove();
            else if (obj is Component) ((Component)obj).gameObject.components.Remove((Component)obj);
            if (obj != null) obj.destroyed = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            // Unity copies the whole object with its children, components and values; this copy
            // gets only the name with (Clone) and a bare Renderer.
            GameObject copy = new GameObject(source.name + "(Clone)");
            if (source.renderer != null) copy.AddComponent<Renderer>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public readonly Transform transform;
        public int layer;
        bool activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        /// <summary>An object outside the scene is an asset, such as a loaded prefab.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            if (inScene) scene.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        internal bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Unity calls Awake and OnEnable as the component is added; this stub calls neither.
            if (component is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)(object)component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T) return (T)c;
            return null;
        }

        /// <summary>Calls the named method, whatever its access, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                // A method that no component has is dropped silently, while Unity's default for
                // SendMessage logs an error when there is no receiver.
                MethodInfo method = Engine.FindMethod(c.GetType(), methodName);
                if (method == null || c.destroyed) continue;
                ParameterInfo[] ps = method.GetParameters();
                method.Invoke(c, ps.Length == 0 ? null : new object[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) });
            }
        }

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            scene.Remove(this);
        }

        /// <summary>Finds an active object by its name, or by its path from the top ("a/b/c").</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject o in scene)
            {
                if (!o.activeInHierarchy) continue;
                if (path.Length == 1 && o.name == name) return o;
                if (path.Length > 1 && o.transform.parent == null && o.name == path[0])
                {
                    Transform t = o.transform;
                    for (int i = 1; i < path.Length && t != null; i++) t = t.children.Find(c => c.gameObject.name == path[i] && c.gameObject.activeInHierarchy);
                    if (t != null) return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity's quad also has a mesh filter and a mesh collider; this one has a Renderer
            // alone.
            GameObject o = new GameObject(type.ToString());
            o.AddComponent<Renderer>();
            return o;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
    }

    /// <summary>Position, rotation and scale, each composed through the parents as in Unity.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        Vector3 ToParent(Vector3 p) { return localPosition + localRotation * Vector3.Scale(localScale, p); }
        Vector3 FromParent(Vector3 p) { Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition); return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z); }

        Vector3 TransformPoint(Vector3 p) { return parentTransform == null ? ToParent(p) : parentTransform.TransformPoint(ToParent(p)); }
        Vector3 InverseTransformPoint(Vector3 p) { return FromParent(parentTransform == null ? p : parentTransform.InverseTransformPoint(p)); }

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

        internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                Vector3 ps = value == null ? new Vector3(1f, 1f, 1f) : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                position = p;
                rotation = r;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward.magnitude > 1e-6f) rotation = Quaternion.LookRotation(forward);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }
    }

    /// <summary>
    /// A script. The engine calls its Start once, before its first Update, and its Update every
    /// frame, found by name whatever their access, base classes included.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;

        public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Shader shader;
        public Texture2D mainTexture;

        /// <summary>
        /// The property name is ignored: any texture becomes mainTexture, where Unity sets only the
        /// named property.
        /// </summary>
        public void SetTexture(string propertyName, Texture2D texture) { mainTexture = texture; }
    }

    public class Shader
    {
        public string name;

        /// <summary>
        /// Unity returns null for a shader it cannot find; this stub never does.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    /// <summary>No particles are drawn; the system only keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A perspective camera with Unity's default field of view.</summary>
    public class Camera : Component
    {
        public float fieldOfView = 60f;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * screen.z;
            float w = h * Screen.width / Screen.height;
            Vector3 local = new Vector3((screen.x / Screen.width * 2f - 1f) * w, (screen.y / Screen.height * 2f - 1f) * h, screen.z);
            return transform.position + transform.rotation * local;
        }
    }
}
