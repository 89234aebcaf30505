// Stand-in for UnityEngine.Object: names, the "destroyed equals null" rule, Instantiate (a clone of the
// tree with its components and serialized field values), Destroy at frame end, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        internal virtual string ObjectName { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (typeof(GameObject) == type) return go;
                foreach (Component c in go.ComponentList)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) return c;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentList)
                {
                    if (c is T) found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject) return Clone.CloneTree((GameObject)original, null);
            if (original is Component)
            {
                GameObject go = Clone.CloneTree(((Component)original).gameObject, null);
                return go.GetComponent(original.GetType());
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Clone.CopyFields(original, copy, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

    }

    /// <summary>What Unity's serializer does on Instantiate: a clone of the tree, serialized fields copied,
    /// references inside the tree pointed at their clones.</summary>
    static class Clone
    {
        internal static GameObject CloneTree(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyObjects(original, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null) root.transform.SetParent(parent, false);
            // the clone lives in the scene: fill what a blank prefab would hold, then wake it up
            Placeholder.FillTree(root);
            root.EnterScene();
            return root;
        }

        static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            copy.layer = original.layer;
            copy.m_Tag = original.m_Tag;
            copy.m_Placeholder = original.m_Placeholder;
            map[original] = copy;
            Transform ot = original.transform;
            Transform ct = copy.transform;
            map[ot] = ct;
            ct.m_LocalPosition = ot.m_LocalPosition;
            ct.m_LocalRotation = ot.m_LocalRotation;
            ct.m_LocalScale = ot.m_LocalScale;
            foreach (Component c in original.ComponentList)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = copy;
                if (c is Behaviour) ((Behaviour)cc).m_Enabled = ((Behaviour)c).m_Enabled;
                copy.ComponentList.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in ot.m_Children)
            {
                GameObject cchild = CopyObjects(child.gameObject, map);
                cchild.transform.m_Parent = ct;
                ct.m_Children.Add(cchild.transform);
            }
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine" && t != from.GetType()) break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object value;
                    if (TryCopyValue(f.FieldType, f.GetValue(from), map, out value)) f.SetValue(to, value);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return true;
            // the stand-ins keep their state in private fields, as the libraries serialize theirs
            return f.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        static bool TryCopyValue(Type type, object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null) return !typeof(Delegate).IsAssignableFrom(type);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
            if (value is Object)
            {
                Object mapped;
                if (map != null && map.TryGetValue((Object)value, out mapped)) copy = mapped;
                return true;
            }
            if (type.IsValueType) return true;
            if (value is Delegate) return false;
            if (type.IsArray)
            {
                Array a = (Array)value;
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    TryCopyValue(type.GetElementType(), a.GetValue(i), map, out e);
                    n.SetValue(e, i);
                }
                copy = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList l = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object e;
                    TryCopyValue(et, item, map, out e);
                    l.Add(e);
                }
                copy = l;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(type);
                CopyFields(value, n, map);
                copy = n;
                return true;
            }
            return false;
        }
    }
}
