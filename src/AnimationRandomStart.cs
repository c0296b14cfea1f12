/*
 * At Awake, gives the default clip a random speed between m_MinSpeed and m_MaxSpeed and, if
 * m_RandomFrameStart is set, a random start time.
 */
using UnityEngine;

public class AnimationRandomStart : MonoBehaviour 
{
	public float m_MinSpeed = 1;
	public float m_MaxSpeed = 1;

	public bool m_RandomFrameStart = true;

	void Awake () 
	{
		if(animation)
		{
			float randomTime = Random.Range(0f,animation.clip.length);
			float randomSpeed = Random.Range(m_MinSpeed, m_MaxSpeed);

			animation[animation.clip.name].speed = randomSpeed;
			
			if(m_RandomFrameStart)
			{
				animation[animation.clip.name].time = randomTime;
			}
		}
	}
}
