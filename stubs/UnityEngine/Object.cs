// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (null checks, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base engine object whose == treats a destroyed object as equal to null. Destroy is queued or
    /// run at once through EngineHost, and the scene searches cover active GameObjects and their
    /// live components. Instantiate goes through Cloner, which copies a GameObject tree, points
    /// references from the originals to their copies, registers the new objects and activates the
    /// tree.
    /// </summary>
    public class Object
    {
        internal string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroying;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value ?? "";
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a);
            bool bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
            {
                return aAlive == bAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return m_destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineHost.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.gameObject;
            }
            // Any GameObject gets the flag here, whether child or root; Unity applies
            // DontDestroyOnLoad only to root GameObjects or components on them and logs a warning
            // otherwise.
            if (go != null)
            {
                go.m_dontDestroyOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; ++i)
            {
                result[i] = (T)all[i];
            }
            return result;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (IsAlive(c) && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result.ToArray();
        }
    }

    internal static class Cloner
    {
        public static Object Clone(Object original)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceGo = sourceComponent.gameObject;
            }
            if (sourceGo == null)
            {
                // An object that is neither a GameObject nor a component is copied with
                // MemberwiseClone, a shallow copy, so its list and array fields stay shared with
                // the original; Unity's Instantiate copies serialized data into a separate new
                // object.
                Object copy = (Object)CloneMemberwise(original);
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(sourceGo, map);
            root.m_name = sourceGo.m_name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, (Component)pair.Value, map);
                }
            }
            root.transform.position = sourceGo.transform.position;
            root.transform.rotation = sourceGo.transform.rotation;
            List<GameObject> created = new List<GameObject>();
            CollectHierarchy(root, created);
            foreach (GameObject go in created)
            {
                go.m_isScene = true;
                EngineHost.RegisterGameObject(go);
            }
            foreach (GameObject go in created)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        EngineHost.RegisterBehaviour(mb);
                    }
                }
            }
            EngineHost.ActivateTree(root);
            if (sourceComponent != null)
            {
                return map[sourceComponent];
            }
            return root;
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_children)
            {
                CollectHierarchy(child.gameObject, list);
            }
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.m_name, false);
            copy.m_tag = source.m_tag;
            copy.layer = source.layer;
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            Transform st = source.transform;
            Transform ct = copy.transform;
            ct.m_localPosition = st.m_localPosition;
            ct.m_localRotation = st.m_localRotation;
            ct.m_localScale = st.m_localScale;
            map[st] = ct;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || !Object.IsAlive(c))
                {
                    continue;
                }
                Component nc = (Component)CreateInstance(c.GetType());
                nc.m_gameObject = copy;
                copy.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.m_parent = ct;
                ct.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static object CreateInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static object CloneMemberwise(object source)
        {
            MethodInfo mw = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mw.Invoke(source, null);
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Every instance field below the engine base classes is collected, private and
        /// non-serialized ones included, with only delegates skipped; Unity's Instantiate copies
        /// just serialized fields and leaves the rest at the values a new object starts with.
        /// </summary>
        private static FieldInfo[] GetCopyFields(Type type)
        {
            if (s_fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    fields.Add(f);
                }
            }
            FieldInfo[] result = fields.ToArray();
            s_fieldCache[type] = result;
            return result;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour sb)
            {
                ((Behaviour)target).m_enabled = sb.m_enabled;
            }
            CopyFieldValues(source, target, GetCopyFields(source.GetType()), map, 0);
        }

        private static void CopyFieldValues(object source, object target, FieldInfo[] fields, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(source);
                if (TryRemap(value, map, depth, out object copy))
                {
                    f.SetValue(target, copy);
                }
            }
        }

        private static bool TryRemap(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    copy = array.Clone();
                    return true;
                }
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    newArray.SetValue(RemapElement(array.GetValue(i), map), i);
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    newList.Add(RemapElement(element, map));
                }
                copy = newList;
                return true;
            }
            if (type.IsValueType)
            {
                return true;
            }
            bool userSerializable = type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
            if (depth < 8 && userSerializable)
            {
                object nested = CreateInstance(type);
                CopyFieldValues(value, nested, type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), map, depth + 1);
                copy = nested;
                return true;
            }
            return false;
        }

        private static object RemapElement(object element, Dictionary<Object, Object> map)
        {
            return element is Object eo && map.TryGetValue(eo, out Object mapped) ? mapped : element;
        }
    }
}
