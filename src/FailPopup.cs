/*
 * Level-failed popup. Awake disables every UILabel and UISprite under m_RenderersToHide; Start
 * fills the titles with 1-based world and level numbers, sets the Game_SFX volume to 0 and logs
 * analytics. A button records its choice in m_ActionOut and closes the window; the choice runs
 * only after fade-out, directly or, when badges were earned, through BadgesEarnedWindow. The
 * volume is set back to 1 at that point.
 */
using UnityEngine;

public class FailPopup : AnimWindow
{
    public UILabel m_Title;
    public UILabel m_FailLabel;
    /// <summary>
    /// Starts as None; only the button handlers change it, and OnFadeOutComplete reads it once.
    /// </summary>
    private ACTION_OUT m_ActionOut;
    public GameObject[] m_RenderersToHide;

    private enum ACTION_OUT
    {
        None,
        Restart,
        Levels
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Title = null;
        m_FailLabel = null;
        m_RenderersToHide = null;
    }

    protected override void Awake()
    {
        base.Awake();

        // Only the components are disabled and the GameObjects stay active; the default
        // GetComponentsInChildren call skips inactive children.
        foreach (GameObject go in m_RenderersToHide)
        {
            UILabel[] labels = go.GetComponentsInChildren<UILabel>();
            UISprite[] sprs = go.GetComponentsInChildren<UISprite>();

            for (int i = 0; i < labels.Length; ++i)
                labels[i].enabled = false;

            for (int i = 0; i < sprs.Length; ++i)
                sprs[i].enabled = false;
        }
    }

    protected override void Start()
    {
        base.Start();
        LevelManager.Instance.PauseGame(false);
        Singleton<FabricManager>.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 0);

        // Progress indexes are 0-based: world 0, level 2 fills {0} with "1" and {1} with "3".
        m_Title.text = Singleton<LocalizationManager>.Instance.GetString("ID_InGame_Title").Replace("{0}", (Singleton<LevelProgression>.Instance.CurrentWorld + 1).ToString()).Replace("{1}", (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1).ToString());
        m_FailLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Fail_Title");
        Singleton<ADMSManager>.Instance.TrackAppState("levelfailed");

        // Produces, for example, "v60=1|3" for world 0, level 2; the replay event appends the same
        // pair.
        string l_Params = "v60=" + (Singleton<LevelProgression>.Instance.CurrentWorld + 1).ToString() + "|" + (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1).ToString();

        Singleton<ADMSManager>.Instance.TrackEvent(70, l_Params);
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();
        // With no badges earned the action runs now; None matches no case and does nothing.
        if (Singleton<BadgeManager>.Instance.m_BadgesEarned == 0)
        {
            switch (m_ActionOut)
            {
                case ACTION_OUT.Restart:
                    Singleton<LevelProgression>.Instance.ReloadLevel();
                    break;

                case ACTION_OUT.Levels:
                    LoadLevelSelector();
                    break;

                default:
                    break;
            }
        }
        else
        {
            // Otherwise the badge window is shown first and told what to do next through its
            // static m_ActionNext; for None that field is left as it was.
            if (m_ActionOut == ACTION_OUT.Levels)
            {
                BadgesEarnedWindow.m_ActionNext = BadgesEarnedWindow.ACTION_NEXT.LevelSelection;
            }
            else if (m_ActionOut == ACTION_OUT.Restart)
            {
                BadgesEarnedWindow.m_ActionNext = BadgesEarnedWindow.ACTION_NEXT.RestartLevel;
            }
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.BadgesEarnedWindow, 0, null, "Windows", 0);
        }
        // Runs on both paths, undoing the 0 set in Start.
        Singleton<FabricManager>.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 1);
    }

    public void OnClick_Replay()
    {
        string l_Params = "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":levelfailed:tryagain";
        // Yields, for example, "pev1=<app>:levelfailed:tryagain||v60=1|3".
        l_Params += "||v60=" + (Singleton<LevelProgression>.Instance.CurrentWorld + 1).ToString() + "|" + (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1).ToString();

        Singleton<ADMSManager>.Instance.TrackEvent(71, l_Params);

        m_ActionOut = ACTION_OUT.Restart;
        CloseWindow(false);
    }

    public void OnClick_LevelSelection()
    {
        // Unlike Replay, no event is tracked here; the back button also ends up here.
        m_ActionOut = ACTION_OUT.Levels;
        CloseWindow(false);
    }

    public override bool OnBackButton()
    {
        OnClick_LevelSelection();
        return true;
    }
}
