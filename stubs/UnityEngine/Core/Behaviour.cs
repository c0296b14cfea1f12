// Stand-in for UnityEngine.Behaviour (Unity 4 engine API): the enabled flag; for scripts, changing it sends
// OnEnable/OnDisable while the object is active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    MonoBehaviour l_Script = this as MonoBehaviour;
                    if ((object)l_Script != null)
                    {
                        Engine.Refresh(l_Script);
                    }
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }
}
