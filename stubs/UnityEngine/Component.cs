// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and Transform (plain position/rotation/scale values and the hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject != null ? m_gameObject.m_transform : null; }
        }

        internal override string GetName()
        {
            return m_gameObject != null ? m_gameObject.m_name : m_name;
        }

        internal override void SetName(string value)
        {
            if (m_gameObject != null)
            {
                m_gameObject.m_name = value ?? "";
            }
            else
            {
                m_name = value ?? "";
            }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (this is MonoBehaviour mb)
                {
                    EngineHost.EnabledChanged(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make a transform its own ancestor: " + name);
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            if (wasActive != m_gameObject.activeInHierarchy)
            {
                EngineHost.HierarchyActiveChanged(m_gameObject, wasActive);
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        internal void SetParentRaw(Transform p)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_children[index];
        }

        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.m_gameObject.m_name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>
        /// This iterates a copy taken when enumeration starts, so children that are reparented or
        /// added inside the loop don't change what it visits. Unity's enumerator reads children by
        /// index as it goes.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        /// <summary>
        /// Scales by lossyScale and then rotates, which matches Unity only when there is no skew.
        /// Take a parent scaled (2,1,1) and a child turned 90° about z, both at the origin: the
        /// child's point (1,0,0) maps to (0,2,0) here but to (0,1,0) in Unity. The position setter
        /// and InverseTransformPoint use the same model.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
        }

    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
