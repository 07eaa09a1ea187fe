// Stand-in for Unity's object model: Object (with Unity's null rule for destroyed objects),
// GameObject, Component, Behaviour and MonoBehaviour, their messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId = 1;
        internal int _instanceId = _nextId++;
        internal bool _destroyed;
        [SerializeField] string _name = "";

        public string name
        {
            get { return this is Component c && c._gameObject != null ? c._gameObject.name : _name; }
            set
            {
                if (this is Component c && c._gameObject != null)
                {
                    c._gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        internal bool IsAlive
        {
            get { return !_destroyed; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a._destroyed;
            bool bNull = ReferenceEquals(b, null) || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && _destroyed);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            // Unity's ToString gives the type name with its namespace, as in name
            // (UnityEngine.GameObject); this stub gives only the bare type name.
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        Transform _transform;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag is assigned that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here; Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            _transform = transform;
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || _isAsset || !_activeSelf)
                {
                    return false;
                }
                Transform p = _transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tagName)
        {
            // Only the strings are compared here; Unity also reports an error when tagName is not
            // a defined tag.
            return tag == tagName;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                Engine.HierarchyActiveChanged(this, isActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.TakeOver(_transform);
                    _components[0] = rt;
                    _transform = rt;
                }
                return _transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachNew(c);
            return c;
        }

        internal void AttachNew(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            Engine.ComponentAdded(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && c.IsAlive)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T t && c.IsAlive)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return _transform.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _transform.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _transform.GetComponentsInChildren<T>(false);
        }

        public T GetComponentInParent<T>()
        {
            return _transform.GetComponentInParent<T>();
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject == null ? null : _gameObject.transform; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string tagName)
        {
            return _gameObject.tag == tagName;
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.GetComponentsInChildren<T>(false);
        }

        public T GetComponentInParent<T>()
        {
            return transform.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return transform.GetComponentsInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour()
        {
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(routine);
        }
    }

    /// <summary>Copies a hierarchy the way Unity's Instantiate does: every component with its
    /// serialized fields, references inside the copied hierarchy pointing at the copies.</summary>
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateShell(sourceRoot, map);
            CopyAll(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            Transform rt = root.transform;
            Transform st = sourceRoot.transform;
            rt._localScale = st._localScale;
            if (parent != null)
            {
                rt._parent = parent;
                parent._children.Add(rt);
            }
            if (setPose)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else if (parent != null)
            {
                rt._localPosition = st._localPosition;
                rt._localRotation = st._localRotation;
            }
            else
            {
                rt._localPosition = st.position;
                rt._localRotation = st.rotation;
            }
            rt.MarkDirty();
            root._activeSelf = sourceRoot._activeSelf;
            Engine.Activate(root);
            return (Object)map[original];
        }

        static GameObject CreateShell(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            Transform t = st is RectTransform ? new RectTransform() : new Transform();
            GameObject go = new GameObject(source.name, t);
            go.tag = source.tag;
            go.layer = source.layer;
            go._activeSelf = false;
            map[source] = go;
            map[st] = t;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            if (st is RectTransform srt)
            {
                ((RectTransform)t).CopyRect(srt);
            }
            for (int i = 1; i < source._components.Count; i++)
            {
                Component c = source._components[i];
                if (!c.IsAlive)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                Engine.ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (Transform child in st._children)
            {
                if (!child.gameObject.IsAlive)
                {
                    continue;
                }
                GameObject cc = CreateShell(child.gameObject, map);
                cc._activeSelf = child.gameObject._activeSelf;
                cc.transform._parent = t;
                t._children.Add(cc.transform);
            }
            return go;
        }

        static void CopyAll(GameObject source, Dictionary<object, object> map)
        {
            for (int i = 1; i < source._components.Count; i++)
            {
                Component c = source._components[i];
                if (c.IsAlive)
                {
                    object copy = map[c];
                    CopyFields(c, copy, c.GetType(), map);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)copy)._enabled = b._enabled;
                    }
                }
            }
            foreach (Transform child in source.transform._children)
            {
                if (child.gameObject.IsAlive)
                {
                    CopyAll(child.gameObject, map);
                }
            }
        }

        static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (_fields.TryGetValue(type, out List<FieldInfo> list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (serialized && IsSerializableType(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            _fields[type] = list;
            return list;
        }

        /// <summary>
        /// The test recurses, so an array of arrays or a List of Lists counts as serialized here
        /// and is deep-copied by Instantiate, although Unity does not serialize such nested
        /// collections at all.
        /// </summary>
        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsValueType)
            {
                return t.Namespace == "UnityEngine" || t.IsSerializable;
            }
            return t.IsSerializable && !t.IsAbstract && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");
        }

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                f.SetValue(target, CloneValue(f.GetValue(source), map));
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Type t = value.GetType();
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(CloneValue(arr.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine")
                {
                    return value;
                }
                object boxed = Activator.CreateInstance(t);
                CopyFields(value, boxed, t, map);
                return boxed;
            }
            // Reusing the copy already in map keeps shared references and cycles between plain
            // class instances; Unity's serializer stores such instances by value, so after
            // Instantiate two fields that shared one instance hold separate copies unless they are
            // marked SerializeReference.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            // The copy takes the value's runtime type, so a derived instance held in a base-typed
            // field stays derived; Unity serializes a plain field by its declared type and drops
            // the derived part unless SerializeReference is used.
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[value] = instance;
            CopyFields(value, instance, t, map);
            return instance;
        }
    }
}
