using UnityEngine;

/// <summary>
/// Revisited Goldfish dreams window
/// </summary>
public class GoldfishDreamsWindow : AnimWindow {

	#region Public members

	/// <summary>
	/// Finn's intro button is never disabled in Start, so it is always playable; only the other
	/// three buttons are locked.
	/// </summary>
	public MenuButton m_ButtonFinn_Intro = null;		// Finn intro button
	public MenuButton m_ButtonFinn_Dream = null;		// Finn dream button
	public MenuButton m_ButtonBrooke_Intro = null;		// Brooke intro button
	public MenuButton m_ButtonBrooke_Dream = null;		// Brooke dream button
	public UILabel m_Label_Finn = null;					// Finn title
	public UILabel m_Label_Brooke = null;				// Brook title
	public UILabel m_Label_Title = null;				// Title
	public UISprite m_BGFinn = null;					// BG Finn

	public int m_HeightOnlyFinn;						// Height for only one character
	public int m_HeightFinnBrooke;						// Height for two characters
	public bool m_ShowOnlyFinn = true;					// Only finn is displayed

	#endregion

	#region Members to be considered private

	public GameObject m_BrookeAnchor = null;			// Aligns the panel to the Brooke's option in case we show only finn
	public UISprite m_FinnSprite = null;

	#endregion

	#region Unity methods

	protected override void OnDestroy() {
		base.OnDestroy();
		// Destroy references
		m_ButtonFinn_Intro = null;
		m_ButtonFinn_Dream = null;
		m_ButtonBrooke_Intro = null;
		m_ButtonBrooke_Dream = null;
		m_Label_Finn = null;
		m_Label_Brooke = null;
		m_Label_Title = null;
	}

	protected override void Start(){
		// Reports the app state before base.Start so it is logged even when the base setup opens
		// or animates the window.
		Singleton<ADMSManager>.Instance.TrackAppState("videogallery");

		base.Start();

		// Update labels
		m_Label_Finn.text = Singleton<LocalizationManager>.Instance.GetString("ID_GoldfishDreams_FinnTitle");
		m_Label_Brooke.text = Singleton<LocalizationManager>.Instance.GetString("ID_GoldfishDreams_BrookeTitle");
		m_Label_Title.text = Singleton<LocalizationManager>.Instance.GetString("ID_GoldfishDreams_Title");

		// Enable/disable buttons
		if (!Singleton<ProfileManager>.Instance.CurrentProfile.FinnDreamUnlock()){
			// Disabled buttons stay visible; each is locked only while the current profile has not
			// unlocked that video.
			m_ButtonFinn_Dream.SetEnabled(false);
		}

		if (!Singleton<ProfileManager>.Instance.CurrentProfile.BrookeIntroUnlock()){
			m_ButtonBrooke_Intro.SetEnabled(false);
		}

		if (!Singleton<ProfileManager>.Instance.CurrentProfile.BrookeDreamUnlock()){
			m_ButtonBrooke_Dream.SetEnabled(false);
		}

		// Re-adapt size
		if (m_ShowOnlyFinn){
			// Uses the taller two-character height on purpose: with Brooke's anchor off, the
			// background stretches downwards and fades out instead of being clipped.
			m_BGFinn.height = m_HeightFinnBrooke;	// set it bigger and disable the anchor for Brooke, so that it gets stretched downwards and fades out
			m_BrookeAnchor.SetActive(false);
		}else{
			// When both characters show, the background is kept at the single-character height
			// because Brooke's panel covers the rest.
			m_BGFinn.height = m_HeightOnlyFinn;		// Resize to display only Finn
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Animation out complete callback.
	/// </summary>
	public override void OnFadeOutComplete() {
		// Fade out
		base.OnFadeOutComplete();
		// Jump to previous window
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.MainMenuWindow, 0, null, "Windows", 0);
	}

	/// <summary>
	/// Back button clicked.
	/// </summary>
	public void OnClick_Back(){
		// Analytics strings are pipe-separated key=value pairs; the pev1 path is app name, then
		// screen, then action.
		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":videogallery:back");
		// Fade out window
		CloseWindow();
	}

	/// <summary>
	/// Get the game button clicked.
	/// </summary>
	public void OnClick_GetTheGame(){
		// The same payload goes to both ACTION and ADVANCED tracking, so changing the prop13 or
		// pev1 keys affects both reports.
		string l_Data = "prop13=brookesgame||pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":videogallery:getbrookesgame";

		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, l_Data);
		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ADVANCED, l_Data);
	}

	/// <summary>
	/// Play Finn intro.
	/// </summary>
	public void OnClick_PlayFinnIntro(){
		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":videogallery:finnsintro");
		// Video popup
		uint l_Handle = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StartVideoPopup, 0, null, "Popups", 0);
		(Singleton<WindowsManager>.Instance.GetWindow(l_Handle, 0) as StartVideoPopup).InitDream1(null);
	}

	/// <summary>
	/// Play Finn dream.
	/// </summary>
	public void OnClick_PlayFinnDream(){
		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":videogallery:finnsdream");
		// Video popup
		uint l_Handle = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StartVideoPopup, 0, null, "Popups", 0);
		(Singleton<WindowsManager>.Instance.GetWindow(l_Handle, 0) as StartVideoPopup).InitDream2(null);
	}

	/// <summary>
	/// Play Brooke intro.
	/// </summary>
	public void OnClick_PlayBrookeIntro(){
		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":videogallery:brookesintro");
	}

	/// <summary>
	/// Play Brooke dream.
	/// </summary>
	public void OnClick_PlayBrookeDream(){
		Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.eTrackingData.ACTION, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":videogallery:brookesdream");
	}


	/// <summary>
	/// HW back button pressed
	/// </summary>
	/// <returns><c>true</c>, if back button was oned, <c>false</c> otherwise.</returns>
	public override bool OnBackButton() {
		// The hardware back key always counts as handled here, so it never falls through to the
		// default back handling.
		OnClick_Back();
		return true;
	}

	#endregion

}
