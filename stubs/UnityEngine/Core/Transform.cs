// Stand-in for UnityEngine.Transform and Space (Unity 4 engine API): the hierarchy and local TRS; world
// values are the parent's world transform applied to the local ones.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        #region Local and world values

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the parents' scales axis by axis and ignores rotation; Unity's lossyScale
        /// folds in rotation too, so the two can differ under a rotated parent with non-uniform
        /// scale.
        /// </summary>
        public Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        #endregion

        #region Hierarchy

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return (object)m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }
        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_Parent)
            {
                return;
            }
            if ((object)parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                return;
            }
            Vector3 l_Position = position;
            Quaternion l_Rotation = rotation;
            Vector3 l_Scale = lossyScale;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = l_Position;
                rotation = l_Rotation;
                Vector3 l_ParentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Divide(l_Scale.x, l_ParentScale.x), Divide(l_Scale.y, l_ParentScale.y), Divide(l_Scale.z, l_ParentScale.z));
            }
            Engine.RefreshTree(m_GameObject);
        }

        // Changes the parent only: no world pose kept, no messages.
        internal void SetParentRaw(Transform i_Parent)
        {
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = i_Parent;
            if ((object)i_Parent != null)
            {
                i_Parent.m_Children.Add(this);
            }
        }

        public void DetachChildren()
        {
            foreach (Transform l_Child in m_Children.ToArray())
            {
                l_Child.SetParent(null, true);
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform l_Transform = this; (object)l_Transform != null; l_Transform = l_Transform.m_Parent)
            {
                if ((object)l_Transform == (object)parent)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform Find(string name)
        {
            Transform l_Current = this;
            foreach (string l_Part in name.Split('/'))
            {
                Transform l_Next = null;
                foreach (Transform l_Child in l_Current.m_Children)
                {
                    if (l_Child.name == l_Part)
                    {
                        l_Next = l_Child;
                        break;
                    }
                }
                if ((object)l_Next == null)
                {
                    return null;
                }
                l_Current = l_Next;
            }
            return l_Current;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        #endregion

        #region Conversions and motion

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 l_Point = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return (object)m_Parent == null ? l_Point : m_Parent.TransformPoint(l_Point);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 l_Point = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            l_Point = Quaternion.Inverse(m_LocalRotation) * (l_Point - m_LocalPosition);
            return new Vector3(Divide(l_Point.x, m_LocalScale.x), Divide(l_Point.y, m_LocalScale.y), Divide(l_Point.z, m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion l_Rotation = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * l_Rotation;
            }
            else
            {
                Quaternion l_World = rotation;
                rotation = l_World * (Quaternion.Inverse(l_World) * l_Rotation * l_World);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Vector3 l_Axis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
            rotation = Quaternion.AngleAxis(angle, l_Axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion l_Rotation = Quaternion.AngleAxis(angle, axis);
            position = point + l_Rotation * (position - point);
            rotation = l_Rotation * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 l_Direction = worldPosition - position;
            if (l_Direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(l_Direction, worldUp);
            }
        }

        private static float Divide(float i_Value, float i_By) { return i_By == 0f ? 0f : i_Value / i_By; }

        #endregion
    }
}
