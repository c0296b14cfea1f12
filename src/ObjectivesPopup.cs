/*
 * Shows the level intro card with the world/level title, the level's sticker, the star-gem target
 * and the total time, and reports the level start to ADMSManager. Once idle it closes after
 * m_TimeWait seconds or at the first tap or click. The back key only closes it after idle has been
 * entered.
 */
using UnityEngine;

public class ObjectivesPopup : AnimWindow
{
    public UILabel m_Title;
    public UISprite m_Sticker;
    public UILabel m_StarGems;
    public UILabel  m_Time;

	public Color m_Color_Sticker_Unactive = Color.gray;

	public float m_TimeWait = 2.0f;
	private float m_CurrentTime = 0.0f;

    private bool m_CanSkip = false;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Title = null;

        m_Sticker = null;

        m_StarGems = null;

        m_Time = null;
    }

    protected override void Start()
    {
        ADMSManager.Instance.TrackAppState(ADMSManager.AppStates.game);

        // World and level are 0-based and are sent 1-based, so world 0, level 2 gives "v60=1|3".
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.LevelStarted, "v60="+
            (LevelProgression.Instance.CurrentWorld+1).ToString()+"|"+(LevelProgression.Instance.CurrentLevelInWorld+1).ToString()
                                        );
            
        base.Start();

        m_CurrentTime = 0.0f;

        // Same 1-based numbering fills the {0} and {1} placeholders of the title string.
        m_Title.text = LocalizationManager.Instance.GetString("ID_InGame_Title").Replace("{0}", (LevelProgression.Instance.CurrentWorld+1).ToString()).Replace("{1}",(LevelProgression.Instance.CurrentLevelInWorld+1).ToString());
        
        m_Sticker.spriteName = LevelProgression.Instance.CurrentLevelData.m_StickerName;

        m_StarGems.text = LocalizationManager.Instance.GetString("ID_InGame_NumberGems").Replace("{0}",LevelManager.Instance.m_LevelStarGems.ToString());

		m_Time.text = LevelManager.Instance.m_TotalTime;

    }

    #region AEvent_Methods
    public void OnClick_Play()
    {
        CloseWindow(false);
    }
    #endregion

    #region Animations

    /// <summary>
    /// StartLevel runs here, so closing by Play, timer, tap or back button starts the level once,
    /// releasing the pause LevelManager took at its start.
    /// </summary>
    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        if(LevelManager.Instance)
        {
            LevelManager.Instance.StartLevel();
        }
    }
    #endregion

    protected override void StateIdle_Enter ()
    {
        base.StateIdle_Enter ();
        m_CanSkip = true;
    }

    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();

		// Reset in Start and advanced only during idle, so the wait is measured from when idle
		// begins, e.g. 2 s after idle with the default m_TimeWait.
		m_CurrentTime += Time.deltaTime;

		if( m_CurrentTime >= m_TimeWait )
        {
            CloseWindow(false);
		}
        else if( Input.GetMouseButtonDown( 0 ) || Input.touchCount > 0 )
        {
            CloseWindow(false);
        }
    }

    public override bool OnBackButton()
    {
        // m_CanSkip turns true in StateIdle_Enter, so the back key is swallowed (still returning
        // true) while the card is still appearing.
        if(m_CanSkip)
        {
            CloseWindow(false);
        }
        return true;
    }
}
