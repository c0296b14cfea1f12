/*
 * Runs the main menu: it tracks analytics for each button, toggles a settings submenu whose button
 * colliders are enabled only while it is open, flips the sound mute flag and its icon, and asks
 * for confirmation before quitting on back. The play, profile and dreams buttons close the window
 * and store the choice, which OnFadeOutComplete turns into the next window after the fade. The
 * static m_FromLoadingMainmenu, set by the loading screen, makes the logo appear at full size
 * instead of animating in, and is cleared on use.
 */
using UnityEngine;

public class MainMenuWindow : AnimWindow
{
    enum ACTION_OUT
    {
        None,
        Play,
        Profile,
        Dreams,
    }

    public string m_SceneToLoad;
    public UISprite m_SoundsMute_Ico;
    public Collider[] m_BtnSettingsMenu;
    public Animation m_AnimSettingsMenu;
    public Animation m_AnimLogo;
    public GameObject m_FinishLevel1;
    /// <summary>
    /// Set before this window opens, and read and reset in OnFadeInStart.
    /// </summary>
    public static bool m_FromLoadingMainmenu = false;

    private bool m_SettingsMenuActive = false;
    private ACTION_OUT m_ActionOut;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_SoundsMute_Ico = null;
        m_BtnSettingsMenu = null;
        m_AnimSettingsMenu = null;
        m_AnimLogo = null;
        m_FinishLevel1 = null;
    }

    protected override void Start()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_InMobiShouldAdVG, string.Empty);        
        ADMSManager.Instance.TrackAppState("home");

        base.Start();

        // The settings colliders start disabled because the submenu starts closed, so its hidden
        // buttons cannot be clicked.
        foreach (Collider coll in m_BtnSettingsMenu)
        {
            coll.enabled = m_SettingsMenuActive;
        }

        // Hides this object once the profile reports FinnDreamUnlock.
        if (Singleton<ProfileManager>.Instance.CurrentProfile.FinnDreamUnlock ())
		    m_FinishLevel1.SetActive (false);

        SetupMute();
    }

    private void SetupMute()
    {
        if (Singleton<ProfileManager>.Instance.SoundsMute)
            m_SoundsMute_Ico.spriteName = "icoSound_OFF";
        else
            m_SoundsMute_Ico.spriteName = "icoSound_ON";
    }


    public void OnClick_Profile()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":home:playerselection");
        // The choice is stored right after CloseWindow and is read only when the fade-out
        // completes.
        CloseWindow();
        m_ActionOut = ACTION_OUT.Profile;
    }

    public void OnClick_Settings()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":home:settings");
        // Each click flips the state, plays the matching in or out animation and sets the submenu
        // colliders to match.
        m_SettingsMenuActive = !m_SettingsMenuActive;

        if (m_SettingsMenuActive)
            m_AnimSettingsMenu.Play("SettingMenuIN");
        else
            m_AnimSettingsMenu.Play("SettingMenuOUT");

        foreach (Collider coll in m_BtnSettingsMenu)
        {
            coll.enabled = m_SettingsMenuActive;
        }
    }

    public void OnClick_Help()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":home:howtoplay");
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HelpPopup, 0, null, "Popups");
    }

    public void OnClick_Sounds()
    {
        Singleton<ProfileManager>.Instance.SoundsMute = !Singleton<ProfileManager>.Instance.SoundsMute;

        // The event reports the mute state after the toggle.
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "v46=" + (Singleton<ProfileManager>.Instance.SoundsMute ? "musicoff" : "musicon") + "||pev1=" + ADMSManager.Instance.GetAppName() + ":home:music");

        SetupMute();
    }

    public void OnClick_Play()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":home:play");
        CloseWindow();
        m_ActionOut = ACTION_OUT.Play;
    }

    public void OnClick_Dreams()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":home:videogallery");
        CloseWindow();
        m_ActionOut = ACTION_OUT.Dreams;
    }

    public void OnClick_BrookeDreams()
    {
        // The same data is tracked as both an item event and an exit event; no window change
        // happens here.
        string charBase = "pev1=" + ADMSManager.Instance.GetAppName() + ":home:getbrookesgame";
        charBase += "||prop13=brookesgame";

        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, charBase);
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Exit, charBase);
    }

    public override void OnFadeInStart()
    {
        base.OnFadeInStart();

        // Coming from the loading screen, the logo is set straight to full scale instead of
        // playing its grow animation.
        if (m_FromLoadingMainmenu)
        {
            m_FromLoadingMainmenu = false;
            m_AnimLogo.transform.localScale = Vector3.one;
        }
        else
            m_AnimLogo.Play("ButtonSizeIN");
    }

    public override void OnFadeOutStart()
    {
        base.OnFadeOutStart();

        // Stop comes first so the closing animation starts over any animation still running.
        if (m_SettingsMenuActive)
        {
            m_AnimSettingsMenu.Stop();
            m_AnimSettingsMenu.Play("SettingMenuOUT");
        }
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        // There is no case for None, so then no window follows.
        switch (m_ActionOut)
        {
            case ACTION_OUT.Play:
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LevelSelectorWindow, 0, null, "Windows");
                break;
            case ACTION_OUT.Profile:
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ProfileWindow, 0, null, "Windows");
                break;
            case ACTION_OUT.Dreams:
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.GoldfishDreamsWindow, 0, null, "Windows");
                break;
        }
    }

    public override bool OnBackButton()
    {
        // Opens a two-button confirmation on this window's display; only the second button gets an
        // action, ConfirmQuit, and the first gets none.
        uint newPopup = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TwoButtonPopup, 0, null, "Popups", GetDisplayIndex());
        TwoButtonPopup popup = Singleton<WindowsManager>.Instance.GetWindow(newPopup, GetDisplayIndex()) as TwoButtonPopup;
        popup.SetInfoPopup(LocalizationManager.Instance.GetString("ID_QuitGameValidation_Title"), LocalizationManager.Instance.GetString("ID_QuitGameValidation_Message"));
        popup.callback_1 = null;
        popup.callback_2 = ConfirmQuit;

        return true;
    }

    public void ConfirmQuit()
    {
        Application.Quit();
    }
}
