public class AchievementTypeID
{
    /// <summary>
    /// Values are explicit; 1 is not used.
    /// </summary>
    public enum ID
    {
        NONE = 0,
        Type_01 = 2,
        Type_02 = 3,
    }
}
