/// <summary>
/// Collectable pickup with a shield bonus field, 1 unless set.
/// </summary>
public class Health : Collectable
{
    public int m_ShieldBonus = 1;
}
