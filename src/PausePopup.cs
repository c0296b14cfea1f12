/*
 * Pause menu shown during a level. Start logs the screen, writes the world and level title, pauses
 * the game, turns on a lowpass filter and silences game sound effects. Each button records an
 * action in m_ActionOut, either directly (resume) or through a two-button confirmation popup
 * (restart, quit). OnFadeOutComplete carries out that action once the window has faded, then turns
 * the lowpass filter off and gives game sound effects full volume again.
 */
using UnityEngine;

using Fabric;

///////////////////////////////////////////////////////////////////////////////////
/// class : PausePopup
public class PausePopup : AnimWindow
{
	//--------------------------------------------------------------------------
	// [[[MEMBERS]]]
	private enum ACTION_OUT { None, Restart, Resume, Levels };
	
	public UISprite m_SoundsMute_Ico;
	public UILabel m_TitleLabel;
	public UILabel m_PauseLabel;
	
	/// <summary>
	/// Set by the resume and confirm handlers and read only in OnFadeOutComplete. Left at None,
	/// closing performs no action beyond restoring audio.
	/// </summary>
	private ACTION_OUT m_ActionOut;	
	
	//--------------------------------------------------------------------------
	// [[[UNITY METHODS]]]
	protected override void OnDestroy()
	{
		base.OnDestroy();
	
		m_SoundsMute_Ico 	= null;
		m_TitleLabel 		= null;
		m_PauseLabel 		= null;
	}
		
	protected override void Start()
	{
		Singleton<ADMSManager>.Instance.TrackAppState("inappsettings");
		// World and level indices are shown one-based, so world 0, level 2 is tracked as
		// "v60=1|3".
		Singleton<ADMSManager>.Instance.TrackEvent(32, "v60=" + (Singleton<LevelProgression>.Instance.CurrentWorld + 1) + "|" + (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1));
		
		base.Start();
		
		// The localized template's {0} and {1} get the same one-based numbers, e.g. "1" and "3"
		// for world 0, level 2.
		m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_InGame_Title").Replace("{0}", (Singleton<LevelProgression>.Instance.CurrentWorld + 1).ToString()).Replace("{1}", (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1).ToString());
		m_PauseLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Pause_Paused");

		// pause the game
		LevelManager.Instance.PauseGame(true);
		// These audio changes are undone at the end of OnFadeOutComplete, whatever action was
		// chosen.
		LevelManager.Instance.SetLowpassFilter(true);
		Singleton<FabricManager>.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 0);
		// Shows the mute icon for the profile's saved sound setting.
		SetupMute();
	}
	
	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();

		// Both restart and level selection call CompleteLevel on the badge manager. Resume only
		// unpauses the game.
		switch(m_ActionOut)
		{
			case ACTION_OUT.Restart:
				Singleton<LevelProgression>.Instance.ReloadLevel();
				Singleton<BadgeManager>.Instance.CompleteLevel();
				break;
			case ACTION_OUT.Levels:
				LoadLevelSelector();
				Singleton<BadgeManager>.Instance.CompleteLevel();
				break;
			case ACTION_OUT.Resume:
				LevelManager.Instance.ResumeGame();
				break;
		}
		// Runs after the switch, so it also runs when m_ActionOut is None.
		LevelManager.Instance.SetLowpassFilter(false);
		Singleton<FabricManager>.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 1);
	}
	
	private void SetupMute()
	{
		if(Singleton<ProfileManager>.Instance.SoundsMute)
		{
			m_SoundsMute_Ico.spriteName = "icoSound_OFF";
		}
		else
		{
			m_SoundsMute_Ico.spriteName = "icoSound_ON";
		}
	}
	
	//--------------------------------------------------------------------------
	// [[[CALLBACKS]]]
	public void OnClick_Restart()
	{
		// Opens the confirmation popup on this window's display index and fetches it by the
		// returned UID to configure it.
		uint windowUID = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TwoButtonPopup, 0, null, "Popups", GetDisplayIndex());
		TwoButtonPopup popup = Singleton<WindowsManager>.Instance.GetWindow(windowUID, GetDisplayIndex()) as TwoButtonPopup;
		popup.SetInfoPopup(Singleton<LocalizationManager>.Instance.GetString("ID_RestartValidation_Title"),Singleton<LocalizationManager>.Instance.GetString("ID_RestartValidation_Message"));
		// The first button has no callback, so it only closes the confirmation. The second
		// confirms the restart.
		popup.callback_1 = null;
		popup.callback_2 = this.ConfirmRestart;
		
		Singleton<ADMSManager>.Instance.TrackAppState("restartconfirmation");
	}
	
	public void OnClick_Resume()
	{
		Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":inappsettings:resumeplay");
		// Starts the fade-out; the stored action is applied when it completes.
		CloseWindow(false);
		m_ActionOut = ACTION_OUT.Resume;
	}

	public void OnClick_LevelSelection()
	{
		uint windowUID = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TwoButtonPopup, 0, null, "Popups", GetDisplayIndex());
		// Same confirmation flow as restart, but the second button leads to ConfirmQuit.
		TwoButtonPopup popup = Singleton<WindowsManager>.Instance.GetWindow(windowUID, GetDisplayIndex()) as TwoButtonPopup;
		popup.SetInfoPopup(Singleton<LocalizationManager>.Instance.GetString("ID_QuitValidation_Title"),Singleton<LocalizationManager>.Instance.GetString("ID_QuitValidation_Message"));
		popup.callback_1 = null;
		popup.callback_2 = this.ConfirmQuit;
		
		Singleton<ADMSManager>.Instance.TrackAppState("quitconfirmation");
	}
	
	public void OnClick_Help()
	{
		Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":inappsettings:howtoplay");
		// Unlike the confirmation popups, help is pushed on display index 0, not
		// GetDisplayIndex().
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HelpPopup, 0, null, "Popups", 0);
	}
	
	public void ConfirmRestart()
	{
		string tracking = "v60=" + (Singleton<LevelProgression>.Instance.CurrentWorld + 1) + "|" + (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1);
		// Builds the level part and the screen path into one string, which is sent under two event
		// ids.
		tracking += "||pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":restartconfirmation:restart";
		
		Singleton<ADMSManager>.Instance.TrackEvent(40, tracking);
		Singleton<ADMSManager>.Instance.TrackEvent(68, tracking);
		
		CloseWindow(false);	
		m_ActionOut = ACTION_OUT.Restart;
	}
	
	public void ConfirmQuit()
	{
		string tracking = "v60=" + (Singleton<LevelProgression>.Instance.CurrentWorld + 1) + "|" + (Singleton<LevelProgression>.Instance.CurrentLevelInWorld + 1);
		tracking += "||pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":quitconfirmation:quit";
		
		Singleton<ADMSManager>.Instance.TrackEvent(40, tracking);
		Singleton<ADMSManager>.Instance.TrackEvent(69, tracking);
		
		CloseWindow(false);
		// Levels makes OnFadeOutComplete load the level selector instead of reloading the level.
		m_ActionOut = ACTION_OUT.Levels;
	}
	
	public void OnClick_Mute()
	{
		// Flips the saved profile setting, then tracks the new state ("musicoff" when muted) and
		// refreshes the icon to match.
		Singleton<ProfileManager>.Instance.SoundsMute = !Singleton<ProfileManager>.Instance.SoundsMute;
		Singleton<ADMSManager>.Instance.TrackEvent(40, "v46=" + (Singleton<ProfileManager>.Instance.SoundsMute?"musicoff":"musicon") + "||pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":inappsettings:music");
		SetupMute();
	}
	public override bool OnBackButton()
	{
		// The back button acts like Resume. Returning true reports that the press was handled.
		OnClick_Resume();
		return true;
	}
}
