/// <summary>
/// Event ids for ADMSManager.TrackEvent, kept apart from the numbers used directly elsewhere
/// (32, 40, 61, 68 to 71).
/// </summary>
public static class EventIDs
{
    public const int BACK_BUTTON = 80;
    public const int VIDEO_GAMECENTER = 81;
    public const int VIDEO_MIDWAY = 82;
    public const int VIDEO_END = 83;
}
