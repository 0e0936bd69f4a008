// Stand-in for the Unity engine: Transform, the parent/child tree with local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores only local position, rotation and scale, and derives world values by walking up
    /// m_Parent, applying scale, then rotation, then offset at each level. Changing the parent
    /// rebases the local values, then tells World if activity changed. Unlike Unity, nothing here
    /// ever sets hasChanged, and localEulerAngles can be set but not read.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { set { m_LocalRotation = Quaternion.Euler(value); } }
        public bool hasChanged { get; set; }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if ((object)value == m_Parent) return;
                Vector3 worldPos = WorldPosition();
                Quaternion worldRot = WorldRotation();
                Vector3 worldScale = WorldScale();
                bool wasActive = m_GameObject.activeInHierarchy;
                SetParentRaw(value);
                m_LocalPosition = value == null ? worldPos : value.InverseTransformPoint(worldPos);
                m_LocalRotation = value == null ? worldRot : Quaternion.Mul(Quaternion.Inverse(value.WorldRotation()), worldRot);
                Vector3 ps = value == null ? Vector3.one : value.WorldScale();
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                if (!wasActive && m_GameObject.activeInHierarchy) World.OnActivated(m_GameObject);
                else if (wasActive && !m_GameObject.activeInHierarchy) World.OnDeactivated();
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = value;
            if ((object)value != null) value.m_Children.Add(this);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulerAngles)
        {
            m_LocalRotation = Quaternion.Mul(m_LocalRotation, Quaternion.Euler(eulerAngles));
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + Quaternion.Rotate(m_LocalRotation, Vector3.Scale(m_LocalScale, position));
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            p = Quaternion.Rotate(Quaternion.Inverse(m_LocalRotation), p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        internal Vector3 WorldPosition()
        {
            return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
        }

        internal void SetWorldPosition(Vector3 value)
        {
            m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        internal Quaternion WorldRotation()
        {
            return (object)m_Parent == null ? m_LocalRotation : Quaternion.Mul(m_Parent.WorldRotation(), m_LocalRotation);
        }

        internal Vector3 WorldScale()
        {
            return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.WorldScale(), m_LocalScale);
        }
    }
}
