/*
 * Plays the fxVanish clip once, i_Time seconds after BlinkIn, counting down with the physics
 * manager's delta time rather than frame time.
 */
using UnityEngine;

public class fxJetPackBlink : MonoBehaviour {
	
	public Animation m_Fade;
	
	private float m_Timer;
	
	private bool m_PlayFade;
	
	public void BlinkIn(float i_Time)
	{
		m_Timer = i_Time;
		m_PlayFade = true;
	}
	
	void Update () 
	{
		
		m_Timer -= Singleton<PhysicsManager>.Instance.DeltaTime;
		
		if(m_Timer <= 0 && m_PlayFade)
		{
			m_Fade.Play("fxVanish");
			m_PlayFade = false;
		}
	}
}
