/*
 * Moves its object along y between m_BottomPos and m_TopPos by moving a clamped time cursor across
 * the curve's keys each frame, in the direction set by PlayIn or PlayOut. Awake leaves it stopped,
 * yet the position is still rewritten every frame.
 */
using UnityEngine;

public class ComingSoonDrop : MonoBehaviour
{
    public AnimationCurve m_Curve;

    private float m_BottomPos;

    private float m_CurrentValue;

    private float m_Direction = 1f;

    private Transform m_Transform;

    private float m_TopPos = 600f;

    private void Awake()
    {
        this.m_Transform = base.transform;
        this.m_Direction = 0f;
    }

    private void Update()
    {
        this.m_CurrentValue += Time.deltaTime * this.m_Direction;
        this.m_CurrentValue = Mathf.Clamp(this.m_CurrentValue, this.m_Curve[0].time, this.m_Curve[this.m_Curve.length - 1].time);
        // Curve value 1 puts it at m_TopPos and 0 at m_BottomPos; with bottom 0, a value of 0.25
        // gives y = 150.
        this.m_Transform.localPosition = (Vector3.up * ((this.m_Curve.Evaluate(this.m_CurrentValue) * (this.m_TopPos - this.m_BottomPos)) + this.m_BottomPos));
    }

    public void PlayIn()
    {
        this.m_Direction = 1f;
    }

    public void PlayOut()
    {
        this.m_Direction = -1f;
    }
}
