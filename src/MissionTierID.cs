/// <summary>
/// Mission tiers: NONE is 0, and Tier_01 to Tier_03 run 2 to 4.
/// </summary>
public class MissionTierID
{
	public enum ID
	{
		NONE,

        Tier_01 = 2,
        Tier_02,
        Tier_03
	}
}
