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

    /// <summary>
    /// Gone with its level while it runs: the next level gets the normal clock and music pitch.
    /// </summary>
    void OnDestroy()
    {
        if (!Running || PhysicsManager.IsDestroyed())
            return;

        // A paused world resumes with the scale it saved, so the normal one replaces it there.
        PhysicsManager l_Physics = Singleton<PhysicsManager>.Instance;
        bool l_Paused = l_Physics.TimeScale == 0f;
        if (l_Paused)
            l_Physics.ResumePhysics();
        l_Physics.TimeScale = 1f;
        if (l_Paused)
            l_Physics.PausePhysics();

        Singleton<FabricManager>.Instance.ChangePitch(FabricManagerID.SoundEvent.mus_gfk_game, 1f);
    }
}
