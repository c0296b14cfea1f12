/// <summary>
/// Slows the physics clock of the world while it lasts; the player keeps its own time.
/// </summary>
public class SlowTime : PowerUp
{
    public float m_TimeScale = 0.5f;

    public override void Collected()
    {
        base.Collected();

        Singleton<PhysicsManager>.Instance.TimeScale = m_TimeScale;

        HUDWindow l_HUD = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow;
        l_HUD.m_SlowMotionFX.StartFX(m_Duration);
    }

    public override void PowerUpDone()
    {
        Singleton<PhysicsManager>.Instance.TimeScale = 1f;

        base.PowerUpDone();
    }
}
