/*
 * Exercises BadgeManager, read through its singleton, by feeding it values with Notify and
 * checking the return values, the stored badge values and the recorded ADMSPlugin calls. Each test
 * calls LoadSceneWithUnlockPopup first, so that the launcher scene is loaded and a
 * BadgeUnlockedPopup prefab is registered before any badge can be earned. The profile test also
 * saves with SaveGameManager between profile switches, because reloading a profile reads back what
 * was saved.
 */
using System.Collections.Generic;
using Android;
using UnityEngine;
using Xunit;

public class BadgesTests : StandInTest
{
    static BadgeManager Badges { get { return Singleton<BadgeManager>.Instance; } }

    /// <summary>
    /// The launcher scene with the BadgeUnlockedPopup window prefab an earned badge opens.
    /// </summary>
    static void LoadSceneWithUnlockPopup()
    {
        LoadLauncherScene();
        // The prefab's name is the window ID's string, and the prefab goes into m_WindowPrefabs.
        // Its label and sprite fields are set so that the popup has something to write the badge
        // name and icon into when it opens.
        GameObject l_Prefab = new GameObject(WindowID.ID.BadgeUnlockedPopup.ToString());
        Host.MarkPrefab(l_Prefab);
        BadgeUnlockedPopup l_Popup = l_Prefab.AddComponent<BadgeUnlockedPopup>();
        l_Popup.m_BadgeName = l_Prefab.AddComponent<UILabel>();
        l_Popup.m_BadgeIcon = l_Prefab.AddComponent<UISprite>();
        Singleton<WindowsManager>.Instance.m_WindowPrefabs.Add(l_Prefab);
    }

    static List<string> BadgeEarnedEvents()
    {
        // Keeps only the calls that begin with this event's prefix, in the order they were
        // recorded, so a test can check both the count and the world|level payload.
        return ADMSPlugin.Calls.FindAll(i_Call => i_Call.StartsWith("TrackEvent(" + ADMSManager.GameEvent.GE18_BADGE_EARNED + ","));
    }

    [Fact]
    public void IncrementalBadgeAddsUpToItsTargetThenStaysEarnedAndIsTrackedOnce()
    {
        LoadSceneWithUnlockPopup();

        // Target 100: the 60 counts, but none of the three bool-valued Notify calls add to it. The
        // final value of exactly 100 after 60 + 40 + 40 shows that the bool calls added nothing
        // and that the third call, made once the badge is complete, left the value at 100.
        Assert.False(Badges.Notify(BadgeID.ID.Crystal_Clear, 60.0f));
        Assert.False(Badges.Notify(BadgeID.ID.Crystal_Clear, true));
        Assert.False(Badges.Notify(BadgeID.ID.Crystal_Clear, true, 0, 0));
        Assert.Null(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgeUnlockedPopup));
        Assert.True(Badges.Notify(BadgeID.ID.Crystal_Clear, 40.0f));
        Assert.False(Badges.Notify(BadgeID.ID.Crystal_Clear, 40.0f));

        Assert.Equal(100.0f, Badges.GetBadge(BadgeID.ID.Crystal_Clear).m_CurrentValue);
        // A single tracked event despite the extra 40. When the call passes no world or level, the
        // payload is 0|0.
        Assert.Equal(new List<string> { "TrackEvent(18, v60=0|0)" }, BadgeEarnedEvents());
        BadgeUnlockedPopup l_Popup = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgeUnlockedPopup) as BadgeUnlockedPopup;
        Assert.Equal("badge_Crystal_Clear", l_Popup.m_BadgeIcon.spriteName);
    }

    [Theory]
    [InlineData(BadgeManager.Comparison.EQUAL, 4.0f, 5.0f)]
    [InlineData(BadgeManager.Comparison.GREATER_THAN, 5.0f, 6.0f)]
    [InlineData(BadgeManager.Comparison.GREATER_EQUAL, 4.0f, 5.0f)]
    [InlineData(BadgeManager.Comparison.SMALLER_THAN, 5.0f, 4.0f)]
    [InlineData(BadgeManager.Comparison.SMALLER_EQUAL, 6.0f, 5.0f)]
    public void EachComparisonEarnsTheBadgeOnlyPastItsTarget(BadgeManager.Comparison i_Comparison, float i_Short, float i_Reaching)
    {
        LoadSceneWithUnlockPopup();
        // Jetsetter: a plain badge of target 5; a new profile starts its values from the comparison.
        Badges.GetBadge(BadgeID.ID.Jetsetter).m_Comparison = i_Comparison;
        Singleton<ProfileManager>.Instance.CreateNewGuestProfile("icoProfile_02", "Brooke");

        // With target 5, each row gives one value that misses and one that reaches. For example,
        // with SMALLER_THAN, 5 is not below 5 but 4 is; with GREATER_EQUAL, 4 misses and 5
        // reaches.
        Assert.False(Badges.Notify(BadgeID.ID.Jetsetter, i_Short));
        Assert.True(Badges.Notify(BadgeID.ID.Jetsetter, i_Reaching));
    }

    [Fact]
    public void ABadgeCountsOnlyInItsOwnWorldAndLevel()
    {
        LoadSceneWithUnlockPopup();

        // Hyperspeed: world 1, level 1, 30 seconds or less.
        Assert.False(Badges.Notify(BadgeID.ID.Hyperspeed, 20.0f, 1, 2));
        // The wrong level and then the wrong world are both ignored. The value stays at
        // int.MaxValue, the start of a badge that must go below its target.
        Assert.False(Badges.Notify(BadgeID.ID.Hyperspeed, 20.0f, 2, 1));
        Assert.Equal((float)int.MaxValue, Badges.GetBadge(BadgeID.ID.Hyperspeed).m_CurrentValue);
        Assert.True(Badges.Notify(BadgeID.ID.Hyperspeed, 20.0f, 1, 1));
        // The earned event carries the world and level it was earned in.
        Assert.Equal(new List<string> { "TrackEvent(18, v60=1|1)" }, BadgeEarnedEvents());
    }

    [Fact]
    public void BadgeValuesAreKeptPerProfileAndStartAfreshForANewOne()
    {
        LoadSceneWithUnlockPopup();
        ProfileManager l_Profiles = Singleton<ProfileManager>.Instance;
        Badges.Notify(BadgeID.ID.Crystal_Clear, 30.0f);
        Badges.Notify(BadgeID.ID.Jetsetter, true);
        // Saving here keeps the first profile's values, which are read back after the switch
        // below.
        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();

        l_Profiles.CreateNewGuestProfile("icoProfile_02", "Brooke");
        Assert.Equal(0.0f, Badges.GetBadge(BadgeID.ID.Crystal_Clear).m_CurrentValue);
        Assert.Equal(0.0f, Badges.GetBadge(BadgeID.ID.Jetsetter).m_CurrentValue);
        Badges.Notify(BadgeID.ID.Crystal_Clear, 5.0f);
        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();

        // Profiles are loaded by the ids "00" and "1" exactly as the manager uses them; each one
        // gets back only its own saved values.
        l_Profiles.LoadCurrentProfile("00");
        Assert.Equal(30.0f, Badges.GetBadge(BadgeID.ID.Crystal_Clear).m_CurrentValue);
        Assert.True(Badges.GetBadge(BadgeID.ID.Jetsetter).Completed());
        l_Profiles.LoadCurrentProfile("1");
        Assert.Equal(5.0f, Badges.GetBadge(BadgeID.ID.Crystal_Clear).m_CurrentValue);
    }
}
