using UnityEngine;

/// <summary>
/// Timed pickup: OnPowerUpCollide on contact, OnPowerUpCollected when taken, OnPowerUpDone when its
/// duration has run out (the clock stops while physics is paused) or PowerUpDone ends it early.
/// </summary>
public class PowerUp : Collectable
{
    public delegate void PowerUpEvent(PowerUp i_PowerUp);
    public static event PowerUpEvent OnPowerUpCollide;
    public static event PowerUpEvent OnPowerUpCollected;
    public static event PowerUpEvent OnPowerUpDone;

    public float m_Duration;

    /// <summary>
    /// Negative until taken.
    /// </summary>
    private float m_TimeLeft = -1f;

    /// <summary>
    /// Taken and not yet done.
    /// </summary>
    protected bool Running
    {
        get { return m_TimeLeft >= 0f; }
    }

    protected override void Collide()
    {
        if (OnPowerUpCollide != null)
        {
            OnPowerUpCollide(this);
        }
    }

    public override void Collected()
    {
        if (OnPowerUpCollected != null)
        {
            OnPowerUpCollected(this);
        }

        // Stays alive, hidden, to count its duration.
        collider2D.enabled = false;
        foreach (Renderer l_Renderer in GetComponentsInChildren<Renderer>())
        {
            l_Renderer.enabled = false;
        }
        m_TimeLeft = m_Duration;
    }

    void Update()
    {
        if (m_TimeLeft < 0f || Singleton<PhysicsManager>.Instance.TimeScale == 0f)
        {
            return;
        }

        m_TimeLeft -= Time.deltaTime;

        if (m_TimeLeft < 0f)
        {
            PowerUpDone();
        }
    }

    public virtual void PowerUpDone()
    {
        m_TimeLeft = -1f;

        if (OnPowerUpDone != null)
        {
            OnPowerUpDone(this);
        }

        Destroy(gameObject);
    }
}
