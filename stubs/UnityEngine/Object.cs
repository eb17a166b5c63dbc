// Stand-in for Unity (not Unity itself): objects, components and transforms, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) {
            Transform root = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (root.parent != null) {
                root = root.parent;
            }
            root.gameObject.keepOnLoad = true;
        }
        /// <summary>
        /// The rotation is ignored here, unlike Unity. The copy is returned as T, which for a
        /// component type gives null, whereas Unity returns that component on the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject clone = Engine.Clone(original as GameObject);
            clone.transform.position = position;
            Engine.Awaken(clone);
            return clone as T;
        }

        /// <summary>For the host's part: the components of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects) {
                if (go.activeInHierarchy) {
                    found.AddRange(go.components.FindAll(c => c is T).ConvertAll(c => (T)(object)c));
                }
            }
            return found.ToArray();
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // Unity's rule: a destroyed object equals null and is false as a bool.
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    /// <summary>Thrown when a destroyed object is used.</summary>
    public class MissingReferenceException : Exception {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab, keepOnLoad;
        bool active = true;

        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components) {
                if (!typeof(Transform).IsAssignableFrom(type)) {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (value == active) {
                return;
            }
            active = value;
            if (value) {
                Engine.Awaken(this);
            } else {
                Engine.StopInactiveCoroutines();
            }
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy && !Engine.building) {
                Engine.CallAwake(behaviour);
            }
            return component;
        }
        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default;
        }

        /// <summary>Calls the named method on each script of this object (the host sends OnValidate so).</summary>
        public void SendMessage(string methodName) {
            foreach (Component component in components.ToArray()) {
                if (component is MonoBehaviour behaviour) {
                    Engine.Call(behaviour, methodName);
                }
            }
        }

        /// <summary>
        /// Only the whole name is compared, so a name with '/' is not read as a path as in Unity.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }
        /// <summary>This object's components first, then those of its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>() {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform node, List<T> found) {
            foreach (Component component in node.gameObject.components) {
                if (component is T match) {
                    found.Add(match);
                }
            }
            foreach (Transform child in node.children) {
                if (child.gameObject.activeSelf) {
                    Collect(child, found);
                }
            }
        }
        public T GetComponentInParent<T>() {
            for (Transform node = transform; node != null; node = node.parent) {
                T found = node.gameObject.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field in this stub: setting it runs no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component {
        Vector3 local;
        Vector3 localEuler;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition { get => local; set => local = value; }

        float worldRotation => (parentTransform == null ? 0f : parentTransform.worldRotation) + localEuler.z;
        internal Vector3 lossyScale => parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale);

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Rotate(Vector3 v, float degrees) {
            double rad = degrees * Math.PI / 180.0;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>World position: the parent's position plus the local position turned and scaled by the parent.</summary>
        public Vector3 position {
            get => parentTransform == null ? local : parentTransform.position + Rotate(Scale(parentTransform.lossyScale, local), parentTransform.worldRotation);
            set {
                if (parentTransform == null) {
                    local = value;
                } else {
                    Vector3 v = Rotate(value - parentTransform.position, -parentTransform.worldRotation);
                    Vector3 s = parentTransform.lossyScale;
                    local = new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
                }
            }
        }
        /// <summary>
        /// Only z is combined with the parents' rotation; x and y stay local and move no positions,
        /// unlike Unity.
        /// </summary>
        public Vector3 eulerAngles {
            get => new Vector3(Wrap(localEuler.x), Wrap(localEuler.y), Wrap(worldRotation));
            set => localEuler = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0f : parentTransform.worldRotation));
        }
        static float Wrap(float degrees) {
            float wrapped = degrees % 360f;
            return wrapped < 0f ? wrapped + 360f : wrapped;
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 worldPosition = position;
                float rotation = worldRotation;
                Vector3 scale = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                eulerAngles = new Vector3(localEuler.x, localEuler.y, rotation);
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
        }
        internal void CopyLocal(Transform other) {
            local = other.local;
            localEuler = other.localEuler;
            localScale = other.localScale;
            if (this is RectTransform rect) {
                rect.sizeDelta = ((RectTransform)other).sizeDelta;
            }
        }
        /// <summary>
        /// Does nothing for an object with no parent, where Unity reorders the scene's root
        /// objects.
        /// </summary>
        public void SetAsFirstSibling() {
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(0, this);
            }
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// Always centred on the pivot with size sizeDelta, and anchoredPosition is just
        /// localPosition; Unity derives both from anchors and pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }
}
