using UnityEngine;

public class HUDWindow : AnimWindow {
		
	#region Public members

	// Labels
	public UILabel m_Timer;											// Time until dead
	public Animation m_AnimTimer;									// Animation component to play the time anim
	public UILabel m_StargemsCount;									// Number of collected stars
	public Animation m_AnimGem;										// Animation component to play the gems anim

	// Sticker
	public UISprite m_Sticker;										// Sticker!
	public UISprite m_StickerSocket;								// Sticker background
	public Animation m_FxGetSticker;								// Anim component for getting the sticker

	// Buttons
	public GameObject m_PauseButton;								// Pause button gameobject

	// Objects with special VFX
	public fxSlowMotionMain m_SlowMotionFX;								// Slow motion VFX aid
	public Animation m_PlayerHitFX;										// Player hit VFX aid
	#endregion
	
	#region Extra variabels

	/// <summary>
	/// Every UILabel and UISprite under these objects is disabled in Awake, so they start hidden
	/// until something re-enables them.
	/// </summary>
	public GameObject[] m_RenderersToHide;		// Array of gameobjects that should be hidden behind the pause popup
	private bool m_HUDIn = false;
	private string m_Gems;						// To be used for stars

	#endregion

	#region Unity methods

	protected override void OnDestroy() {
		base.OnDestroy();
		// Destroy references
		m_Timer = null;
		m_AnimTimer = null;
		m_StargemsCount = null;
		m_AnimGem = null;
		m_Sticker = null;
		m_StickerSocket = null;
		m_FxGetSticker = null;
		m_PauseButton = null;
		m_SlowMotionFX = null;
		m_PlayerHitFX = null;
		m_RenderersToHide = null;
	}

	protected override void Awake() {
		base.Awake();
		m_Gems = Singleton<LocalizationManager>.Instance.GetString("ID_InGame_NumberGems");
		// The localized gem string uses "{0}" as the count placeholder; Update compares against
		// the same formatted text, so both places must format it identically.
		m_StargemsCount.text = m_Gems.Replace("{0}","0");
		// Disable renderers
		for (int i = 0; i < m_RenderersToHide.Length; ++i) {
			UILabel[] l_Labels = m_RenderersToHide[i].GetComponentsInChildren<UILabel>();
			UISprite[] l_Sprites = m_RenderersToHide[i].GetComponentsInChildren<UISprite>();
			// Disable labels
			for (int j = 0; j < l_Labels.Length; ++j) {
				l_Labels[j].enabled = false;
			}
			// Disable sprites
			for (int j = 0; j < l_Sprites.Length; ++j) {
				l_Sprites[j].enabled = false;
			}
		}
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();
		// Reset level to start
		ResetLevel ();
		// Make sure there is no popup cached from previous sessions
		Singleton<WindowsManager>.Instance.RemoveWindow(WindowID.ID.PausePopup, 0);
		// Be sure things stay where they were
		OnFadeInComplete();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();

		// Update labels
		if (LevelManager.Instance) {
			// The animation plays only when the displayed text changes, not every frame; with a
			// timer string of "1:05" becoming "1:04", it plays once.
			if(m_Timer.text != LevelManager.Instance.CurrentTime()) {
				m_AnimTimer.Play();
				m_Timer.text = LevelManager.Instance.CurrentTime();
			}
			if (m_StargemsCount.text != m_Gems.Replace("{0}", LevelManager.Instance.m_CurrentStarGems.ToString())) {
				m_AnimGem.Play();
				m_StargemsCount.text = m_Gems.Replace("{0}", LevelManager.Instance.m_CurrentStarGems.ToString());
			}

			// Check for first user interaction
			if (LevelManager.Instance.m_LevelStarted && !m_HUDIn) {
				// Set first so the intro animation and OnFadeInStart run only once per HUD
				// lifetime, on the first frame the level has started.
				m_HUDIn = true;
				// Go back to idle animation
				animation.Stop();
				animation.Play(ANIM_IN.HUDWindowIN.ToString());
				// Do the same that animation does
				OnFadeInStart();
			}
		}
	}

	/// <summary>
	/// Application visibility callback.
	/// </summary>
	/// <param name="i_Focus"><c>false</c> if the app is pushed into background, <c>true</c> otherwise.</param>
	private void OnApplicationFocus(bool i_Focus) {
		// Losing focus opens the pause popup; OnClick_Pause itself skips this when pause or
		// another blocking popup is already open.
		if (!i_Focus) {
			// Show pause popup is user leaves the app. If pause popup is open, there's no need to open it again
			OnClick_Pause();
		}
	}


	#endregion

	#region Callbacks

	/// <summary>
	/// levelWasLoaded event callback.
	/// </summary>
	/// <param name="i_Level">Level just loaded (not used for now).</param>
	void OnLevelWasLoaded(int i_Level) {
		// Refreshes the sticker sprites for the newly loaded level, since this HUD may outlive the
		// scene change.
		ResetLevel ();
	}


	#endregion

	#region Public methods

	/// <summary>
	/// Resets HUD elements to level default values.
	/// </summary>
	public void ResetLevel() {
		// Sticker
		m_Sticker.spriteName = Singleton<LevelProgression>.Instance.CurrentLevelData.m_StickerName;
		// The socket sprite name is the sticker name plus "_Inactive", so both atlas entries must
		// exist for each level; "Star" needs "Star_Inactive".
		m_StickerSocket.spriteName = Singleton<LevelProgression>.Instance.CurrentLevelData.m_StickerName + "_Inactive";
	}

	/// <summary>
	/// Starts the sticker gretting animation.
	/// </summary>
	public void ActivateSticker() {
		m_FxGetSticker.Play();
	}


	/// <summary>
	/// Pause button clicked.
	/// </summary>
	public void OnClick_Pause() {
		// Open menu only if no other popup is open
		if (Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.PausePopup, 0) == null
		    && Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.ObjectivesPopup, 0) == null
		    && Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.ResultPopup, 0) == null
		    && Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.TutorialPopup, 0) == null
		){
			// Track pause
			string l_Data = "v60=" + (Singleton<LevelProgression>.Instance.CurrentWorld + 1).ToString() + "|" + (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1).ToString();
			// World and level are shown 1-based: world index 0, level index 2 gives "v60=1|3".
			l_Data += "||pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":game:pause";
			Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, l_Data);
			// Push popup
			Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.PausePopup, 0, null, "Popups", GetDisplayIndex());
		}
		
	}

	/// <summary>
	/// Animation in complete callback.
	/// </summary>
	public override void OnFadeInComplete() {
		base.OnFadeInComplete();
		// Push popup
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ObjectivesPopup, 0, null, "Popups", 0);
	}

	private void StickerSound(){
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.UI_gfk_sticker);
	}

	/// <summary>
	/// HW back button pressed
	/// </summary>
	/// <returns><c>true</c>, if back button was oned, <c>false</c> otherwise.</returns>
	public override bool OnBackButton() {
		// Back is ignored before the level starts and once it has ended (the pause button hidden),
		// but still reported as handled so the key does nothing else then.
		if (m_HUDIn && m_PauseButton.activeSelf) {
			OnClick_Pause();
		}
		return true;
	}
	#endregion
}
