// Stands in for Unity 5's UnityEngine.Object: names, instance ids, the destroyed-equals-null rule, Destroy at the
// end of the frame, Instantiate cloning a whole hierarchy by reflection, FindObjectOfType, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, position, rotation); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                // Objects that are neither a GameObject nor a Component, such as
                // ScriptableObjects, are copied shallowly here, so lists and other reference
                // fields stay shared with the original; Unity copies their serialized data
                // instead.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneShell(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                    if (pair.Key is Behaviour) ((Behaviour)pair.Value).on = ((Behaviour)pair.Key).on;
                }
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, worldStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            Engine.AddToScene(clone);
            return (Object)map[original];
        }

        static GameObject CloneShell(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true);
            map[source] = go;
            go.selfActive = source.selfActive;
            go.tag = source.tag;
            go.layer = source.layer;
            Transform st = source.transform;
            if (st is RectTransform) go.ReplaceTransform();
            Transform t = go.transform;
            map[st] = t;
            t.CopyLocal(st);
            if (st is RectTransform) ((RectTransform)t).CopyRect((RectTransform)st);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneShell(child.gameObject, map);
                cc.transform.AttachTo(t);
            }
            return go;
        }

        static bool IsStubType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static bool Serializable(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly; }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) yield break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsStatic && !f.IsLiteral && (IsSerialized(f) || all && IsStubType(t))) yield return f;
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType(), true))
            {
                object v = CloneValue(f.GetValue(from), map);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static readonly object Skip = new object();

        static object CloneOrSame(object v, Dictionary<object, object> map)
        {
            object c = CloneValue(v, map);
            return c == Skip ? v : c;
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && !Serializable(t)) return v;
            object known;
            if (map.TryGetValue(v, out known)) return known;
            if (v is Object) return v;
            // Delegates are copied here and rebound to cloned targets, though Unity does not
            // serialize delegate fields and so leaves them as the new instance's constructor set
            // them.
            if (v is Delegate)
            {
                Delegate result = null;
                foreach (Delegate d in ((Delegate)v).GetInvocationList())
                {
                    object target;
                    Delegate nd = d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                    result = Delegate.Combine(result, nd);
                }
                return result;
            }
            if (v is Array)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneOrSame(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CloneOrSame(e, map));
                return nl;
            }
            // Generic dictionaries are copied here, though Unity does not serialize dictionaries
            // and leaves such a field as the new instance's field initializer set it.
            if (v is IDictionary && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[CloneOrSame(e.Key, map)] = CloneOrSame(e.Value, map);
                return nd;
            }
            if (!IsStubType(t) && !Serializable(t)) return Skip;
            object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Registering the copy before its fields keeps shared references and cycles shared in
            // the clone, whereas Unity serializes plain classes inline, so two fields pointing at
            // one object get separate copies.
            map[v] = n;
            foreach (FieldInfo f in Fields(t, true))
            {
                f.SetValue(n, CloneOrSame(f.GetValue(v), map));
            }
            return n;
        }
        #endregion

        internal static void FillSerialized(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType(), false))
            {
                if (f.GetValue(target) != null) continue;
                Type ft = f.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                else if (ft.IsClass && !ft.IsAbstract && Serializable(ft) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                    && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(ft, true);
                    FillSerialized(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }
    }
}
