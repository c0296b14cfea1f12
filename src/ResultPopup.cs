/*
 * End-of-level results screen. Start mutes the game SFX volume, reads this run's LevelData and the
 * previous record from the profile, sends a LevelFinished event and shows the time and gem
 * counters at zero. AEv_GetResults starts CollectRewards, which raises the time, sticker and gem
 * flags one after another; Update consumes each flag, counting the labels up and playing star
 * animations, and CollectRewards finally plays the button animation. Each button records an
 * ACTION_OUT and closes the window. OnFadeOutComplete then carries out that action, or hands it to
 * BadgesEarnedWindow if badges were earned, and restores the SFX volume.
 */
using UnityEngine;
using System.Collections;

public class ResultPopup : AnimWindow
{
    public UILabel m_Title;

    public UILabel  m_Time;

    public UISprite m_Sticker;
    public UISprite m_StickerSocket;
    public UILabel  m_StarGems;

    public Animation[] m_AnimRewards;			//00_Objective | 01_Sticker | 02_StarGems
	public float m_TimeBetweenRewards = 0.0f;

    public Animation m_AnimBtns;
    public MenuButton m_ButtonNext;

    public GameObject[] m_RenderersToHide;

    public UISprite m_Star_Timer;
    public UISprite m_Star_Objective;
    public UISprite m_Star_Gems;

    private float   m_ValueTime;
    private int     m_ValueGem;

    /// <summary>
    /// Seconds each counter takes to go from 0 to full: the percent grows by deltaTime/0.6, so at
    /// 30 fps it takes about 18 frames.
    /// </summary>
    private float   m_Increment_Speed = 0.6f;

    private bool    m_Increment_Time;
    private bool    m_Increment_Sticker;
    private bool    m_Increment_Gem;

    private float   m_Percent_Time;
    private float   m_Percent_Gem;

    /// <summary>
    /// Read in Start; when true, a DreamUnlockPopup is pushed over this screen.
    /// </summary>
    public static bool m_UnlockDream = false;

    /// <summary>
    /// Chosen by the button handlers and acted on only in OnFadeOutComplete; None triggers nothing
    /// there.
    /// </summary>
    enum ACTION_OUT
    {
        None,
        Restart,
        Levels,
        Next
    }

    private ACTION_OUT m_ActionOut = ACTION_OUT.None;

    private LevelData m_PreviousLevelData;
    private LevelData m_CurrentLevelData;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Title = null;
        m_Time = null;
        m_Sticker = null;
        m_StickerSocket = null;
        m_StarGems = null;
        m_AnimRewards = null;
        m_AnimBtns = null;
        m_ButtonNext = null;
        m_RenderersToHide = null;
    }

    protected override void Awake ()
    {
        base.Awake();

        m_Increment_Time = false;
        m_Increment_Sticker = false;
        m_Increment_Gem = false;

        // Only the UILabel and UISprite components under each listed object are disabled; the
        // GameObjects themselves stay active.
        foreach(GameObject go in m_RenderersToHide)
        {
            UILabel[]   _labels = go.GetComponentsInChildren<UILabel>();
            UISprite[]  _sprites = go.GetComponentsInChildren<UISprite>();
            
            for(int j = 0; j < _labels.Length; ++j)
            {
                _labels[j].enabled = false;
            }
            
            for(int j = 0; j < _sprites.Length; ++j)
            {
                _sprites[j].enabled = false;
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        LevelManager.Instance.PauseGame( false );


        // Game SFX stays at zero volume while this screen is up; OnFadeOutComplete sets it back to
        // 1.0 on every exit path.
        FabricManager.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 0.0f);



        // The current data decides which stars this run earned; the previous data decides which
        // star icons start lit and whether the "Prev" animation variants play.
        m_CurrentLevelData = ProfileManager.Instance.CurrentProfile.m_TempLevelData;
        m_PreviousLevelData = ProfileManager.Instance.CurrentProfile.m_PrevLevelData;

        ADMSManager.Instance.TrackAppState(ADMSManager.AppStates.gameresults);

        // Payload is time, sticker flag as 1 or 0, gem count, then 1-based world and level, e.g.
        // "v57=<time>|1|7||v60=2|4".
        string mDataEvent = "v57=" + LevelManager.Instance.TimeToString(LevelManager.Instance.m_Time) + "|" +
                            ((m_CurrentLevelData.m_Star_Sticker)? "1" : "0") + "|" +
                            LevelManager.Instance.m_CurrentStarGems;

        mDataEvent += "||v60=" + (LevelProgression.Instance.CurrentWorld+1).ToString()+"|"+(LevelProgression.Instance.CurrentLevelInWorld+1).ToString();

        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.LevelFinished, mDataEvent);

        m_Title.text = LocalizationManager.Instance.GetString("ID_InGame_Title").Replace("{0}", (LevelProgression.Instance.CurrentWorld+1).ToString()).Replace("{1}",(LevelProgression.Instance.CurrentLevelInWorld+1).ToString());

        m_ValueTime = LevelManager.Instance.m_Time;
        // Counters start at zero here and are rewritten by Update as they count up.
        m_Time.text = LevelManager.Instance.TimeToString(0) + "/" + LevelManager.Instance.m_LevelTime;

        m_ValueGem = LevelManager.Instance.m_CurrentStarGems;
        // "00" matches the two-digit padding Update uses for values below 10.
        m_StarGems.text = "00/" + LevelManager.Instance.m_LevelStarGems;

        m_Sticker.spriteName = LevelProgression.Instance.CurrentLevelData.m_StickerName;
        // The socket uses the sticker name plus "_Inactive", so both sprites must exist.
        m_StickerSocket.spriteName = LevelProgression.Instance.CurrentLevelData.m_StickerName + "_Inactive";

        // Star icons are only set when the level was completed before; otherwise they keep their
        // prefab state.
        if( m_PreviousLevelData.m_Completed )
        {
            m_Star_Timer.enabled = m_PreviousLevelData.m_Star_Time;
            m_Star_Objective.enabled = m_PreviousLevelData.m_Star_Sticker;
            m_Star_Gems.enabled = m_PreviousLevelData.m_Star_Gems;
        }

        // The sticker is hidden when this run did not earn it, leaving only the socket visible.
        if(!m_CurrentLevelData.m_Star_Sticker)
        {
            m_Sticker.gameObject.SetActive(false);
        }

        if(LevelProgression.Instance.IsLastLevel())
        {
            m_ButtonNext.SetEnabled(false);
        }
        
        if( m_UnlockDream )
        {
            WindowsManager.Instance.PushWindow(WindowID.ID.DreamUnlockPopup, 0, null, "Popups", 0);
        }
    }

    protected override void Update()
    {
        base.Update();

        // Example: with m_ValueTime 45, after 0.3 s the percent is 0.5 and the label shows
        // TimeToString(22.5). Clamping to 1 makes the final value exact, and the star animation
        // fires once, on the frame the count completes, only if this run earned the time star.
        if(m_Increment_Time)
        {
            m_Percent_Time += Time.deltaTime/m_Increment_Speed;
            if(m_Percent_Time >= 1.0f)
            {
                m_Increment_Time = false;

                m_Percent_Time = 1.0f;

                if(m_CurrentLevelData.m_Star_Time)
                {
                    if(m_PreviousLevelData.m_Star_Time)
                    {
                        m_AnimRewards[0].Play("fxRewardObjectivePrev");
                    }
                    else
                    {
                        m_AnimRewards[0].Play("fxRewardObjective");
                    }
                }
            }

            string _tempTimeA = LevelManager.Instance.TimeToString(m_Percent_Time * m_ValueTime);
            string _tempTimeB = LevelManager.Instance.m_TotalTime;

            m_Time.text =  _tempTimeA + "/" + _tempTimeB;
        }
        // Cleared at once, so the sticker animation plays a single time.
        if(m_Increment_Sticker)
        {
            m_Increment_Sticker = false;

            if(m_CurrentLevelData.m_Star_Sticker)
            {
                if(m_PreviousLevelData.m_Star_Sticker)
                {
                    m_AnimRewards[1].Play("fxRewardStickerPrev");
                }
                else
                {
                    m_AnimRewards[1].Play("fxRewardSticker");
                }
            }
        }
        if(m_Increment_Gem)
        {
            m_Percent_Gem += Time.deltaTime/m_Increment_Speed;
            if(m_Percent_Gem >= 1.0f)
            {
                m_Increment_Gem = false;
                m_Percent_Gem = 1.0f;


                if(m_CurrentLevelData.m_Star_Gems)
                {
                    if(m_PreviousLevelData.m_Star_Gems)
                    {
                        m_AnimRewards[2].Play("fxRewardObjectivePrev");
                    }
                    else
                    {
                        m_AnimRewards[2].Play("fxRewardObjective");
                    }
                }
            }

            // The cast truncates: with m_ValueGem 7 at percent 0.5 this gives 3, shown as "03/"
            // plus the target; 12 shows as "12/".
            int _gems = (int) (m_Percent_Gem * m_ValueGem);

            string _val = "";

            if(_gems < 10)
            {
               _val = "0" + _gems;
            }
            else
            {
                _val = _gems.ToString();
            }

            _val += "/";

            _val += LevelManager.Instance.m_LevelStarGems;
            
            m_StarGems.text = _val;
        }
    }

    #region AEvents

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        // With no badges the action runs here: when LoadNextLevel returns false, Next instead
        // flags a new world unlock and opens the level selector.
        if(BadgeManager.Instance.m_BadgesEarned == 0)
        {
            switch(m_ActionOut)
            {
            case ACTION_OUT.Restart:
                LevelProgression.Instance.ReloadLevel();
                break;
            case ACTION_OUT.Levels:
                LoadLevelSelector();
                break;
            case ACTION_OUT.Next:
                if( !LevelProgression.Instance.LoadNextLevel() )
                {
                    
                    LevelSelectorWindow.m_UnlockNewWorld = true;
                    LoadLevelSelector();
                
                }
                break;
            }
        }	
        else
        {

            // With badges, the action is stored in the static BadgesEarnedWindow.m_ActionNext for
            // that window to perform after it is shown.
            if(m_ActionOut == ACTION_OUT.Next)
            {
                BadgesEarnedWindow.m_ActionNext = BadgesEarnedWindow.ACTION_NEXT.NextLevel;
            }
            else if(m_ActionOut == ACTION_OUT.Levels)
            {
                BadgesEarnedWindow.m_ActionNext = BadgesEarnedWindow.ACTION_NEXT.LevelSelection;
            }
            else if(m_ActionOut == ACTION_OUT.Restart)
            {
                BadgesEarnedWindow.m_ActionNext = BadgesEarnedWindow.ACTION_NEXT.RestartLevel;
            }



            WindowsManager.Instance.PushWindow(WindowID.ID.BadgesEarnedWindow, 0, null, "Windows", 0);
        }

        FabricManager.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 1.0f);

    }

    public void OnClick_Replay()
    {
        string mDataEvent = "pev1=" + ADMSManager.Instance.GetAppName() + ":gameresults:restart";
        
        mDataEvent += "||v60=" + (LevelProgression.Instance.CurrentWorld+1).ToString()+"|"+(LevelProgression.Instance.CurrentLevelInWorld+1).ToString();

        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Level_Restart, mDataEvent);

        CloseWindow(false);
        m_ActionOut = ACTION_OUT.Restart;
    }
    public void OnClick_LevelSelection()
    {

        string mDataEvent = "pev1=" + ADMSManager.Instance.GetAppName() + ":gameresults:quit";
        
        mDataEvent += "||v60=" + (LevelProgression.Instance.CurrentWorld+1).ToString()+"|"+(LevelProgression.Instance.CurrentLevelInWorld+1).ToString();

        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Level_Quit, mDataEvent);

        CloseWindow(false);
        m_ActionOut = ACTION_OUT.Levels;
    }
    public void OnClick_Next()
    {
        string mDataEvent = "pev1=" + ADMSManager.Instance.GetAppName() + ":gameresults:nextlevel";
        
        mDataEvent += "||v60=" + (LevelProgression.Instance.CurrentWorld+1).ToString()+"|"+(LevelProgression.Instance.CurrentLevelInWorld+1).ToString();

        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, mDataEvent);

        
        CloseWindow(false);
        m_ActionOut = ACTION_OUT.Next;
    }

    public void AEv_GetResults()
    {
        StartCoroutine("CollectRewards");
    }

    /// <summary>
    /// Each wait only happens when its objective was met; otherwise the next flag is raised the
    /// same frame. Example with speed 0.6, gap 0.5 and all objectives met: 1.1 s, then 0.5 s, then
    /// 1.4 s, so buttons play at 3.0 s. With none met, all flags and the buttons start at once
    /// while the counters still run.
    /// </summary>
    IEnumerator CollectRewards()
    {
        m_Increment_Time = true;
        if(LevelManager.Instance.TimeObjective())
        {
            yield return new WaitForSeconds(m_Increment_Speed + m_TimeBetweenRewards);
        }

        m_Increment_Sticker = true;
        if(LevelManager.Instance.StickerObjective())
        {
            yield return new WaitForSeconds(m_TimeBetweenRewards );
        }

        m_Increment_Gem = true;
        if(LevelManager.Instance.StarGemsObjective())
        {
            yield return new WaitForSeconds( m_Increment_Speed + m_TimeBetweenRewards + 0.3f );
        }

        m_AnimBtns.Play();
    }

    private void StarSound()
    {
        FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.rs_gfk_star);
    }

    private void TallySound()
    {
        FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.rs_gfk_tally);
    }

    #endregion

    /// <summary>
    /// The back key takes the level-selection path, including its Level_Quit event.
    /// </summary>
    public override bool OnBackButton()
    {
        OnClick_LevelSelection();
        return true;
    }
}
