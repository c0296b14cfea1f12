public class CollectableJetPack : PowerUp
{
    /// <summary>
    /// Longest jump while the jet pack is on.
    /// </summary>
    public float m_JumpTime;
}
