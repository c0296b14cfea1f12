/*
 * An ice planet whose speed modifier grows with the time since the player arrived, and whose
 * reflection animation plays at random intervals through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class IcePlanet : Planet
{
    public Animator m_PlanetReflect;

    public float m_SpeedMod = 1.0f;

    public float m_Acceleration = 0.01f;

    private float m_Timer = 0.0f;

    private bool m_ActiveReflection;

    public override float SpeedMod
    {
        // Lerp clamps its factor, so with acceleration 0.01 the modifier reaches m_SpeedMod after
        // 100 units of physics time and stays there.
        get { return Mathf.Lerp(1.0f,m_SpeedMod,m_Timer*m_Acceleration); }
    }

    protected override void Awake()
    {
        base.Awake();

        m_ActiveReflection = true;
    }

    void Update()
    {
        m_Timer += Singleton<PhysicsManager>.Instance.DeltaTime;

        // The flag keeps only one reflection coroutine running; the coroutine sets it again when
        // it ends.
        if(m_ActiveReflection)
        {
            m_ActiveReflection = false;
            StartCoroutine("IceReflection");
        }
    }

    public override void ArrivedOnPlanet()
    {
        m_Timer = 0.0f;
    }

    private IEnumerator IceReflection()
    {
        // Waits a random 2.1 to 5.2 seconds, then shows the reflection for 0.25 seconds at a
        // random animation speed.
        yield return new WaitForSeconds(Random.Range(2.1f,5.2f));

        m_PlanetReflect.SetBool("Reflect",true);
        m_PlanetReflect.speed = Random.Range(0.8f,1.12f);

        yield return new WaitForSeconds(0.25f);

        m_PlanetReflect.SetBool("Reflect",false);

        m_ActiveReflection = true;
    }
}
