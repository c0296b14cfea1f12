/// <summary>
/// Shown after a level when badges were earned; m_ActionNext is what follows it.
/// </summary>
public class BadgesEarnedWindow : AnimWindow
{
    public enum ACTION_NEXT
    {
        NextLevel,
        LevelSelection,
        RestartLevel,
    }

    public static ACTION_NEXT m_ActionNext;
}
