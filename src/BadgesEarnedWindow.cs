using UnityEngine;

/// <summary>
/// Shown after a level when badges were earned: one panel per badge earned this run. Continue
/// closes it, and m_ActionNext, chosen on the result or fail popup, is carried out.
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

    public UIGrid m_Grid;
    public GameObject m_Panel;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Grid = null;
        m_Panel = null;
    }

    protected override void Start()
    {
        base.Start();

        foreach (BadgeManager.BadgeInfo l_Info in Singleton<BadgeManager>.Instance.m_BadgesEarned_Infos)
        {
            GameObject l_Panel = Instantiate(m_Panel) as GameObject;
            l_Panel.transform.parent = m_Grid.transform;
            l_Panel.transform.localScale = Vector3.one;
            l_Panel.GetComponent<Panel_BadgeView>().Init(l_Info.m_IconName, l_Info.GetNameLoc(), true);
        }
        m_Grid.Reposition();
    }

    public void OnClick_Continue()
    {
        CloseWindow(false);
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        switch (m_ActionNext)
        {
            case ACTION_NEXT.NextLevel:
                // As the result popup does: past the last open level, back to the picker.
                if (!Singleton<LevelProgression>.Instance.LoadNextLevel())
                {
                    LevelSelectorWindow.m_UnlockNewWorld = true;
                    LoadLevelSelector();
                }
                break;
            case ACTION_NEXT.LevelSelection:
                LoadLevelSelector();
                break;
            case ACTION_NEXT.RestartLevel:
                Singleton<LevelProgression>.Instance.ReloadLevel();
                break;
        }
    }
}
