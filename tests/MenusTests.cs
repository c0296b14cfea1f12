/*
 * Drives the launcher's menus through Host's simulated clock and input. Each test loads the
 * launcher scene, opens windows by pushing them or by clicking the buttons that lead to them, and
 * steps time past the fades. It then asserts on window state, profiles, tracking calls and played
 * movies. The helpers Get, Open, Click and Go turn a window class into its WindowID member by the
 * class name, and find a button by the action method it calls, so tests never hold button
 * references. Shared state is reached through the WindowsManager and ProfileManager singletons,
 * and a few static fields are set and reset by individual tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using UnityEngine;
using Xunit;

public class MenusTests : StandInTest
{
    /// <summary>
    /// Seconds stepped for one window fade; Go and the back-to-previous tests wait two of them (0.8
    /// s) before looking for the next window.
    /// </summary>
    const float FADE = 0.4f;

    static WindowsManager Windows { get { return Singleton<WindowsManager>.Instance; } }
    static ProfileManager Profiles { get { return Singleton<ProfileManager>.Instance; } }

    static T Get<T>() where T : Window
    {
        // The class name must match a WindowID.ID member, so MainMenuWindow maps to
        // WindowID.ID.MainMenuWindow and a class without one makes Enum.Parse throw; the tests
        // rely on a window that is not open coming back as null.
        return Windows.GetWindow((WindowID.ID)Enum.Parse(typeof(WindowID.ID), typeof(T).Name)) as T;
    }

    /// <summary>
    /// Pushes a window as its openers do and waits for its intro.
    /// </summary>
    static T Open<T>(string i_Layer = "Popups") where T : Window
    {
        // The layer is where the window is placed: popups use the default, full-screen windows
        // such as ProfileWindow and LevelSelectorWindow pass "Windows".
        Windows.PushWindow((WindowID.ID)Enum.Parse(typeof(WindowID.ID), typeof(T).Name), 0, null, i_Layer);
        Host.StepSeconds(FADE);
        return Get<T>();
    }

    /// <summary>
    /// Clicks the button of i_Owner whose action calls i_Method.
    /// </summary>
    static void Click(Component i_Owner, string i_Method)
    {
        // Passing true also searches inactive buttons; First throws if no button has an action
        // calling i_Method, so a renamed handler fails the test here rather than silently clicking
        // nothing.
        Host.Click(i_Owner.GetComponentsInChildren<MenuButton>(true).First(b => b.m_Actions.Exists(a => a.m_Method == i_Method)).gameObject);
    }

    /// <summary>
    /// Clicks i_Method on i_From, waits for the next window and returns it.
    /// </summary>
    static T Go<T>(Component i_From, string i_Method) where T : Window
    {
        Click(i_From, i_Method);
        Host.StepSeconds(2 * FADE);
        return Get<T>();
    }

    static MainMenuWindow MainMenu()
    {
        // The launcher shows its loading screen first; the main menu is up after 2 s (at 1.2 s it
        // is still loading, as the first test checks).
        LoadLauncherScene();
        Host.StepSeconds(2.0f);
        return Get<MainMenuWindow>();
    }

    static bool Tracked(string i_Text)
    {
        // Plain substring match over every recorded plug-in call, so ":home)" matches any call
        // text that contains it.
        return ADMSPlugin.Calls.Exists(c => c.Contains(i_Text));
    }

    static bool Clickable(MenuButton i_Button)
    {
        // A button counts as clickable only while its collider is enabled, since disabling the
        // collider is what stops it from taking a hit.
        return i_Button.collider.enabled;
    }

    [Fact]
    public void LauncherShowsTheLoadingScreenThenTheMainMenu()
    {
        LoadLauncherScene();
        LoadingMainMenuWindow l_Loading = Get<LoadingMainMenuWindow>();
        Assert.Equal(WindowID.ID.MainMenuWindow, l_Loading.m_NextScreen);
        Assert.NotNull(BGSkyWindow.Instance);

        Host.StepSeconds(1.2f);
        Assert.Equal("Loading...", l_Loading.m_Loading.text);
        Assert.Null(Get<MainMenuWindow>());

        Host.StepSeconds(0.8f);
        // Assert.False on a Unity object passes once it is destroyed, because a destroyed object
        // compares to false.
        Assert.False(l_Loading);
        Assert.NotNull(Get<MainMenuWindow>());
        Assert.True(Tracked(":home)"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("OnClick_Play", WindowID.ID.LevelSelectorWindow)]
    [InlineData("OnClick_Profile", WindowID.ID.ProfileWindow)]
    [InlineData("OnClick_Dreams", WindowID.ID.GoldfishDreamsWindow)]
    public void MainMenuOpensItsScreensOnceFadedOut(string i_Button, WindowID.ID i_Next)
    {
        MainMenuWindow l_Menu = MainMenu();
        Click(l_Menu, i_Button);
        // 0.15 s into the fade-out the next screen must not exist yet; it opens only when the
        // menu's outro ends, about 0.55 s after the click.
        Host.StepSeconds(0.15f);
        Assert.Null(Windows.GetWindow(i_Next));

        Host.StepSeconds(FADE);
        Assert.False(l_Menu);
        Assert.NotNull(Windows.GetWindow(i_Next));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MainMenuSettingsDrawerSoundsAndHelp()
    {
        MainMenuWindow l_Menu = MainMenu();
        // The drawer's buttons stay disabled while it is closed, and enable only while its IN
        // animation plays.
        Assert.All(l_Menu.m_BtnSettingsMenu, c => Assert.False(c.enabled));

        Click(l_Menu, "OnClick_Settings");
        Assert.True(l_Menu.m_AnimSettingsMenu.IsPlaying("SettingMenuIN"));
        Assert.All(l_Menu.m_BtnSettingsMenu, c => Assert.True(c.enabled));

        Click(l_Menu, "OnClick_Sounds");
        Assert.True(Fabric.EventManager.Instance.IsMuted);
        Assert.Equal("icoSound_OFF", l_Menu.m_SoundsMute_Ico.spriteName);
        // A second click restores sound, so the button toggles rather than only muting.
        Click(l_Menu, "OnClick_Sounds");
        Assert.False(Fabric.EventManager.Instance.IsMuted);
        Assert.Equal("icoSound_ON", l_Menu.m_SoundsMute_Ico.spriteName);

        Click(l_Menu, "OnClick_Help");
        Host.Step();
        Assert.NotNull(Get<HelpPopup>());

        Click(l_Menu, "OnClick_Settings");
        Assert.True(l_Menu.m_AnimSettingsMenu.IsPlaying("SettingMenuOUT"));
        Assert.All(l_Menu.m_BtnSettingsMenu, c => Assert.False(c.enabled));
    }

    [Fact]
    public void BackKeyAsksBeforeQuittingAndGoesToThePopupFirst()
    {
        MainMenuWindow l_Menu = MainMenu();
        Host.PressBack();
        Host.StepSeconds(FADE);
        TwoButtonPopup l_Popup = Get<TwoButtonPopup>();
        Assert.Equal("Quit game", l_Popup.m_TitleLabel.text);

        // The popup takes the next back key as its first button: it closes, nothing quits.
        Host.PressBack();
        Host.StepSeconds(FADE);
        Assert.False(l_Popup);
        Assert.Null(Get<TwoButtonPopup>());
        Assert.True(l_Menu);

        // After the popup closed, a third back key opens it again; its second button quits, but
        // only after the popup's fade, not on the next frame.
        Host.PressBack();
        Host.StepSeconds(FADE);
        Click(Get<TwoButtonPopup>(), "OnClick_action_2");
        Host.Step();
        Assert.False(Host.QuitRequested);
        Host.StepSeconds(FADE);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void QuittingSavesThePlayersAndSoundForTheNextStart()
    {
        MainMenuWindow l_Menu = MainMenu();
        Profiles.CreateNewGuestProfile("icoProfile_02", "Nemo");
        Click(l_Menu, "OnClick_Sounds");
        Host.PressBack();
        Host.StepSeconds(FADE);
        Click(Get<TwoButtonPopup>(), "OnClick_action_2");
        Host.StepSeconds(2 * FADE);
        Assert.True(Host.QuitRequested);

        // The new profile and the mute state must survive the restart, so quitting is what saves
        // them.
        Restart();
        Assert.Equal("Nemo", Profiles.CurrentProfile.m_ProfileName);
        Assert.True(Fabric.EventManager.Instance.IsMuted);
    }

    [Theory]
    [InlineData(1, 2, true)]
    [InlineData(4, 5, true)]
    [InlineData(5, 5, false)]
    public void ProfileWindowShowsASlotPerProfileAndTheAddSlot(int i_Profiles, int i_Slots, bool i_AddSlot)
    {
        LoadLauncherScene();
        // Starts at 1 because the launcher already has one profile, so i_Profiles is the total
        // count.
        for (int i = 1; i < i_Profiles; i++)
        {
            Profiles.CreateNewGuestProfile("icoProfile_01", Profiles.GetNewGuestName());
        }
        ProfileWindow l_Window = Open<ProfileWindow>("Windows");

        PlayerDisplay[] l_Slots = l_Window.GetComponentsInChildren<PlayerDisplay>();
        // One slot per profile plus the add slot, capped at five: 1 profile gives 2 slots, 4 give
        // 5, and 5 give 5 with no add slot, so the last slot's add icon stays hidden.
        Assert.Equal(i_Slots, l_Slots.Length);
        Assert.Equal(i_AddSlot, l_Slots.Last().m_IconAdd.alpha == 1.0f);
        Assert.Single(l_Slots, s => s.m_BG.spriteName == "fishFrame_ON");
        // Only the newest profile, at index i_Profiles - 1, has the highlighted frame.
        Assert.Equal("fishFrame_ON", l_Slots[i_Profiles - 1].m_BG.spriteName);
    }

    [Fact]
    public void ProfileWindowChoosesAndRenamesPlayers()
    {
        LoadLauncherScene();
        Profiles.CreateNewGuestProfile("icoProfile_02", "Guest 2");
        ProfileWindow l_Window = Open<ProfileWindow>("Windows");

        Click(l_Window.m_PlayersDisplay2[0], "OnClick_Player");
        // Profile IDs are "00" for the launcher's profile and "1" for the next one created.
        Assert.Equal("00", Profiles.CurrentProfile.m_ProfileID);
        Assert.Equal("fishFrame_ON", l_Window.m_PlayersDisplay2[0].m_BG.spriteName);
        Assert.Equal("fishFrame_OFF", l_Window.m_PlayersDisplay2[1].m_BG.spriteName);

        l_Window.m_InputField.value = "Nemo";
        Click(l_Window, "AcceptEditName");
        Assert.Equal("Nemo", Profiles.GetProfile("00").m_ProfileName);
        Assert.Equal("Nemo", l_Window.m_ProfileName.text);
        // Renaming applies to the current profile only; the other keeps its name.
        Assert.Equal("Guest 2", Profiles.GetProfile("1").m_ProfileName);
    }

    [Fact]
    public void AddSlotCreatesANewPlayer()
    {
        LoadLauncherScene();
        ProfileWindow l_Window = Open<ProfileWindow>("Windows");
        // With one profile the second slot of the first row is the add slot, and the new-player
        // window proposes the next guest name.
        AddProfileWindow l_Add = Go<AddProfileWindow>(l_Window.m_PlayersDisplay1[1], "OnClick_Player");
        Assert.Equal("Guest 2", l_Add.m_InputField.value);
        ProfileIconSelectDisplay[] l_Icons = l_Add.GetComponentsInChildren<ProfileIconSelectDisplay>();
        Assert.Equal(6, l_Icons.Length);
        Assert.True(l_Icons[0].m_SelectedIcon.activeSelf);

        Click(l_Add, "OnClick_Previous");
        // Previous from the first icon wraps to the last one, which is why the created profile
        // gets icoProfile_06.
        Assert.True(l_Icons[5].m_SelectedIcon.activeSelf);
        Assert.False(l_Icons[0].m_SelectedIcon.activeSelf);
        l_Window = Go<ProfileWindow>(l_Add, "OnClick_OK");

        Assert.Equal(new[] { "00", "1" }, Profiles.ListID);
        Assert.Equal("icoProfile_06", Profiles.CurrentProfile.m_ProfileIcon);
        Assert.Equal("Guest 2", l_Window.m_ProfileName.text);
        Assert.Equal(3, l_Window.GetComponentsInChildren<PlayerDisplay>().Length);
    }

    [Fact]
    public void AddProfileBackCreatesNothing()
    {
        LoadLauncherScene();
        Open<AddProfileWindow>("Windows");
        Host.PressBack();
        Host.StepSeconds(2 * FADE);

        Assert.Null(Get<AddProfileWindow>());
        Assert.NotNull(Get<ProfileWindow>());
        // Going back discards the add window's entry: ProfileWindow returns and the profile list
        // still holds one ID.
        Assert.Single(Profiles.ListID);
    }

    [Fact]
    public void BadgeListOpensTheCarouselOnTheBadgeClicked()
    {
        LoadLauncherScene();
        // Giving badge 2 a value earns it (green); badge 3, untouched, stays gray.
        Singleton<BadgeManager>.Instance.m_Badges[2].m_CurrentValue = 10.0f;
        ProfileWindow l_Window = Open<ProfileWindow>("Windows");
        Panel_Badges[] l_Panels = l_Window.m_Grid.GetComponentsInChildren<Panel_Badges>();
        Assert.Equal(20, l_Panels.Length);
        Assert.Equal(Color.green, l_Panels[2].m_Display.m_Sprite.color);
        Assert.Equal(Color.gray, l_Panels[3].m_Display.m_Sprite.color);

        Host.Click(l_Panels[2].gameObject);
        Host.StepSeconds(FADE);
        BadgesViewPopup l_Carousel = Get<BadgesViewPopup>();
        // The indicator is one-based ("3/20" for index 2) while centerItemIndex is zero-based, so
        // after Next the label reads 4/20 and the index is 3.
        Assert.Equal("3/20", l_Carousel.m_IndicLabel.text);
        Assert.Equal("Hog Wild", l_Carousel.m_NameLabel.text);
        Assert.Equal(20, l_Carousel.m_Grid.GetComponentsInChildren<Panel_BadgeView>().Length);

        Click(l_Carousel, "OnClick_Next");
        Host.Step();
        Assert.Equal("4/20", l_Carousel.m_IndicLabel.text);
        Assert.Equal(3, l_Carousel.m_ScrollList.centerItemIndex);
    }

    [Fact]
    public void SignInFailsWithATryAgainPopupAndCancelCloses()
    {
        LoadLauncherScene();
        SignInPopup l_SignIn = Go<SignInPopup>(Open<ProfileWindow>("Windows"), "OnClick_SignIn");
        Click(l_SignIn, "OnClick_Login");
        Host.StepSeconds(FADE);
        OneButtonPopup l_Error = Get<OneButtonPopup>();
        Assert.Equal("Sign in failed", l_Error.m_TitleLabel.text);
        Assert.Equal("Wrong name or password.\nPlease try again.", l_Error.m_MessageLabel.text);

        Click(l_Error, "OnClick_Resume");
        // The try-again event is tracked only once the error popup's fade has run, not at the
        // click.
        Assert.False(Tracked("loginfail:tryagain"));
        Host.StepSeconds(FADE);
        Assert.True(Tracked("loginfail:tryagain"));
        Assert.Null(Get<OneButtonPopup>());

        Click(l_SignIn, "OnClick_Cancel");
        Host.StepSeconds(FADE);
        Assert.Null(Get<SignInPopup>());
        Assert.NotNull(Get<ProfileWindow>());
    }

    [Fact]
    public void LevelPickerPagesFollowTheCentredPage()
    {
        LevelSelectorWindow l_Picker = Go<LevelSelectorWindow>(MainMenu(), "OnClick_Play");
        Assert.False(l_Picker.m_CheatButton.activeSelf);
        // On the first world Previous is disabled; after two Next clicks the third world disables
        // Next instead, and only the third sky is active.
        Assert.False(Clickable(l_Picker.m_PreviousBtn));
        Assert.Equal("World 1", l_Picker.m_NameSolarSystem.text);

        Click(l_Picker, "OnClick_Next");
        Host.Step();
        Click(l_Picker, "OnClick_Next");
        Host.Step();
        Assert.Equal("World 3", l_Picker.m_NameSolarSystem.text);
        Assert.Equal(new[] { "scrollDots_OFF", "scrollDots_OFF", "scrollDots_ON" }, l_Picker.m_Dots.Select(d => d.spriteName));
        Assert.True(Clickable(l_Picker.m_PreviousBtn));
        Assert.False(Clickable(l_Picker.m_NextBtn));
        Assert.Equal(new[] { false, false, true }, BGSkyWindow.Instance.m_Skies.Select(s => s.activeSelf));
    }

    [Fact]
    public void ComingSoonBannerDropsInOverALockedWorld()
    {
        LoadLauncherScene();
        LevelSelectorWindow l_Picker = Open<LevelSelectorWindow>("Windows");
        // Locking the second world makes moving onto it drop the banner to y 600 over the black
        // background; moving back returns it to where it started.
        l_Picker.GetComponentsInChildren<LevelMap_SolarSystem>()[1].m_IsWorldLocked = true;
        Vector3 l_Start = l_Picker.m_ComingSoon.transform.localPosition;
        Assert.False(l_Picker.m_BlackBG.enabled);

        Click(l_Picker, "OnClick_Next");
        Host.StepSeconds(1.0f);
        Assert.Equal(new Vector3(0f, 600f, 0f), l_Picker.m_ComingSoon.transform.localPosition);
        Assert.True(l_Picker.m_BlackBG.enabled);

        Click(l_Picker, "OnClick_Previous");
        Host.StepSeconds(1.0f);
        Assert.Equal(l_Start, l_Picker.m_ComingSoon.transform.localPosition);
        Assert.False(l_Picker.m_BlackBG.enabled);
    }

    [Fact]
    public void LevelButtonsUnlockInTurnShowStarsAndLoadTheirScene()
    {
        LoadLauncherScene();
        LevelData l_First = Profiles.CurrentProfile.GetLevelData(0, 0);
        // One completed level with its time and gems stars: its stars read ON, OFF, ON, the next
        // level unlocks, the third stays locked, and so does button 15, the first of the second
        // world.
        l_First.m_Completed = l_First.m_Star_Time = l_First.m_Star_Gems = true;
        LevelSelectorWindow l_Picker = Open<LevelSelectorWindow>("Windows");
        LevelButton[] l_Buttons = l_Picker.GetComponentsInChildren<LevelButton>();
        Assert.Equal(45, l_Buttons.Length);

        Assert.Equal(new[] { true, true, false }, l_Buttons.Take(3).Select(b => Clickable(b.m_Button)));
        Assert.False(Clickable(l_Buttons[15].m_Button));
        Assert.Equal(new[] { "icoStarLevel_ON", "icoStarLevel_OFF", "icoStarLevel_ON" }, l_Buttons[0].m_Stars.Select(s => s.spriteName));
        Assert.Equal(new[] { 1.0f, 0.0f }, new[] { l_Buttons[0].m_Stars[0].alpha, l_Buttons[1].m_Stars[0].alpha });

        bool l_Built = false;
        // Registering A_02 records when the second level's scene is built, so the test can see
        // that the load happens after the loading window opens and not with it.
        Host.RegisterScene("A_02", () => l_Built = true);
        Host.Click(l_Buttons[1].gameObject);
        Host.StepSeconds(2 * FADE);
        Assert.NotNull(Get<LoadingWindow>());
        Assert.False(l_Built);
        // At most 40 steps, so a scene that never loads fails the assertions below instead of
        // hanging the test.
        for (int i = 0; i < 40 && !l_Built; i++)
        {
            Host.Step();
        }
        Assert.Equal("A_02", Application.loadedLevelName);
        Assert.NotNull(Get<LoadingWindow>());
        // m_LastLevelPlayed is the zero-based index of the level button clicked.
        Assert.Equal(1, Profiles.CurrentProfile.m_LastLevelPlayed);
    }

    [Fact]
    public void StickerMapReturnsToTheLevelPicker()
    {
        LoadLauncherScene();
        StickersViewPopup l_Map = Go<StickersViewPopup>(Open<LevelSelectorWindow>("Windows"), "OnClick_StickerMap");
        Assert.Null(Get<LevelSelectorWindow>());
        // The sticker map replaces the picker rather than stacking on it; its grid holds a single
        // sprite here.
        Assert.Single(l_Map.m_Grid.GetComponentsInChildren<UISprite>());

        Go<LevelSelectorWindow>(l_Map, "OnClick_OK");
        Assert.Null(Get<StickersViewPopup>());
        Assert.NotNull(Get<LevelSelectorWindow>());
    }

    [Fact]
    public void UnlockedWorldShowsItsPopupOnce()
    {
        LoadLauncherScene();
        // A static flag the picker consumes on opening, so the popup shows once and the flag is
        // back to false.
        LevelSelectorWindow.m_UnlockNewWorld = true;
        Open<LevelSelectorWindow>("Windows");

        Assert.Equal("New world unlocked!", Get<WorldUnlockPopup>().m_LabelTitle.text);
        Assert.False(LevelSelectorWindow.m_UnlockNewWorld);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DreamButtonsStayLockedUntilUnlocked(bool i_FirstLevelDone)
    {
        LoadLauncherScene();
        Profiles.CurrentProfile.GetLevelData(0, 0).m_Completed = i_FirstLevelDone;
        GoldfishDreamsWindow l_Dreams = Open<GoldfishDreamsWindow>("Windows");

        Assert.True(Clickable(l_Dreams.m_ButtonFinn_Intro));
        // Finn's intro is always open, his dream only after the first level is completed; both of
        // Brooke's stay locked either way.
        Assert.Equal(i_FirstLevelDone, Clickable(l_Dreams.m_ButtonFinn_Dream));
        Assert.False(Clickable(l_Dreams.m_ButtonBrooke_Intro));
        Assert.False(Clickable(l_Dreams.m_ButtonBrooke_Dream));
    }

    [Fact]
    public void DreamsWindowPlaysFinnsVideos()
    {
        LoadLauncherScene();
        Profiles.CurrentProfile.GetLevelData(0, 0).m_Completed = true;
        GoldfishDreamsWindow l_Dreams = Open<GoldfishDreamsWindow>("Windows");
        Click(l_Dreams, "OnClick_PlayFinnIntro");
        Host.StepSeconds(FADE);
        Assert.EndsWith("intro_1280x720.mp4", Handheld.PlayedMovies.Single());
        Assert.True(Tracked(":videogallery:finnsintro"));

        Host.StepSeconds(FADE);
        // Offline, the dream button shows the no-connection popup and plays nothing: the movie
        // list still holds only the intro.
        Host.SetReachability(NetworkReachability.NotReachable);
        Click(l_Dreams, "OnClick_PlayFinnDream");
        Host.StepSeconds(FADE);
        Assert.Equal("No internet connection. Connect and try again.", Get<StartVideoPopup>().m_PopupText.text);
        Assert.Single(Handheld.PlayedMovies);
    }

    [Fact]
    public void VideoPlaysWhenTheNetworkIsReachableElseSaysSo()
    {
        LoadLauncherScene();
        LevelMap_SolarSystem l_World = Open<LevelSelectorWindow>("Windows").GetComponentInChildren<LevelMap_SolarSystem>();
        Host.SetReachability(NetworkReachability.NotReachable);
        Click(l_World, "OnClick_Intro");
        Host.StepSeconds(FADE);
        StartVideoPopup l_Popup = Get<StartVideoPopup>();
        Assert.Equal("No internet connection. Connect and try again.", l_Popup.m_PopupText.text);
        // Offline the popup plays its animation and closing it plays no movie; once reachable the
        // same button plays the intro, tracks its midway and end events and resumes the title
        // music.
        Assert.True(l_Popup.m_PopupAnim.isPlaying);
        Click(l_Popup, "OnClick_CloseVideo");
        Host.StepSeconds(FADE);
        Assert.Null(Get<StartVideoPopup>());
        Assert.Empty(Handheld.PlayedMovies);

        Host.SetReachability(NetworkReachability.ReachableViaCarrierDataNetwork);
        Click(l_World, "OnClick_Intro");
        Host.StepSeconds(FADE);
        Assert.Single(Handheld.PlayedMovies);
        Assert.True(Tracked("TrackEvent(" + EventIDs.VIDEO_MIDWAY + ", prop31=finnsintro)"));
        Assert.True(Tracked("TrackEvent(" + EventIDs.VIDEO_END + ", prop31=finnsintro)"));
        Host.StepSeconds(FADE);
        Assert.Null(Get<StartVideoPopup>());
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.mus_gfk_title));
    }

    [Fact]
    public void DreamUnlockPopupPlaysTheDreamThenLeadsToTheResults()
    {
        LoadLauncherScene();
        // The level's LevelManager, which the popup pauses.
        new GameObject("LevelManager").AddComponent<LevelManager>().enabled = false;
        DreamUnlockPopup l_Popup = Open<DreamUnlockPopup>();
        Assert.Equal("New dream unlocked!", l_Popup.m_TitleLabel.text);
        // The popup locks all input; the lock is global, so the test releases it before ending.
        Assert.True(InputLock.Locked(InputLock.LockType.All));

        Click(l_Popup, "OnClick_PlayVideo");
        Host.StepSeconds(FADE);
        Assert.EndsWith("dream_1280x720.mp4", Handheld.PlayedMovies.Single());
        // The results open as the popup goes (their own start needs the level's run).
        for (int i = 0; i < 10 && l_Popup; i++)
        {
            Host.Step();
        }
        Assert.False(l_Popup);
        Assert.NotNull(Get<ResultPopup>());
        InputLock.ReleaseAllLocks();
    }

    [Theory]
    [InlineData("OnClick_Close")]
    [InlineData("OnClick_GetIt")]
    public void BrookeDreamPopupButtonsClose(string i_Button)
    {
        LoadLauncherScene();
        Click(Open<BrookeDreamPopup>(), i_Button);
        Host.StepSeconds(FADE);
        Assert.Null(Get<BrookeDreamPopup>());
    }

    [Theory]
    [InlineData(15)]
    [InlineData(4)]
    public void HelpPagesAndDotsFollowTheArrows(int i_Panels)
    {
        LoadLauncherScene();
        List<TutorialManager.TutorialInfo> l_Panels = Singleton<TutorialManager>.Instance.m_Panels;
        // Keeps only the first i_Panels help entries, so the test runs with a long and a short
        // page list.
        l_Panels.RemoveRange(i_Panels, l_Panels.Count - i_Panels);
        HelpPopup l_Help = Open<HelpPopup>();
        Panel_Help[] l_Pages = l_Help.m_Grid.GetComponentsInChildren<Panel_Help>();
        UISprite[] l_Dots = l_Help.m_DotsPos.GetComponentsInChildren<UISprite>();
        Assert.Equal(i_Panels, l_Pages.Length);
        // One dot per page, each at its own x position, with exactly one ON dot at the current
        // page.
        Assert.Equal(i_Panels, l_Dots.Select(d => d.transform.localPosition.x).Distinct().Count());
        Assert.Equal("Jump", l_Pages[0].m_Title.text);
        Assert.False(Clickable(l_Help.m_BtnPrevious));

        Click(l_Help, "OnClick_Next");
        Host.Step();
        Assert.Equal(1, l_Dots.Count(d => d.spriteName == "scrollDots_ON"));
        Assert.Equal("scrollDots_ON", l_Dots.OrderBy(d => d.transform.localPosition.x).ElementAt(1).spriteName);
        Assert.True(Clickable(l_Help.m_BtnPrevious));
        // Starts at 2 because one Next was already clicked; the loop ends on the last page, where
        // Next is disabled.
        for (int i = 2; i < i_Panels; i++)
        {
            Click(l_Help, "OnClick_Next");
            Host.Step();
        }
        Assert.False(Clickable(l_Help.m_BtnNext));

        Click(l_Help, "OnClick_OK");
        Host.StepSeconds(FADE);
        Assert.Null(Get<HelpPopup>());
    }

    /// <summary>
    /// A build for another platform, or the editor, never makes the tracking plug-in's handle.
    /// </summary>
    class ADMSManagerWithoutPlugin : ADMSManager
    {
        /// <summary>
        /// Clearing the handle makes the popup run without the tracking plug-in: closing it then
        /// records no adnooze event and still raises no error.
        /// </summary>
        public static void DropHandle() { m_ADMSObject = null; }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AdNoozePopupShowsItsTextAndResumeCloses(bool i_Plugin)
    {
        LoadLauncherScene();
        if (!i_Plugin)
        {
            ADMSManagerWithoutPlugin.DropHandle();
        }
        AdNoozePopup l_Popup = Open<AdNoozePopup>();
        Assert.Equal("Ask a grown-up before you leave the game.", l_Popup.m_AdLabel.text);
        // A touch held past the first timed interval.
        Host.SetTouchCount(1);
        Host.StepSeconds(6.0f);
        Host.SetTouchCount(0);

        // The back key closes the popup the same way its resume button does.
        Host.PressBack();
        Host.StepSeconds(FADE);
        Assert.Equal(i_Plugin, Tracked(":adnooze:okay"));
        Assert.Null(Get<AdNoozePopup>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ImmediateCloseSkipsTheFadeOut()
    {
        LoadLauncherScene();
        OneButtonPopup l_Popup = Open<OneButtonPopup>();
        int l_Ends = 0;
        l_Popup.callbackEnd = () => l_Ends++;

        // Closing immediately runs the end callback at once and plays no outro; the object is gone
        // after one step and the callback does not run a second time.
        l_Popup.CloseWindow(true);
        Assert.Equal(1, l_Ends);
        Assert.False(l_Popup.animation.isPlaying);
        Host.Step();
        Assert.False(l_Popup);
        Assert.Equal(1, l_Ends);
    }

    [Fact]
    public void LoadingWindowOpensItsNextScreenAndClosesOnceItLoads()
    {
        LoadLauncherScene();
        // A static field read by LoadingWindow, reset in finally so later tests see None even if
        // an assertion fails.
        LoadingWindow.m_NextScreen = WindowID.ID.ProfileWindow;
        try
        {
            LoadingWindow l_Loading = Open<LoadingWindow>("Windows");
            // The next screen is open 1.2 s after the loading window, which closes after one more
            // fade without loading another scene.
            Host.StepSeconds(1.2f);
            Assert.NotNull(Get<ProfileWindow>());
            Host.StepSeconds(FADE);
            Assert.False(l_Loading);
            Assert.Equal(ApplicationLauncherScene.NAME, Application.loadedLevelName);
        }
        finally
        {
            LoadingWindow.m_NextScreen = WindowID.ID.None;
        }
    }
}
