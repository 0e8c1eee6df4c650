// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation, tags and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isScene;
        internal bool m_dontDestroyOnLoad;
        internal string m_tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            m_name = name ?? "";
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
            {
                m_isScene = true;
                EngineHost.RegisterGameObject(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted here, unlike Unity, which throws for a tag not defined in the
            // project; null becomes "Untagged".
            set { m_tag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            EngineHost.ChangeActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_transform;
            }
            Component c = (Component)Cloner.CreateInstance(componentType);
            c.m_gameObject = this;
            m_components.Add(c);
            if (m_isScene && c is MonoBehaviour mb)
            {
                EngineHost.RegisterBehaviour(mb);
                if (activeInHierarchy)
                {
                    EngineHost.AwakeAndEnable(mb);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (IsAlive(c) && c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component c = GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                Component c = child.m_gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                result.AddRange(GetComponents<T>());
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.m_gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                T c = t.m_gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            EngineHost.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineHost.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            EngineHost.SendMessage(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineHost.SendMessage(this, methodName, value, true, options);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (go.m_name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (rootOnly && go.m_transform.m_parent != null)
                {
                    continue;
                }
                GameObject found = FindPath(go, parts, 1);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindPath(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return go;
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                if (child.m_gameObject.m_name == parts[index] && child.m_gameObject.m_activeSelf)
                {
                    GameObject found = FindPath(child.m_gameObject, parts, index + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array in this stub, where Unity throws.
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (go.m_tag == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }
    }
}
