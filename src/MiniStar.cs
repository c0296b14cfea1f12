/*
 * A blocker whose Animator gets a Size integer of 150 or 200 for the larger sizes, and which plays
 * an extra Animation each time it causes damage.
 */
using UnityEngine;

public class MiniStar : Blocker
{
    public enum SizeType
    {
        Normal_100,
        Medium_150,
        Large_200
    }

    // Publics
    public SizeType m_Size = SizeType.Normal_100;
    public Animator m_Animator;
    public Animation m_Anim;

    // Functions

    protected override void Start()
    {
        base.Start();
        
        // Normal_100 sets nothing, leaving the Animator's default.
        switch (m_Size)
        {
            case SizeType.Medium_150:
                m_Animator.SetInteger("Size", 150);
                break;
            case SizeType.Large_200:
                m_Animator.SetInteger("Size", 200);
                break;
        }
    }

    protected override void CauseDamage()
    {
        base.CauseDamage();
        m_Anim.Play();
    }
}
