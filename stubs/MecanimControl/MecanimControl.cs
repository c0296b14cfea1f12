// Stand-in for the MecanimControl animation plug-in: keeps the target Animator state and plays it on the Animator beside it.
using UnityEngine;

public class MecanimControl : MonoBehaviour
{
    int m_Target;

    public int Target
    {
        get { return m_Target; }
    }

    public void SetTarget(int i_StateHash)
    {
        m_Target = i_StateHash;
        Animator l_Animator = GetComponent<Animator>();
        if (l_Animator != null)
        {
            l_Animator.Play(i_StateHash);
        }
    }
}
