// Stand-in for UnityEngine.Object (Unity engine, not available here): names, instance ids, the
// "destroyed objects compare equal to null" rule, Instantiate (hierarchy clone with inner references
// remapped), Destroy at the end of the frame, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = Interlocked.Increment(ref nextId);
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value ?? ""; }

        public int GetInstanceID() { return instanceId; }

        // Unity throws when a destroyed object's members are used
        internal void Alive()
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name
                    + "' has been destroyed but you are still trying to access it.");
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Transform t = TransformOf(original);
            return Cloner.Clone(original, t != null ? t.position : Vector3.zero, t != null ? t.rotation : Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        static Transform TransformOf(Object o)
        {
            if (o is GameObject) return ((GameObject)o).transform;
            if (o is Component) return ((Component)o).transform;
            return null;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = TransformOf(target);
            if (t != null) t.root.gameObject.keepOnLoad = true;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    // Copies a GameObject hierarchy with its components' fields (public and private, whole
    // inheritance chain); references into the copied hierarchy are pointed at the copies.
    internal static class Cloner
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject srcRoot;
            if (original is GameObject) srcRoot = (GameObject)original;
            else if (original is Component) srcRoot = ((Component)original).gameObject;
            else return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            root.transform.localScale = srcRoot.transform.localScale;

            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);

            var made = new List<Component>();
            foreach (var p in pairs) made.Add(p.Value);
            Engine.Created(made);

            if (original is Component) return map[original];
            return root;
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            // Every field of the asset is copied as is, private ones included, and lists or other
            // reference fields are shared with the original. Unity copies only serialized fields,
            // and the copy gets its own lists.
            try { copy = (Object)Activator.CreateInstance(original.GetType(), true); }
            catch (MissingMethodException) { copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType()); }
            var map = new Dictionary<Object, Object>();
            for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelf_ = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform st = src.transform, dt = go.transform;
            if (parent != null) dt.AttachRaw(parent);
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.children.ToArray())
                CopyObjects(child.gameObject, dt, map, pairs);
            return go;
        }

        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                        && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only [NonSerialized] fields of this assembly's UnityEngine types are
                        // skipped. A game class's private or [NonSerialized] fields are copied
                        // into the clone too. Unity's Instantiate copies only serialized fields,
                        // and the rest keep their initializer values.
                        if (f.IsNotSerialized && f.DeclaringType.Assembly == typeof(Object).Assembly
                            && f.DeclaringType.Namespace == "UnityEngine") continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                fieldCache[type] = list;
                return list;
            }
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object m;
                return map.TryGetValue(uo, out m) ? m : value;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array arr = (Array)((Array)value).Clone();
                if (!type.GetElementType().IsValueType && arr.Rank == 1)
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                return arr;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(type);
                    foreach (object o in (IList)value) copy.Add(Remap(o, map));
                    return copy;
                }
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary src = (IDictionary)value;
                    IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry e in src) copy[Remap(e.Key, map)] = Remap(e.Value, map);
                    return copy;
                }
            }
            // A [Serializable] plain class is saved by value with its owner, so the clone gets its own copy.
            if (type.IsClass && type.IsSerializable && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
