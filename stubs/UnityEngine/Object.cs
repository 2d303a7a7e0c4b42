// Stand-in for the engine (UnityEngine): the base of every scene object and asset. No drawing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        string objName = "";
        internal bool destroyed;

        public HideFlags hideFlags;

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override int GetHashCode() { return id; }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        internal Object ShallowClone() { return (Object)MemberwiseClone(); }

        /// <summary>Destroys the object at the end of the frame (after the given delay).</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored in this stub; Unity refuses to destroy an asset
            // unless it is true.
            if (obj == null) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, position, rotation);
        }

        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, null, null); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
    }

    /// <summary>
    /// The serializer's defaults for a new script: its serialized fields (public or [SerializeField])
    /// hold "" for a string, an empty array or list, and a new instance of a [Serializable] class.
    /// </summary>
    static class Serialized
    {
        public static void FillDefaults(object o, int depth)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (depth < 7 && ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    object v = Activator.CreateInstance(ft);
                    FillDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        /// <summary>The serialized fields (public non-readonly without [NonSerialized], or [SerializeField]), the script's and its base scripts'.</summary>
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }
    }

    /// <summary>Deep copy of an object tree; references inside the tree are pointed at the copies.</summary>
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                Object asset = original.ShallowClone();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(srcRoot, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Value is Component c && !(c is Transform)) Repoint(c, map);
            copy.name = srcRoot.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            // With no parent the copy stands where its original stands in the world (a scene object's template).
            if (parent == null && srcRoot.transform.parent != null)
            {
                copy.transform.position = srcRoot.transform.position;
                copy.transform.rotation = srcRoot.transform.rotation;
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Engine.Register(copy, true);
            if (copy.activeInHierarchy) copy.Activate();
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.activeSelfValue = src.activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.CopyLocal(st);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // The clone copies every field, including private fields that are not serialized,
                // whereas Unity's Instantiate carries over only serialized fields.
                Component cc = (Component)c.ShallowClone();
                // A copy is a new script: it wakes and starts on its own, even when its original already has.
                if (cc is Behaviour b) b.awoken = b.started = b.onEnabledCalled = false;
                cc.Attach(dst);
                map[c] = cc;
            }
            foreach (Transform child in st.children.ToArray())
                CopyTree(child.gameObject, map).transform.SetParent(dt, false);
            return dst;
        }

        static void Repoint(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                    object v = f.GetValue(c);
                    object nv = Map(v, map, 0);
                    if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
                }
        }

        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            // Arrays whose elements are primitive fall through to the end and are returned as they
            // are, so the copy shares them with the original; Unity's Instantiate gives the copy
            // its own arrays.
            if (v is Array arr && !arr.GetType().GetElementType().IsPrimitive)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is System.Collections.IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Map(item, map, depth + 1));
                return copy;
            }
            Type t = v.GetType();
            // Instances of classes without [Serializable], and of types in the System namespace,
            // stay shared with the original in this stub, whereas Unity's Instantiate does not
            // copy such references at all.
            if (depth < 8 && t.IsClass && t.IsSerializable && !(v is string) && !(v is Delegate) && t.Namespace != "System")
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Map(f.GetValue(copy), map, depth + 1));
                return copy;
            }
            return v;
        }
    }
}
