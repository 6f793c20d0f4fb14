// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform): plain but working.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        private static int _nextId = 1;
        private readonly int _instanceId = _nextId++;
        internal bool _destroyed;

        public virtual string name { get; set; } = string.Empty;
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => _instanceId;

        private static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (!IsAlive(a) || !IsAlive(b)) return IsAlive(a) == IsAlive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override int GetHashCode() => _instanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Destroys at once (Unity waits for the frame's end), calling OnDisable and OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (var child in go.transform.Children.ToList()) Destroy(child.gameObject);
                    go.transform.SetParent(null);
                    foreach (var c in go.Components.ToList()) Destroy(c);
                    GameObject.All.Remove(go);
                    break;
                // A Transform passed on its own is removed like any other component here; Unity
                // refuses to destroy a Transform component and logs an error.
                case Component c:
                    if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) LifeCycle.Invoke(c, "OnDisable");
                    LifeCycle.Invoke(c, "OnDestroy");
                    c.gameObject.Components.Remove(c);
                    break;
            }
            obj._destroyed = true;
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return GameObject.All.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.Components.OfType<T>().Concat(g is T t ? new[] { t } : Array.Empty<T>())).ToArray();
        }

        /// <summary>
        /// sortMode is ignored; Unity sorts the result by instance ID when given InstanceID.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public enum FindObjectsSortMode { None, InstanceID }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

    /// <summary>Calls the lifecycle methods that Unity calls by name, private ones of base classes included.</summary>
    internal static class LifeCycle
    {
        internal static MethodInfo Find(Type type, string methodName, int argCount)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argCount);
                if (method != null) return method;
            }
            return null;
        }

        internal static bool Invoke(object target, string methodName, object value = null)
        {
            var method = Find(target.GetType(), methodName, 1) is MethodInfo m1 && value != null ? m1 : Find(target.GetType(), methodName, 0);
            if (method == null) return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }
    }

    public partial class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Components.Add(transform = new Transform());
            transform.gameObject = this;
            All.Add(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted in this stub; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the affected components,
        /// which this stub never does here.
        /// </summary>
        public void SetActive(bool value) => _activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds the component and the ones it requires, with its serialized fields filled as Unity's
        /// serializer fills them. Lifecycle methods are the host's to send.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1 })
                {
                    if (required != null && GetComponent(required) == null) AddComponent(required);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            // A second Transform replaces the first one here; Unity does not add a second
            // Transform to a GameObject.
            if (component is Transform newTransform)
            {
                Components.Remove(transform);
                transform = newTransform;
            }
            Serialization.FillFields(component, 0);
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.Children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return Array.Empty<T>();
            var list = new List<T>(GetComponents<T>());
            foreach (var child in transform.Children) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }

        /// <summary>
        /// Searches inactive ancestors as well; by default Unity's GetComponentInParent only looks
        /// on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Calls the named method on every component that has it, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var component in Components.ToList())
            {
                if (!component._destroyed) received |= LifeCycle.Invoke(component, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// Matches the whole name only; Unity's GameObject.Find also accepts a path with '/'
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>Fills null serialized fields the way Unity's serializer does (strings, lists, arrays, serializable classes).</summary>
    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) yield return field;
                }
            }
        }

        internal static void FillFields(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                if (typeof(Object).IsAssignableFrom(type) || type.IsValueType || type.IsInterface || type.IsAbstract) continue;
                var value = field.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string)) value = string.Empty;
                    else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
                    else if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(type);
                    else continue;
                    field.SetValue(target, value);
                }
                if (!(value is string) && !(value is IEnumerable)) FillFields(value, depth + 1);
            }
        }
    }

    public partial class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        /// <summary>As in Unity, a component's name is its GameObject's.</summary>
        public override string name
        {
            get => gameObject is null ? base.name : gameObject.name;
            set
            {
                if (gameObject is null) base.name = value;
                else gameObject.name = value;
            }
        }
        public Transform transform => gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public partial class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            // Awake and OnEnable are not called in this stub; Unity calls both when a
            // ScriptableObject instance is created.
            Serialization.FillFields(instance, 0);
            return instance;
        }
    }

    /// <summary>World position, rotation and scale kept as given; children follow their parent's moves.</summary>
    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Vector3 _position;

        public Vector3 position
        {
            get => _position;
            set
            {
                var delta = value - _position;
                _position = value;
                foreach (var child in Children) child.position += delta;
            }
        }

        public Vector3 localPosition
        {
            // Only the parent's position is taken into account. With a parent at (10, 0, 0) scaled
            // by 2 and a local position of (1, 0, 0), this stub gives the world position (11, 0,
            // 0), while Unity, which applies the parent's rotation and scale, gives (12, 0, 0).
            get => _parent == null ? _position : _position - _parent.position;
            set => position = _parent == null ? value : _parent.position + value;
        }

        /// <summary>
        /// World and local rotation are the same value here, so rotating a parent leaves its
        /// children's rotation and positions unchanged, unlike in Unity.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => Children.Count;
        public Transform root => _parent == null ? this : _parent.root;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        /// <summary>
        /// worldPositionStays is ignored, so the world position is always kept; Unity keeps the
        /// local position instead when the argument is false.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
        }

        public Transform GetChild(int index) => Children[index];
        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();
        public Vector3 TransformPoint(Vector3 point) => localToWorldMatrix.MultiplyPoint(point);
    }
}
