/*
 * Runs the level selection screen, a scrolled list of three solar system panels with previous and
 * next arrows, page dots and a localized title that follow whichever panel the scroll view
 * centers. Start builds the panels from prefabs, centers the profile's last world played, may open
 * a world unlock popup, hands the panels to the shared sky background and then refreshes the
 * screen. StateIdle_Update polls the scroll view each frame and calls SetupScreen when the
 * centered index changes. Button handlers store the chosen exit in m_ActionOut and close the
 * window, and OnFadeOutComplete acts on that choice once the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectorWindow : AnimWindow
{
    private enum ACTION_OUT
    {
        None,
        Back,
        Play,
        StickerMap,
    }

    /// <summary>
    /// When true, Awake hides the cheat button whose handler marks every level completed.
    /// </summary>
    public bool m_RemoveCheat = true;

    public ButtonGrid m_Grid;
    public ButtonScrollView m_ScrollList;
    public GameObject m_FirstSolarSystem;
    public GameObject m_SecondSolarSystem;
    public GameObject m_ThirdSolarSystem;
    public Transform m_AnchorSolarSystem;
    public UILabel m_NameSolarSystem;
    public MenuButton m_PreviousBtn;
    public MenuButton m_NextBtn;
    public string[] m_NamesSolarSystem;
    public UISprite[] m_Dots;
    public UISprite m_BlackBG;
    public ComingSoonDrop m_ComingSoon;
    public GameObject m_CheatButton;

    private int m_CurrentSolarSystem;
    /// <summary>
    /// Highest solar system index, inclusive: Start builds indices 0 to 2, and SetupScreen and
    /// OnClick_Next compare against it to disable the next arrow.
    /// </summary>
    private int m_LastSolarSystem = 2;
    /// <summary>
    /// Set at click time and read only when the fade-out completes, so the next screen starts after
    /// the close animation.
    /// </summary>
    private LevelSelectorWindow.ACTION_OUT m_ActionOut;
    private	int	m_World;
    private	int	m_Level;

    /// <summary>
    /// Static so it can be set before this window exists; Start consumes it once and resets it to
    /// false.
    /// </summary>
    public static bool m_UnlockNewWorld = false;
    private BGSkyWindow m_Sky;
    private List<LevelMap_SolarSystem> m_SolarSystems;

    protected override void Awake()
    {
        base.Awake();

        m_CheatButton.SetActive(!m_RemoveCheat);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Grid = null;
        m_ScrollList = null;
        m_FirstSolarSystem = null;
        m_SecondSolarSystem = null;
        m_ThirdSolarSystem = null;
        m_AnchorSolarSystem = null;
        m_NameSolarSystem = null;
        m_PreviousBtn = null;
        m_NextBtn = null;
        m_Dots = null;
        m_Sky = null;

        if (m_SolarSystems != null)
            m_SolarSystems.Clear();
        m_SolarSystems = null;
    }

    public void OnClick_Back()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":levelselection:back");
        // Resets the shared sky to the first system's background before leaving.
        m_Sky.ActivateSky(0);
        m_ActionOut = ACTION_OUT.Back;
        CloseWindow();
    }

    public void OnClick_Previous()
    {
        // Only asks the scroll view to center the previous item; m_CurrentSolarSystem follows
        // later in StateIdle_Update, so a second click before then targets the same index.
        m_ScrollList.SetCenterItem(m_CurrentSolarSystem - 1);
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":levelselection:leftarrowclick");
		if (m_CurrentSolarSystem - 1 == 0)
		{
			m_PreviousBtn.SetEnabled(false);
		}
    }

    public void OnClick_Next()
    {
        m_ScrollList.SetCenterItem(m_CurrentSolarSystem + 1);
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":levelselection:rightarrowclick");
		// For example, from index 1 the target is 2, which equals m_LastSolarSystem, so the next
		// arrow is disabled.
		if (m_CurrentSolarSystem + 1 == m_LastSolarSystem)
		{
			m_NextBtn.SetEnabled(false);
		}
   }

    public override void OnFadeOutComplete()
    {
        // Each handled case calls the base fade-out first, then starts the next screen; with None
        // nothing runs.
        switch (m_ActionOut)
        {
            case ACTION_OUT.Back:
                base.OnFadeOutComplete();
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.MainMenuWindow, 0, null, "Windows", GetDisplayIndex());
                break;
            case ACTION_OUT.Play:
                base.OnFadeOutComplete();
	            LevelProgression.Instance.LoadNewLevel (m_World, m_Level);
                break;
            case ACTION_OUT.StickerMap:
                base.OnFadeOutComplete();
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StickersViewPopup, 0, null, "Popups");
                break;
        }
    }

    protected override void Start()
    {
        ADMSManager.Instance.TrackAppState("levelselection");
        base.Start();

        m_Sky = BGSkyWindow.Instance;
        if (!FabricManager.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.mus_gfk_title))
            FabricManager.Instance.PlayMusic(FabricManagerID.SoundEvent.mus_gfk_title, true);

        m_SolarSystems = new List<LevelMap_SolarSystem>();
        GameObject solarSystem = null;
        // Inclusive loop giving three panels: index 0 uses m_FirstSolarSystem, 1 the second prefab
        // and 2 the third.
        for (int i = 0; i <= m_LastSolarSystem; ++i)
        {
            // Instantiate Gameobject
            GameObject solarSystemTemplate = m_FirstSolarSystem;
            if (i == 1)
                solarSystemTemplate = m_SecondSolarSystem;
            else if (i == 2)
                solarSystemTemplate = m_ThirdSolarSystem;

            solarSystem = Instantiate(solarSystemTemplate) as GameObject;
            // Setting the parent keeps the world scale, so local scale is reset to one to match
            // the grid.
            solarSystem.transform.parent = m_Grid.transform;
            solarSystem.transform.localScale = Vector3.one;
            solarSystem.transform.localPosition = Vector3.one;

            // Setup
            solarSystem.GetComponent<LevelMap_SolarSystem>().Init(this);
            m_SolarSystems.Add(solarSystem.GetComponent<LevelMap_SolarSystem>());
        }

        // This index also indexes m_SolarSystems, m_NamesSolarSystem and m_Dots, so it must lie
        // within 0 to m_LastSolarSystem.
        m_CurrentSolarSystem = Singleton<ProfileManager>.Instance.CurrentProfile.LastWorldPlayed();
        m_ScrollList.ResetPosition();
        m_ScrollList.ResetPanel();
        // The scroll view is reset before centering so the starting panel is centered from a clean
        // position.
        m_ScrollList.SetCenterItem(m_CurrentSolarSystem, 1000);

        // if we need to unlock new world
        if (m_UnlockNewWorld)
        {
            // The popup receives the lock flag of the panel that is centered at start.
            uint newPopup = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.WorldUnlockPopup, 0, null, "Popups");
            Window popup = Singleton<WindowsManager>.Instance.GetWindow(newPopup);
            (popup as WorldUnlockPopup).Setup(m_SolarSystems[m_CurrentSolarSystem].m_IsWorldLocked);
            m_UnlockNewWorld = false;
        }

        // Sky
        m_Sky.InitLevelSelect(m_SolarSystems, m_BlackBG, m_ComingSoon);

        // Setup Screen
        SetupScreen();
    }

    private void SetupScreen()
    {
        // An arrow is enabled only where a neighbor exists: at 0 only next, at 2 only previous, at
        // 1 both.
        if (m_CurrentSolarSystem > 0)
            m_PreviousBtn.SetEnabled(true);
        else
            m_PreviousBtn.SetEnabled(false);

        if (m_CurrentSolarSystem < m_LastSolarSystem)
            m_NextBtn.SetEnabled(true);
        else
            m_NextBtn.SetEnabled(false);

        // m_NamesSolarSystem holds one localization key per system.
        m_NameSolarSystem.text = LocalizationManager.Instance.GetString(m_NamesSolarSystem[m_CurrentSolarSystem]);
        for (int i = 0; i < m_Dots.Length; ++i)
        {
            // Only the dot at the centered index shows as on.
            if (i == m_CurrentSolarSystem)
                m_Dots[i].spriteName = "scrollDots_ON";
            else
                m_Dots[i].spriteName = "scrollDots_OFF";
        }

        m_Sky.ActivateSky(m_CurrentSolarSystem);
    }

    public void OnClick_CHEAT()
    {
        // Marks every level of every world completed in the current profile, then refreshes each
        // world's panel; m_SolarSystems[j] requires NbWorlds to be at most the three panels built.
        for (int j = 0; j < LevelProgression.Instance.NbWorlds; ++j)
        {
            for (int i = 0; i < LevelProgression.Instance.NbLevelsPerWorld; ++i)
            {
                Singleton<ProfileManager>.Instance.CurrentProfile.GetLevelData(j, i).m_Completed = true;
            }
            m_SolarSystems[j].UpdateAll();
        }
        SetupScreen();
    }

    /// <summary>
    /// Keeps the chosen world and level so OnFadeOutComplete can load them after the close fade.
    /// </summary>
    public void OnClick_Level(int _World, int _Level)
    {
        m_World = _World;
        m_Level = _Level;
        m_ActionOut = ACTION_OUT.Play;
        CloseWindow();
    }

    public void OnClick_StickerMap()
    {
        ADMSManager.Instance.TrackEvent(ADMSManager.EventType.EventType_Item, "pev1=" + ADMSManager.Instance.GetAppName() + ":levelselection:stickermap");
        m_ActionOut = ACTION_OUT.StickerMap;
        CloseWindow();
    }

    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();

        // Keeps the current index in step with the scroll view, whether moved by dragging or by
        // the arrows, and refreshes arrows, title, dots and sky only on change.
        if (m_CurrentSolarSystem != m_ScrollList.centerItemIndex)
        {
            m_CurrentSolarSystem = m_ScrollList.centerItemIndex;
            SetupScreen();
        }
    }

    public override void OnFadeInComplete()
    {
        base.OnFadeInComplete();
        m_ScrollList.ResetPanel();
    }

    public override bool OnBackButton()
    {
        // The back button acts like the on-screen back button.
        OnClick_Back();
        return true;
    }
}
