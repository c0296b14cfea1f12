/// <summary>
/// Mission types: NONE is 0, Type_01 is 2 and Type_02 is 3.
/// </summary>
public class MissionTypeID
{
	public enum ID
	{
		NONE,

        Type_01 = 2,
        Type_02,
	}
}
