/*
 * Triggers the "explode" animation after random delays; Update counts down and RestartAnim draws
 * the next delay.
 */
using UnityEngine;

public class Volcano : MonoBehaviour
{
	private float m_CurrentTime;
	private Animator m_Anim;
	public float m_MinRand = 2.0f;
	public float m_MaxRand = 15.0f;

	void Awake()
	{
  	    m_Anim = GetComponent<Animator>();
	    RestartAnim();
	}
	
	void Update()
	{
	    // −1 marks waiting for RestartAnim, and the countdown pauses until then.
	    if(m_CurrentTime != -1.0f)
	    {
            m_CurrentTime -= Time.deltaTime;
            
            if (m_CurrentTime <= 0.0f)
            {
               m_Anim.SetTrigger("explode");
               // The next delay is drawn 1.5 s after the trigger.
               Invoke("RestartAnim", 1.50f);
               m_CurrentTime = -1.0f;
            }
	    }
	}
	
	private void RestartAnim()
	{
	    // The delay is a float drawn from m_MinRand to m_MaxRand, 2 to 15 s by default.
	    m_CurrentTime = Random.Range(m_MinRand, m_MaxRand);
	}
}
