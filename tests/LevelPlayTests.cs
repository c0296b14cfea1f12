/*
 * Plays levels end to end through the menus, using helpers that build on one another. PickLevel
 * registers a scene built by the caller, loads the launcher, marks the level before it done and
 * clicks through the main menu and the picker until the objectives show. StartLevel then presses
 * Play and waits for the spawn, and WinLevel also runs the caller's play and lands on the last
 * planet until the results show. Windows are found by their type's name as a WindowID, and buttons
 * by the handler method named in their actions. NextScene waits out a scene change, and
 * SavedProfile reads the profile back from the save folder.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A level run as the game joins it: picked in the level picker, loaded by LevelProgression behind the
/// sky and the loading screen, then its windows.
/// </summary>
public class LevelPlayTests : StandInTest, IDisposable
{
    /// <summary>
    /// Seconds waited for a window's open or close animation after each click that starts one.
    /// </summary>
    const float FADE = 0.4f;

    /// <summary>
    /// These are properties, not fields, so each use reads the current instance, even after a scene
    /// load replaces it.
    /// </summary>
    static WindowsManager Windows { get { return Singleton<WindowsManager>.Instance; } }
    static Profile CurrentProfile { get { return Singleton<ProfileManager>.Instance.CurrentProfile; } }
    static Player Player { get { return RefManager.Instance.Player; } }

    /// <summary>
    /// xUnit builds a fresh instance per test and disposes it afterwards, so this runs after every
    /// test; otherwise the static would carry into the next test.
    /// </summary>
    public void Dispose()
    {
        // Set by the way back to the level picker.
        LoadingWindow.m_NextScreen = WindowID.ID.None;
    }

    static T Get<T>() where T : Window
    {
        // The window type's name must match a WindowID.ID member or Enum.Parse throws; the result
        // is null when that window is not open.
        return Windows.GetWindow((WindowID.ID)Enum.Parse(typeof(WindowID.ID), typeof(T).Name)) as T;
    }

    static void Click(Component i_Owner, string i_Method)
    {
        // Inactive buttons count too; First throws when no button calls i_Method, so the test
        // fails at the click rather than later.
        Host.Click(i_Owner.GetComponentsInChildren<MenuButton>(true).First(b => b.m_Actions.Exists(a => a.m_Method == i_Method)).gameObject);
    }

    static void StepUntil(Func<bool> i_Done)
    {
        // Steps at most 200 frames; the assert after the loop fails the test if the condition
        // never came true.
        for (int i = 0; i < 200 && !i_Done(); i++)
        {
            Host.Step();
        }
        Assert.True(i_Done());
    }

    /// <summary>
    /// From the main menu to the level picker, where the button of level i_Level of the first world
    /// (the one before it done) loads it: the level is up once its objectives show.
    /// </summary>
    static void PickLevel(Action<LevelScene> i_Build = null, int i_Level = 1)
    {
        // Level index i_Level loads scene A_ followed by i_Level + 1 in two digits: the default 1
        // gives A_02, and level 14 gives A_15.
        LevelScene.Register(string.Format("A_{0:00}", i_Level + 1), i_Build);
        LoadLauncherScene();
        // Done after the launcher load so the profile exists; with the level before finished, the
        // picker's button at index i_Level loads this level.
        CurrentProfile.GetLevelData(0, i_Level - 1).m_Completed = true;
        Host.StepSeconds(2.0f);
        Click(Get<MainMenuWindow>(), "OnClick_Play");
        Host.StepSeconds(2 * FADE);
        // Button indexes match level indexes, so this is the level registered above.
        Host.Click(Get<LevelSelectorWindow>().GetComponentsInChildren<LevelButton>()[i_Level].gameObject);
        // Loading spans an unknown number of frames, so the helper polls for the objectives rather
        // than waiting a fixed time.
        StepUntil(() => Get<ObjectivesPopup>() != null);
    }

    /// <summary>
    /// Play on the objectives, then the player spawns.
    /// </summary>
    static void StartLevel(Action<LevelScene> i_Build = null, int i_Level = 1)
    {
        PickLevel(i_Build, i_Level);
        // The popup must finish opening before its Play button is clicked.
        Host.StepSeconds(FADE);
        Click(Get<ObjectivesPopup>(), "OnClick_Play");
        // Enough time for the spawn, which the first test places between 1.9 s and 2.5 s after the
        // popup closes.
        Host.StepSeconds(2.5f);
    }

    static void LandOnLastPlanet()
    {
        // First throws if no planet carries m_LastPlanet.
        Planet l_Last = UnityEngine.Object.FindObjectsOfType<Planet>().First(p => p.m_LastPlanet);
        Host.CollisionEnter(Player.gameObject, l_Last.gameObject, Player.transform.position);
        Host.Step();
    }

    /// <summary>
    /// Starts the level, plays i_Play, lands on the last planet and waits for the results.
    /// </summary>
    static ResultPopup WinLevel(Action<LevelScene> i_Build = null, Action i_Play = null, int i_Level = 1)
    {
        StartLevel(i_Build, i_Level);
        if (i_Play != null)
        {
            i_Play();
        }
        LandOnLastPlanet();
        // The results appear some frames after the landing, so the helper polls, then waits for
        // their opening fade.
        StepUntil(() => Get<ResultPopup>() != null);
        Host.StepSeconds(FADE);
        return Get<ResultPopup>();
    }

    /// <summary>
    /// Waits until a new level is up or the level picker shows, and says which scene is loaded.
    /// </summary>
    static string NextScene()
    {
        LevelManager l_Level = LevelManager.Instance;
        // The cast compares references and skips Unity's ==, which treats a destroyed object as
        // null. A new manager, or none when the picker shows, counts as a change, while the old
        // one, even destroyed, does not.
        StepUntil(() => (object)LevelManager.Instance != l_Level && (Get<ObjectivesPopup>() != null || Get<LevelSelectorWindow>() != null));
        // A HUD is open exactly when a level manager exists.
        Assert.Equal(LevelManager.Instance == null, Get<HUDWindow>() == null);
        return Application.loadedLevelName;
    }

    static T AddPickup<T>(LevelScene i_Level, float i_Duration = 0.0f) where T : Collectable
    {
        // Named after the type; the trigger collider lets the trigger enter sent by Take reach it.
        GameObject l_Object = i_Level.Add(typeof(T).Name);
        l_Object.AddComponent<CircleCollider2D>().isTrigger = true;
        T l_Pickup = l_Object.AddComponent<T>();
        // Only power-ups have a duration.
        if (l_Pickup is PowerUp)
        {
            (l_Pickup as PowerUp).m_Duration = i_Duration;
        }
        return l_Pickup;
    }

    static void Take(Collectable i_Pickup)
    {
        Host.TriggerEnter(i_Pickup.gameObject, Player.gameObject);
    }

    /// <summary>
    /// The profile as the next start of the program reads it from the save folder.
    /// </summary>
    static Profile SavedProfile()
    {
        // Restarting first means the profile returned comes from LoadAllProfiles, showing only
        // what was saved.
        Restart();
        Singleton<ProfileManager>.Instance.LoadAllProfiles();
        return CurrentProfile;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LevelBeginsPausedWithItsObjectivesThenClosingThemSpawnsThePlayerAndTheClockRuns(bool i_Play)
    {
        // The level is up but frozen while the objectives show: paused, all input locked and
        // physics at scale 0.
        PickLevel();
        Assert.Equal("A_02", Application.loadedLevelName);
        Assert.Null(Get<LoadingWindow>());
        Assert.True(LevelManager.Instance.IsPaused);
        Assert.True(InputLock.Locked(InputLock.LockType.All));
        Assert.Equal(0.0f, Singleton<PhysicsManager>.Instance.TimeScale);
        HUDWindow l_HUD = Get<HUDWindow>();
        Host.StepSeconds(FADE);

        if (i_Play)
        {
            Click(Get<ObjectivesPopup>(), "OnClick_Play");
        }
        // Without Play the popup closes by itself after its wait; either way its close starts the level.
        StepUntil(() => Get<ObjectivesPopup>() == null);
        // The spawn comes between 1.9 s and 2.5 s after the popup closes; before it, the player is
        // hidden and the level has not started.
        Host.StepSeconds(1.9f);
        Assert.False(LevelManager.Instance.m_LevelStarted);
        Assert.False(Player.m_Renderer.enabled);
        Host.StepSeconds(0.6f);
        Assert.True(LevelManager.Instance.m_LevelStarted);
        Assert.True(Player.m_Renderer.enabled);
        Assert.False(InputLock.Locked(InputLock.LockType.All));
        Assert.Equal(1.0f, Singleton<PhysicsManager>.Instance.TimeScale);

        // Two seconds of play show as 0:02, minutes followed by seconds in two digits.
        Host.StepSeconds(2.0f);
        Assert.Equal("0:02", l_HUD.m_Timer.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GemsCountOnTheHudTheStickerIsKeptAtOnceAndHealthWaitsForADamagedShield()
    {
        StarGem[] l_Gems = null;
        Sticker l_Sticker = null;
        Health l_Health = null;
        StartLevel(l =>
        {
            l_Gems = new[] { AddPickup<StarGem>(l), AddPickup<StarGem>(l) };
            l_Sticker = AddPickup<Sticker>(l);
            l_Health = AddPickup<Health>(l);
        });
        HUDWindow l_HUD = Get<HUDWindow>();

        Array.ForEach(l_Gems, Take);
        Host.Step();
        Assert.Equal("2 gems", l_HUD.m_StargemsCount.text);
        Assert.False(l_Gems[0].gameObject.activeSelf);

        Take(l_Sticker);
        // The sticker is written to level data (0, 1) during play, not only when the level ends.
        Assert.True(CurrentProfile.GetLevelData(0, 1).m_Star_Sticker);
        Assert.True(l_HUD.m_FxGetSticker.isPlaying);

        Take(l_Health);
        // Health taken while the shield is whole is not used up and stays in place.
        Assert.True(l_Health.gameObject.activeSelf);
        Player.Hurt(Player.gameObject);
        // After one hit, the same pickup repairs the shield to 2, counts once toward Mr_Fix_It and
        // is then used up.
        Take(l_Health);
        Assert.Equal(2, Player.m_ShieldLife);
        Assert.Equal(1.0f, Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Mr_Fix_It).m_CurrentValue);
        Assert.False(l_Health.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APowerUpOfAnotherKindEndsTheOneRunningTheSameKindDoesNot()
    {
        SlowTime[] l_Slow = null;
        Invulnerability l_Invulnerability = null;
        StartLevel(l =>
        {
            l_Slow = new[] { AddPickup<SlowTime>(l, 5.0f), AddPickup<SlowTime>(l, 5.0f) };
            l_Invulnerability = AddPickup<Invulnerability>(l, 1.0f);
        });
        HUDWindow l_HUD = Get<HUDWindow>();

        // SlowTime halves the physics scale and shows the HUD's slow-motion effect.
        Take(l_Slow[0]);
        Assert.Equal(0.5f, Singleton<PhysicsManager>.Instance.TimeScale);
        Assert.True(l_HUD.m_SlowMotionFX.gameObject.activeSelf);
        Take(l_Slow[1]);
        // A second SlowTime taken while one is running is left in place, not used.
        Assert.True(l_Slow[1].gameObject.activeSelf);

        Take(l_Invulnerability);
        Host.Step();
        // Invulnerability ends the running SlowTime: its object is destroyed, which Unity's ==
        // reports as null, and the scale is back to 1.
        Assert.True(l_Slow[0] == null);
        Assert.Equal(1.0f, Singleton<PhysicsManager>.Instance.TimeScale);
        Assert.True(l_Invulnerability != null);
        // Invulnerability lasts its 1 s duration and is then destroyed.
        Host.StepSeconds(1.0f);
        Assert.True(l_Invulnerability == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheSlowMotionEffectSlowsItsFlaresAndHidesEachTimeSlowTimeRuns()
    {
        SlowTime[] l_Slow = null;
        // Two 6 s SlowTime pickups, taken one after the other in the loop.
        StartLevel(l => l_Slow = new[] { AddPickup<SlowTime>(l, 6.0f), AddPickup<SlowTime>(l, 6.0f) });
        fxSlowMotionMain l_FX = Get<HUDWindow>().m_SlowMotionFX;
        Animation l_Flare = l_FX.m_AnimFlares[0];
        foreach (SlowTime l_Pickup in l_Slow)
        {
            Take(l_Pickup);
            // Four seconds into each 6 s run the flare plays at speed 0.13; eight seconds in, past
            // the end, the effect is hidden, and the second pass shows it comes back.
            Host.StepSeconds(4.0f);
            Assert.Equal(0.13f, l_Flare[l_Flare.clip.name].speed);
            Host.StepSeconds(4.0f);
            Assert.False(l_FX.gameObject.activeSelf);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PauseButtonOrLostFocusPausesPhysicsAndGameSoundsUntilResume(bool i_Button)
    {
        StartLevel();
        HUDWindow l_HUD = Get<HUDWindow>();
        // The pause button and a lost focus both lead to the same pause popup.
        if (i_Button)
        {
            Click(l_HUD, "OnClick_Pause");
        }
        else
        {
            Host.SendFocus(false);
        }
        Host.StepSeconds(FADE);
        // The clock text read once the popup is open stays the same a second later, so the clock
        // has stopped.
        string l_Time = l_HUD.m_Timer.text;
        Host.StepSeconds(1.0f);

        Assert.Equal(l_Time, l_HUD.m_Timer.text);
        Assert.Equal(0.0f, Singleton<PhysicsManager>.Instance.TimeScale);
        Assert.Equal(0.0f, Fabric.EventManager.Instance.GetGroupVolume("Game_SFX"));
        // Resuming brings back physics scale 1, Game_SFX volume 1 and unlocked input.
        Click(Get<PausePopup>(), "OnClick_Resume");
        Host.StepSeconds(FADE);

        Assert.Null(Get<PausePopup>());
        Assert.Equal(1.0f, Singleton<PhysicsManager>.Instance.TimeScale);
        Assert.Equal(1.0f, Fabric.EventManager.Instance.GetGroupVolume("Game_SFX"));
        Assert.False(InputLock.Locked(InputLock.LockType.All));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("OnClick_Restart", "Restart level", "A_02")]
    [InlineData("OnClick_LevelSelection", "Quit level", "Navigation")]
    public void RestartAndQuitAskFirstThenReloadTheLevelOrReturnToThePicker(string i_Button, string i_Question, string i_Scene)
    {
        // Restart asks "Restart level" and reloads A_02; level selection asks "Quit level" and
        // goes to the Navigation scene.
        StartLevel();
        Click(Get<HUDWindow>(), "OnClick_Pause");
        Host.StepSeconds(FADE);
        Click(Get<PausePopup>(), i_Button);
        Host.StepSeconds(FADE);
        TwoButtonPopup l_Question = Get<TwoButtonPopup>();
        Assert.Equal(i_Question, l_Question.m_TitleLabel.text);

        LevelManager l_Level = LevelManager.Instance;
        // The first action only closes the question: the level stays alive, as Unity's bool
        // conversion of l_Level confirms, and the pause popup remains for a second try.
        Click(l_Question, "OnClick_action_1");
        Host.StepSeconds(2 * FADE);
        Assert.Null(Get<TwoButtonPopup>());
        Assert.True(l_Level);

        Click(Get<PausePopup>(), i_Button);
        Host.StepSeconds(FADE);
        // The second action goes ahead with the restart or quit.
        Click(Get<TwoButtonPopup>(), "OnClick_action_2");
        Assert.Equal(i_Scene, NextScene());
        // After leaving, the low-pass cutoff is back at 22000 rather than at the muffled pause
        // value.
        Assert.Equal(22000.0f, UnityEngine.Object.FindObjectOfType<Fabric.LowPassFilter>().CutoffFrequency);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALevelLeftInSlowTimeRestartsAtNormalSpeed()
    {
        SlowTime l_Slow = null;
        // A 10 s SlowTime is still running when the level is restarted.
        StartLevel(l => l_Slow = AddPickup<SlowTime>(l, 10.0f));
        Take(l_Slow);
        Host.Step();
        Click(Get<HUDWindow>(), "OnClick_Pause");
        Host.StepSeconds(FADE);
        Click(Get<PausePopup>(), "OnClick_Restart");
        Host.StepSeconds(FADE);
        Click(Get<TwoButtonPopup>(), "OnClick_action_2");
        NextScene();
        Host.StepSeconds(FADE);
        Click(Get<ObjectivesPopup>(), "OnClick_Play");
        Host.StepSeconds(2.5f);
        // After the restart, the physics scale and the game music's pitch are both back to 1, not
        // held at the slow-motion values.
        Assert.Equal(1.0f, Singleton<PhysicsManager>.Instance.TimeScale);
        Assert.Equal(1.0f, Fabric.EventManager.Instance.GetPitch("mus_gfk_game"));
    }

    [Fact]
    public void TheBackKeyDoesNotPauseALevelThatHasEnded()
    {
        StartLevel();
        // The landing ends the level, so the back key pressed afterwards opens no pause popup.
        LandOnLastPlanet();
        Host.PressBack();
        Host.StepSeconds(FADE);
        Assert.Null(Get<PausePopup>());
    }

    [Fact]
    public void LandingOnTheLastPlanetWinsTheResultsCountUpAndTheStarsMergeAndAreSaved()
    {
        StarGem l_Gem = null;
        ResultPopup l_Result = WinLevel(l =>
        {
            l_Gem = AddPickup<StarGem>(l);
            // An earlier run took the sticker only.
            LevelData l_Before = CurrentProfile.GetLevelData(0, 1);
            l_Before.m_Completed = l_Before.m_Star_Sticker = true;
        }, () =>
        {
            // The level holds one gem, and it is taken, so the gem star is earned in this run.
            LevelManager.Instance.m_LevelStarGems = 1;
            Take(l_Gem);
        });
        Assert.Equal(1332463018, Player.m_Mecanim.Target);
        // Just after the popup opens, only the objective star shows and the sticker is hidden.
        Assert.False(l_Result.m_Star_Timer.enabled);
        Assert.True(l_Result.m_Star_Objective.enabled);
        Assert.False(l_Result.m_Sticker.gameObject.activeSelf);

        // The reward animation marks the count-up; two more seconds let the time and gem texts
        // reach their final values.
        StepUntil(() => l_Result.m_AnimRewards[0].IsPlaying("fxRewardObjective"));
        Host.StepSeconds(2.0f);
        // Time shows as the current time over 1:00, and gems as the count collected, in two
        // digits, over the level's total.
        Assert.Equal(LevelManager.Instance.CurrentTime() + "/1:00", l_Result.m_Time.text);
        Assert.Equal("01/1", l_Result.m_StarGems.text);

        // The saved data keeps the earlier sticker and adds this run's time and gem stars along
        // with the completion.
        LevelData l_Saved = SavedProfile().GetLevelData(0, 1);
        Assert.True(l_Saved.m_Completed && l_Saved.m_Star_Time && l_Saved.m_Star_Gems && l_Saved.m_Star_Sticker);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("OnClick_Next", "A_03")]
    [InlineData("OnClick_Replay", "A_02")]
    [InlineData("OnClick_LevelSelection", "Navigation")]
    public void ResultButtonsLoadTheNextLevelReplayOrReturnToThePicker(string i_Button, string i_Scene)
    {
        // A_03 is registered so that Next has a level after A_02 to load.
        LevelScene.Register("A_03");
        Click(WinLevel(), i_Button);
        Assert.Equal(i_Scene, NextScene());
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(true, "B_01")]
    [InlineData(false, "Navigation")]
    public void NextAfterAWorldsLastLevelEntersTheNextWorldOnlyOnceItsFirstLevelIsDone(bool i_Done, string i_Scene)
    {
        LevelScene.Register("B_01");
        // Level 14 loads A_15, the first world's last level; whether the second world's first
        // level is done decides where Next goes.
        ResultPopup l_Result = WinLevel(l => CurrentProfile.GetLevelData(1, 0).m_Completed = i_Done, null, 14);
        Click(l_Result, "OnClick_Next");
        Assert.Equal(i_Scene, NextScene());
        Host.Step();
        // When that level is not done, a WorldUnlockPopup opens over the picker after one step.
        Assert.Equal(!i_Done, Get<WorldUnlockPopup>() != null);
    }

    [Fact]
    public void BadgesEarnedInTheRunShowBeforeTheChosenActionIsDone()
    {
        Sticker l_Sticker = null;
        // Every star of the level earns All Star; with every other level's stars (stickers too),
        // Ultimate All Star and Sticker Spotter.
        ResultPopup l_Result = WinLevel(l =>
        {
            l_Sticker = AddPickup<Sticker>(l);
            // Every other level gets all three stars; for this level the comparison is false, so
            // its stars start cleared.
            CurrentProfile.m_LevelsData.ForEach(d => d.m_Star_Sticker = d.m_Star_Gems = d.m_Star_Time = d != CurrentProfile.GetLevelData(0, 1));
        }, () =>
        {
            // With no gems in the level and the sticker taken, this run earns all of the level's
            // stars.
            LevelManager.Instance.m_LevelStarGems = 0;
            Take(l_Sticker);
        });
        Click(l_Result, "OnClick_Replay");
        // The badges earned in the run open before the replay, in the order listed.
        Host.StepSeconds(2 * FADE);
        BadgesEarnedWindow l_Badges = Get<BadgesEarnedWindow>();
        Assert.Equal(new[] { "Sticker Spotter", "All Star", "Ultimate All Star" }, l_Badges.m_Grid.GetComponentsInChildren<Panel_BadgeView>().Select(p => p.m_Description.text));
        // The replay has not started yet; Continue carries it out.
        Assert.Null(Get<ObjectivesPopup>());

        Click(l_Badges, "OnClick_Continue");
        Assert.Equal("A_02", NextScene());
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("OnClick_Replay", "A_02")]
    [InlineData("OnClick_LevelSelection", "Navigation")]
    public void WhenTheShieldIsGoneTheLevelFailsAndOffersReplayOrLevels(string i_Button, string i_Scene)
    {
        Sticker l_Sticker = null;
        StartLevel(l => l_Sticker = AddPickup<Sticker>(l));
        Take(l_Sticker);
        // Two hits, with m_HurtTime waited out between them, empty the shield.
        Player.Hurt(Player.gameObject);
        Host.StepSeconds(Player.m_HurtTime);
        Player.Hurt(Player.gameObject);
        Host.StepSeconds(1.25f);

        FailPopup l_Fail = Get<FailPopup>();
        Assert.Equal("Out of shields!", l_Fail.m_FailLabel.text);
        // The sticker taken is kept; the level is not done.
        LevelData l_Data = CurrentProfile.GetLevelData(0, 1);
        Assert.True(l_Data.m_Star_Sticker && !l_Data.m_Completed);
        Host.StepSeconds(FADE);
        Click(l_Fail, i_Button);
        Assert.Equal(i_Scene, NextScene());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheFriendsGoBackToThePoolWithTheLevelAndStandOnTheLastPlanetAgainOnReload()
    {
        StartLevel();
        EndLevel l_Friends = UnityEngine.Object.FindObjectOfType<EndLevel>();
        Assert.Equal(new Vector3(20.0f, 2.0f, 0.0f), l_Friends.transform.position);

        // A reload reuses the same EndLevel object: it is the only one in the scene and stands at
        // the same position again.
        Singleton<LevelProgression>.Instance.ReloadLevel();
        NextScene();
        Assert.Same(l_Friends, UnityEngine.Object.FindObjectsOfType<EndLevel>().Single());
        Assert.Equal(new Vector3(20.0f, 2.0f, 0.0f), l_Friends.transform.position);
    }

    [Fact]
    public void BadgesUnlockedInPlayShowOneAfterAnotherUntilTheLevelEnds()
    {
        StartLevel();
        BadgeManager l_Badges = Singleton<BadgeManager>.Instance;
        // Three badges unlock at once; their popups queue and show one at a time, in order.
        l_Badges.Notify(BadgeID.ID.Big_Shot, 5.0f);
        l_Badges.Notify(BadgeID.ID.Out_of_Touch, 3.0f);
        l_Badges.Notify(BadgeID.ID.Jetsetter, 5.0f);
        Host.Step();
        BadgeUnlockedPopup l_First = Get<BadgeUnlockedPopup>();
        Assert.Equal("badge_Big_Shot", l_First.m_BadgeIcon.spriteName);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BadgeUnlockedPopup>());

        // A popup stays for m_TimeStay plus a fade in and a fade out; after that, the first is
        // gone and the second shows.
        Host.StepSeconds(l_First.m_TimeStay + 2 * FADE);
        Assert.False(l_First);
        Assert.Equal("badge_Out_of_Touch", Get<BadgeUnlockedPopup>().m_BadgeIcon.spriteName);

        // Ending the level clears the queue: no further popup shows, though all three badges still
        // count as earned.
        LandOnLastPlanet();
        Assert.Null(Get<BadgeUnlockedPopup>());
        Host.StepSeconds(l_First.m_TimeStay + 2 * FADE);
        Assert.Null(Get<BadgeUnlockedPopup>());
        Assert.Equal(3, l_Badges.m_BadgesEarned);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATutorialOpensOncePerTypeAndProfilePausesAndIsSavedAsShown()
    {
        StartLevel();
        TutorialManager l_Tutorials = Singleton<TutorialManager>.Instance;
        // The Health tutorial opens titled "Repair" and pauses the level while it is shown.
        l_Tutorials.OpenPopup(TutorialManager.TutorialType.Health);
        TutorialPopup l_Popup = Get<TutorialPopup>();
        Host.StepSeconds(FADE);
        Assert.Equal("Repair", l_Popup.m_TitleLabel.text);
        Assert.True(LevelManager.Instance.IsPaused);

        Click(l_Popup, "OnClick_Resume");
        Host.StepSeconds(FADE);
        Assert.False(LevelManager.Instance.IsPaused);
        // Opened a second time for the same profile, it does not show.
        l_Tutorials.OpenPopup(TutorialManager.TutorialType.Health);
        Assert.Null(Get<TutorialPopup>());

        // The shown tutorial is saved by its type name; a new guest profile has not seen it, so it
        // opens again.
        Assert.Equal(new[] { "Health" }, SavedProfile().m_TutorialsCompleted);
        Singleton<ProfileManager>.Instance.CreateNewGuestProfile("icoProfile_02", "Brooke");
        Singleton<TutorialManager>.Instance.OpenPopup(TutorialManager.TutorialType.Health);
        Assert.NotNull(Get<TutorialPopup>());
    }

    [Fact]
    public void AGameplayManagerOpensTheHudAsTheSkyFadesOutAndItsOutroFadesBackToTheNextScreen()
    {
        LoadLauncherScene();
        // A bare A_02 holding only a disabled LevelManager and a GameplayManager, so the
        // GameplayManager's own work is seen apart from level setup.
        Host.RegisterScene("A_02", () =>
        {
            // The level's LevelManager, which the HUD's objectives pause.
            new GameObject("LevelManager").AddComponent<LevelManager>().enabled = false;
            new GameObject("GameplayManager").AddComponent<GameplayManager>();
        });
        Application.LoadLevel("A_02");
        // One frame after the load, the HUD is open and the sky is fading out.
        Host.Step();
        Assert.NotNull(Get<HUDWindow>());
        Assert.True(BGSkyWindow.Instance.animation.IsPlaying("BGSkyWindowFadeOut"));

        // OutroScreen fades the sky back in; after one fade, the HUD is closed and the requested
        // window is open.
        Singleton<GameplayManager>.Instance.OutroScreen(WindowID.ID.LevelSelectorWindow);
        Assert.True(BGSkyWindow.Instance.animation.IsPlaying("BGSkyWindowFadeIn"));
        Host.StepSeconds(FADE);
        Assert.Null(Get<HUDWindow>());
        Assert.NotNull(Get<LevelSelectorWindow>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MusicStartsAfterTheLevelStingSlowTimeBendsItAndPauseMufflesIt()
    {
        SlowTime l_Slow = null;
        PickLevel(l => l_Slow = AddPickup<SlowTime>(l, 3.0f));
        Fabric.EventManager l_Audio = Fabric.EventManager.Instance;
        // During the objectives only the level-start sting plays; the music starts within eight
        // seconds of Play.
        Assert.True(l_Audio.IsEventActive("stng_gfk_level_start"));
        Assert.False(l_Audio.IsEventActive("mus_gfk_game"));
        Host.StepSeconds(FADE);
        Click(Get<ObjectivesPopup>(), "OnClick_Play");
        Host.StepSeconds(8.0f);
        Assert.True(l_Audio.IsEventActive("mus_gfk_game"));

        // A 3 s SlowTime halves the music pitch, and 3.1 s later it is back to 1.
        Take(l_Slow);
        Host.Step();
        Assert.Equal(0.5f, l_Audio.GetPitch("mus_gfk_game"));
        Host.StepSeconds(3.1f);
        Assert.Equal(1.0f, l_Audio.GetPitch("mus_gfk_game"));

        Fabric.LowPassFilter l_Filter = UnityEngine.Object.FindObjectOfType<Fabric.LowPassFilter>();
        // Pausing lowers the low-pass cutoff to 360, and resuming raises it to 22000 again.
        Click(Get<HUDWindow>(), "OnClick_Pause");
        Host.StepSeconds(FADE);
        Assert.Equal(360.0f, l_Filter.CutoffFrequency);
        Click(Get<PausePopup>(), "OnClick_Resume");
        Host.StepSeconds(FADE);
        Assert.Equal(22000.0f, l_Filter.CutoffFrequency);
    }
}
