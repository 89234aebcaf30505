// Stand-in for the art and prefabs that Unity's project would hold: blank placeholder trees. Inside one,
// Find("A/B") makes missing children, GetComponent<T>() adds a blank T, and an instantiated blank prefab
// gets its empty serialized fields filled as the prefab would have them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Placeholder
    {
        static int s_Depth;

        internal static bool CanMake(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !type.ContainsGenericParameters && type != typeof(Transform);
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, false);
            go.m_Placeholder = true;
            go.transform.m_Parent = parent;
            parent.m_Children.Add(go.transform);
            if (parent.gameObject.m_InScene) go.EnterScene();
            return go.transform;
        }

        /// <summary>A blank asset (not in the scene), named after the last part of its path.</summary>
        internal static GameObject MakePrefab(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = new GameObject(name, false);
            go.m_Placeholder = true;
            Type t = GameType(name);
            if (t != null) go.AddComponent(t);
            return go;
        }

        static Dictionary<string, Type> s_GameTypes;

        /// <summary>The game's MonoBehaviour of that name, if it has one.</summary>
        internal static Type GameType(string name)
        {
            if (s_GameTypes == null)
            {
                s_GameTypes = new Dictionary<string, Type>();
                foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies)
                {
                    if (a == typeof(Object).Assembly || a.IsDynamic) continue;
                    string an = a.GetName().Name;
                    if (an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit") || an == "netstandard" || an == "mscorlib") continue;
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !s_GameTypes.ContainsKey(t.Name)) s_GameTypes[t.Name] = t;
                    }
                }
            }
            Type found;
            s_GameTypes.TryGetValue(name, out found);
            return found;
        }

        internal static void FillTree(GameObject root)
        {
            foreach (Component c in root.ComponentList.ToArray()) Fill(c);
            foreach (Transform child in root.transform.m_Children.ToArray()) FillTree(child.gameObject);
        }

        /// <summary>Fills the empty serialized fields of a game component: in a placeholder tree all of them,
        /// elsewhere those of a [Serializable] class, which Unity's serializer never leaves null.</summary>
        internal static void Fill(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly || s_Depth > 2) return;
            bool blank = c.gameObject.m_Placeholder;
            s_Depth++;
            try
            {
                FillFields(c, c.transform, blank);
            }
            finally
            {
                s_Depth--;
            }
        }

        static void FillFields(object target, Transform owner, bool blank)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Clone.IsSerialized(f) || f.GetValue(target) != null) continue;
                    object value = blank ? Blank(owner, f.Name, f.FieldType) : Serializable(f.FieldType);
                    if (value == null) continue;
                    f.SetValue(target, value);
                    // a serializable class holds serialized fields of its own
                    if (!(value is Object) && !(value is string) && !(value is System.Collections.IEnumerable)) FillFields(value, owner, blank);
                }
            }
        }

        static object Serializable(Type type)
        {
            if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
            return null;
        }

        static object Blank(Transform owner, string name, Type type)
        {
            if (type == typeof(string)) return "";
            object serializable = Serializable(type);
            if (serializable != null) return serializable;
            // an object a field points at sits in a group of its own, as widgets in a prefab do
            if (type == typeof(GameObject)) return MakeChild(MakeChild(owner, name), name).gameObject;
            if (type == typeof(Transform)) return MakeChild(MakeChild(owner, name), name);
            if (CanMake(type)) return MakeChild(MakeChild(owner, name), name).gameObject.AddComponent(type);
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }
    }
}
