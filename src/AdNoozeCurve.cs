/*
 * Slides its object along x between m_PosStart and m_PosEnd by moving a time cursor across the
 * curve's key range each frame, in the direction set by the click toggle or by PlayIn and PlayOut.
 * Awake reads the first and last key times and parks the object at m_PosStart, not moving.
 */
using UnityEngine;

public class AdNoozeCurve : MonoBehaviour
{
	public AnimationCurve m_Curve;

	private float m_Direction = 1;
	
	private float m_CurrentValue;

	public float m_PosStart = 600;

	public float m_PosEnd;

	private float m_Start;

	private float m_End;

	private Transform m_Transform;
	
	
	private void Awake()
	{
		m_Transform = transform;
		m_Direction = 0;

		m_Start = m_Curve[0].time;
		m_End = m_Curve[m_Curve.length - 1].time;

		m_Transform.position = Vector3.right * m_PosStart;
	}
	
	private void Update()
	{
	    // Skips the step when the cursor is at the end and moving forward, or at the start and
	    // moving back or stopped, so a parked object stops rewriting its position.
	    if ((!(m_CurrentValue >= m_End) || !(m_Direction > 0))
	        && (!(m_CurrentValue <= m_Start) || !(m_Direction <= 0)))
	    {
	        m_CurrentValue += Time.deltaTime*m_Direction;
	        m_CurrentValue = Mathf.Clamp(m_CurrentValue, m_Start, m_End);

	        // Curve value 1 gives m_PosStart and 0 gives m_PosEnd; with start 600, end 0 and a
	        // value of 0.5, x = 0.5*600+0 = 300.
	        m_Transform.localPosition = Vector3.right*(m_Curve.Evaluate(m_CurrentValue)*(m_PosStart - m_PosEnd) + m_PosEnd);
	    }
	}

	public void OnClick_SwitchDirection()
	{
		Singleton<ADMSManager>.Instance.TrackEvent (40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName () + ":home:adnooze");

		// The first click after Awake starts forward motion; later clicks reverse it, because
		// negating 0 would leave it stopped.
		if(m_Direction == 0)
		{
			m_Direction = 1;
			
		}
		else
		{
			m_Direction *= -1;
		}
	}

	public void PlayIn()
	{
		m_Direction = 1;
	}

	public void PlayOut()
	{
		m_Direction = -1;
	}

	public void Deactivate()
	{
		if(m_CurrentValue > m_Start)
		{
			animation.Play("ButtonFromTopOUT");
		}
	}
}
