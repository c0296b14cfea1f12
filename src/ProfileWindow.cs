/*
 * Runs the player profile screen: it lists saved profiles as player slots, shows the current
 * profile's icon and name with a name input field, and fills a scroll list with one panel per
 * badge. Start applies the font, loads all profiles, then builds the header, the slots and the
 * badge list. Picking a slot loads that profile and refreshes both the header and the slots. Back,
 * add player and play close the window, and OnFadeOutComplete opens the main menu, the profile
 * creation window or the level selector.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileWindow : AnimWindow
{
    private enum ACTION_OUT
    {
        None,
        Back,
        NewPlayer,
        Play,
    }

    public Font m_Font;
    public UILabel[] m_Labels;
    public UILabel m_LabelBadges;
    public UILabel m_LabelSave;
    public UISprite m_IconProfile;
    public UILabel m_ProfileName;
    public PlayerDisplay[] m_PlayersDisplay;
    public PlayerDisplay[] m_PlayersDisplay1;
    public PlayerDisplay[] m_PlayersDisplay2;
    public PlayerDisplay[] m_PlayersDisplay3;
    public PlayerDisplay[] m_PlayersDisplay4;
    public UIInput m_InputField;
    public GameObject m_PanelBadge;
    public UITable m_Grid;
    public ButtonScrollView m_ScrollList;

    /// <summary>
    /// Filled by InitListBadges with one panel per badge, in badge order, so UpdateListBadges can
    /// index it by badge position.
    /// </summary>
    private List<Panel_Badges>  m_PanelsBadges = new List<Panel_Badges>();
    private List<bool> m_Activates;
    /// <summary>
    /// Slot index of the last clicked player, used to look up its profile ID in ListID.
    /// </summary>
    private int     m_CurrentProfileINT;
    private Profile m_CurrentProfile;
    private ACTION_OUT  m_ActionOut;

    /// <summary>
    /// Last seen text of the name input, compared each frame to detect typing.
    /// </summary>
    private string m_PreviousNameText = string.Empty;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Font = null;
        m_Labels = null;
        m_LabelBadges = null;
        m_LabelSave = null;
        m_IconProfile = null;
        m_ProfileName = null;
        m_PlayersDisplay = null;
        m_PlayersDisplay1 = null;
        m_PlayersDisplay2 = null;
        m_PlayersDisplay3 = null;
        m_PlayersDisplay4 = null;
        m_InputField = null;
        m_PanelBadge = null;
        m_Grid = null;
        m_ScrollList = null;

        if (m_PanelsBadges != null)
            m_PanelsBadges.Clear();
        m_PanelsBadges = null;

        m_CurrentProfile = null;
    }

    protected override void Start()
    {
        ADMSManager.Instance.TrackAppState("playerselection");

        base.Start();

        foreach (UILabel label in m_Labels)
        {
            label.trueTypeFont = m_Font;
        }

        m_LabelBadges.text = LocalizationManager.Instance.GetString("ID_Profile_BadgesLabel");
        m_LabelSave.text = LocalizationManager.Instance.GetString("ID_Profile_Save");

        // Seeded before the first Update so the starting text does not count as typing.
        m_PreviousNameText = m_InputField.value;

        // Profiles are loaded before the header and the slots read CurrentProfile and ListID.
        Singleton<ProfileManager>.Instance.LoadAllProfiles();
        UpdateCurrentProfile();
        UpdateProfiles();

        InitListBadges();
    }

    protected override void Update()
    {
        base.Update();

        // Plays the typing sound once for each frame in which the text changed, then stores the
        // new text.
        if (m_PreviousNameText != m_InputField.value)
        {
            FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.UI_gfk_type);
            m_PreviousNameText = m_InputField.value;
        }
    }

    // Update displays
    private void UpdateProfiles()
    {
        PlayerDisplay[] playersSelected = null;

        // Hides the default layout first; the chosen layout's slots are then shown one by one.
        foreach (PlayerDisplay p in m_PlayersDisplay)
            p.gameObject.SetActive(false);

        // Picks the layout made for the number of profiles, from 1 to 4; any other count,
        // including 0, uses the default layout.
        if (Singleton<ProfileManager>.Instance.ListID.Length == 1)
            playersSelected = m_PlayersDisplay1;
        else if (Singleton<ProfileManager>.Instance.ListID.Length == 2)
            playersSelected = m_PlayersDisplay2;
        else if (Singleton<ProfileManager>.Instance.ListID.Length == 3)
            playersSelected = m_PlayersDisplay3;
        else if (Singleton<ProfileManager>.Instance.ListID.Length == 4)
            playersSelected = m_PlayersDisplay4;
        else
            playersSelected = m_PlayersDisplay;

        // Slots past the profile count become create slots with an empty icon and name, e.g. a
        // 3-slot layout with 2 profiles makes slot 2 a create slot.
        for (int i = 0; i < playersSelected.Length; ++i)
        {
            playersSelected[i].gameObject.SetActive(true);

            bool currentProfile = false;
            // Marks the slot that holds the current profile's ID as the selected one.
            if (i < Singleton<ProfileManager>.Instance.ListID.Length
                && Singleton<ProfileManager>.Instance.ListID[i] == Singleton<ProfileManager>.Instance.CurrentProfile.m_ProfileID)
                currentProfile = true;

            bool isCreate = false;
            if (i >= Singleton<ProfileManager>.Instance.ListID.Length)
                isCreate = true;
			
			// Show Ico and Name
			string ico = string.Empty;
			string name = string.Empty;

			if (i < Singleton<ProfileManager>.Instance.ListID.Length) {
				Profile profile = Singleton<ProfileManager>.Instance.GetProfile (Singleton<ProfileManager>.Instance.ListID [i]);
				ico = profile.m_ProfileIcon;
				name = profile.m_ProfileName;
			}
			
			// The slot index passed here matches the profile's position in ListID.
			playersSelected[i].Init (ico, name, currentProfile, isCreate, this, i);
        }
    }

    private void UpdateCurrentProfile()
    {
        m_CurrentProfile = Singleton<ProfileManager>.Instance.CurrentProfile;

        // The current name shows as the input's placeholder text and in the header label.
        m_InputField.defaultText = m_CurrentProfile.m_ProfileName;
        m_IconProfile.spriteName = m_CurrentProfile.m_ProfileIcon;
        m_ProfileName.text = m_CurrentProfile.m_ProfileName;
    }

    public void InitListBadges()
    {
        GameObject panel = null;
        // One panel per badge under the table; local scale is reset because setting the parent
        // keeps the world scale.
        for (int i = 0; i < BadgeManager.Instance.m_Badges.Count; ++i)
        {
            panel = Instantiate(m_PanelBadge) as GameObject;
            panel.transform.parent = m_Grid.transform;
            panel.transform.localScale = Vector3.one;
            panel.transform.localPosition = Vector3.one;

            m_PanelsBadges.Add(panel.GetComponent<Panel_Badges>());
        }

        // The table lays out the new panels before the scroll view resets its position.
        m_Grid.Reposition();
        m_ScrollList.ResetPosition();

        UpdateListBadges();
    }

    public void UpdateListBadges()
    {
        // Indexes panels by badge position, so InitListBadges must have built a panel for each
        // badge.
        for (int i = 0; i < BadgeManager.Instance.m_Badges.Count; ++i)
            m_PanelsBadges[i].Init(BadgeManager.Instance.m_Badges[i]);
    }

    public void OnClick_Back()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:back");
        m_ActionOut = ACTION_OUT.Back;
		CloseWindow();
    }

    public void OnClick_AddNewPlayer()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:addnewplayer");
        m_ActionOut = ACTION_OUT.NewPlayer;
		CloseWindow();
    }

    public void OnClick_Edit()
    {

    }

    public void OnClick_StickerMap()
    {
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StickersViewPopup, 0, null, "Popups");
    }

    public void OnClick_SignIn()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:login");
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.SignInPopup, 0, null, "Popups");
    }

    public void OnClick_JoinNow()
    {

    }

    public void OnClick_Play()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:play");
        m_ActionOut = ACTION_OUT.Play;
		CloseWindow();
    }

    public void AcceptEditName()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:editplayername");
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_RenameProfile, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:editplayername");

        // Writes the input text into the current profile, then refreshes the header to show it.
        m_CurrentProfile.m_ProfileName = m_InputField.value;
        UpdateCurrentProfile();
    }

    public void OnClick_Player(int _player)
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":playerselection:selectplayer");
        m_CurrentProfileINT = _player;
        // Maps the slot index to a profile ID and makes that profile current, then refreshes the
        // header and the slots so the selected mark moves.
        Singleton<ProfileManager>.Instance.LoadCurrentProfile(Singleton<ProfileManager>.Instance.ListID[m_CurrentProfileINT]);
        UpdateCurrentProfile();

        UpdateProfiles();
    }

    public override void OnFadeInComplete()
    {
        base.OnFadeInComplete();
        m_ScrollList.ResetPanel();
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        // Back and new player open on this window's display index, while play pushes the level
        // selector without one.
        switch (m_ActionOut)
        {
            case ACTION_OUT.Back:
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.MainMenuWindow, 0, null, "Windows", GetDisplayIndex());
                break;
            case ACTION_OUT.NewPlayer:
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.AddProfileWindow, 0, null, "Windows", GetDisplayIndex());
                break;
            case ACTION_OUT.Play:
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LevelSelectorWindow, 0, null, "Windows");
                break;
        }
    }

    public override bool OnBackButton()
    {
        OnClick_Back();
        return true;
    }
}
