/*
 * Flare effect for a timed slow motion. StartFX stores the hold time and activates the object, and
 * OnEnable freezes each flare at a random frame. SlowMotionIN plays the flares and starts a
 * coroutine that eases their speed from 3 down to 0.13, holds, then enables the flare renderers,
 * eases speed from 0.1 up to 3 and deactivates the object. Update applies the easing while either
 * phase flag is set.
 */
using UnityEngine;
using System.Collections;

public class fxSlowMotionMain : MonoBehaviour {
	
	public Animation[] m_AnimFlares;
	
	public SpriteRenderer[] m_FlareRenderers;
	
	private bool m_ActivateIN;
	
	private bool m_ActivateOUT;
	
	private float m_SpeedTime = 1.8f;
	
	private float m_Speed;
	
	private float m_PwrUpDuration;
	
	public void StartFX(float i_Duration)
	{
		// Hold time is the total minus two 1.8-second ramps: a 10-second duration holds 10 - 3.6 =
		// 6.4 seconds.
		m_PwrUpDuration = i_Duration - m_SpeedTime * 2;
		gameObject.SetActive(true);
	}
	
	void OnEnable()
	{
		foreach(Animation anim in m_AnimFlares)
		{
			// Speed 0 holds each flare at its random frame until SlowMotionIN plays it.
			anim[anim.clip.name].speed = 0;
			anim[anim.clip.name].time = Random.Range(0,anim.clip.length);
		}
	}
	
	void Update () 
	{
		if(m_ActivateIN)
		{
			// Below 0.13 the speed snaps to that floor; the != 0 test sends a zero speed straight
			// to the floor too.
			if(m_Speed > 0.13f && m_Speed != 0)
			{
				// At 1.8 per second over 1.8 seconds the speed falls by 3.24, enough to reach the
				// floor from 3.
				m_Speed -= Time.deltaTime * m_SpeedTime;
			}
			else
			{
				m_Speed = 0.13f; 
			}
			
			foreach(Animation anim in m_AnimFlares)
			{
				anim[anim.clip.name].speed = m_Speed;
			}
			
		}
		
		if(m_ActivateOUT)
		{
			// Likewise, 3 is the ceiling, and a zero speed snaps straight to it.
			if(m_Speed < 3 && m_Speed != 0)
			{
				m_Speed += Time.deltaTime * m_SpeedTime;
			}
			else
			{
				m_Speed = 3; 
			}
			
			foreach(Animation anim in m_AnimFlares)
			{
				anim[anim.clip.name].speed = m_Speed;
			}
			
		}
	}	
	
	
	private void SlowMotionIN()
	{
		foreach(Animation anim in m_AnimFlares)
		{
			anim.Play();
		}
		
		StartCoroutine("SlowMotionEnter");
	}
	
	IEnumerator SlowMotionEnter () 
	{
		
		// The ramps start from these values, and each phase flag stays up for m_SpeedTime seconds.
		m_Speed = 3;
		m_ActivateIN = true;

		yield return new WaitForSeconds(m_SpeedTime);
		m_ActivateIN = false;
		
		yield return new WaitForSeconds(m_PwrUpDuration);

		m_Speed = 0.1f;
		m_ActivateOUT = true;
		
		foreach(SpriteRenderer flareRender in m_FlareRenderers)
		{
			flareRender.enabled = true;
		}
		
		yield return new WaitForSeconds(m_SpeedTime);
		m_ActivateOUT = false;

		// Deactivating ends the effect; a later StartFX re-enables the object and OnEnable
		// re-randomizes the flares.
		gameObject.SetActive(false);

	}
}
