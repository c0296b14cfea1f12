/// <summary>
/// Timed pickup: OnPowerUpCollide on contact, OnPowerUpCollected when taken, OnPowerUpDone when it ends.
/// </summary>
public class PowerUp : Collectable
{
    public delegate void PowerUpEvent(PowerUp i_PowerUp);
    public static event PowerUpEvent OnPowerUpCollide;
    public static event PowerUpEvent OnPowerUpCollected;
    public static event PowerUpEvent OnPowerUpDone;

    public float m_Duration;

    public override void Collected()
    {
        if (OnPowerUpCollected != null)
        {
            OnPowerUpCollected(this);
        }
    }

    public void PowerUpDone()
    {
        if (OnPowerUpDone != null)
        {
            OnPowerUpDone(this);
        }
    }
}
