/*
 * Tests the profile manager and the systems it feeds. After LoadLauncherScene, the tests create,
 * switch, rename or reset profiles, then read back ids, names, icons, level records, badges, mute
 * and shown tutorials. One test calls Restart and reloads every profile from storage. FinishLevel
 * ends a level through a LevelManager so the current profile records the run. Singleton managers
 * carry the state between calls, and loading a profile as current swaps the badge values and
 * tutorial panels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfilesTests : StandInTest
{
    static ProfileManager Profiles { get { return Singleton<ProfileManager>.Instance; } }

    /// <summary>
    /// The current profile's Crystal_Clear badge value, which changes when the current profile
    /// changes.
    /// </summary>
    static float CrystalClear { get { return Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Crystal_Clear).m_CurrentValue; } }

    static List<TutorialManager.TutorialType> ShownTutorials()
    {
        // The types of the panels marked shown, in panel order.
        return Singleton<TutorialManager>.Instance.m_Panels.Where(i_Info => i_Info.m_Shown).Select(i_Info => i_Info.m_Type).ToList();
    }

    /// <summary>
    /// The level picker's choice, then the end of the run as the level's LevelManager ends it.
    /// </summary>
    static void FinishLevel(int i_World, int i_Level, float i_Time, int i_Gems, bool i_Sticker)
    {
        // Choosing the level first tells the progression which world and level the LevelManager is
        // completing.
        LevelProgression.Instance.LoadNewLevel(i_World, i_Level);
        GameObject l_Object = new GameObject("LevelManager");
        LevelManager l_Level = l_Object.AddComponent<LevelManager>();
        l_Level.m_Time = i_Time;
        l_Level.m_CurrentStarGems = i_Gems;
        l_Level.m_StickerCollected = i_Sticker;
        // Records the run on the current profile; the object is then deactivated so the manager
        // runs no further frames.
        l_Level.CompleteLevel(true);
        l_Object.SetActive(false);
    }

    [Fact]
    public void FirstRunMakesOneCurrentGuestProfileWithEveryLevel()
    {
        LoadLauncherScene();

        // A fresh start holds only "00": named "Guest 1", with the first icon and an entry for
        // every world and level, and the badges follow it.
        Assert.Equal(new[] { "00" }, Profiles.ListID);
        Profile l_Profile = Profiles.CurrentProfile;
        Assert.Equal("00", l_Profile.m_ProfileID);
        Assert.Equal("Guest 1", l_Profile.m_ProfileName);
        Assert.Equal("icoProfile_01", l_Profile.m_ProfileIcon);
        Assert.Equal(ApplicationLauncherScene.NB_WORLDS * ApplicationLauncherScene.NB_LEVELS_PER_WORLD, l_Profile.m_LevelsData.Count);
        Assert.Equal("00", Singleton<BadgeManager>.Instance.m_CurrentProfile);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ProgressOfEveryProfileSurvivesARestart()
    {
        LoadLauncherScene();
        // The guest gets a tutorial, a Crystal_Clear of 7, and a run of world 1 level 2 in 20 s
        // with 50 gems.
        Profiles.CurrentProfile.TutorialCompleted(TutorialManager.TutorialType.Gears);
        Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Crystal_Clear, 7.0f);
        FinishLevel(1, 2, 20.0f, 50, false);

        // A second profile with the third icon becomes current and gets 3 for the badge, mute on,
        // and a run of world 2 level 4 in 90 s with 10 gems and the sticker.
        Profiles.CreateNewGuestProfile(Profiles.m_Icons[2].m_IconName, "Nemo");
        Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Crystal_Clear, 3.0f);
        Profiles.SoundsMute = true;
        FinishLevel(2, 4, 90.0f, 10, true);

        // After Restart, LoadAllProfiles reads everything back, and the last created profile is
        // current.
        Restart();
        Profiles.LoadAllProfiles();

        Assert.Equal(new[] { "00", "1" }, Profiles.ListID);
        Assert.True(Fabric.EventManager.Instance.IsMuted);
        Profile l_Nemo = Profiles.CurrentProfile;
        Assert.Equal("1", l_Nemo.m_ProfileID);
        Assert.Equal("Nemo", l_Nemo.m_ProfileName);
        Assert.Equal("icoProfile_03", l_Nemo.m_ProfileIcon);
        Assert.Equal(2, l_Nemo.m_LastWorldPlayed);
        Assert.Equal(4, l_Nemo.m_LastLevelPlayed);
        LevelData l_Run = l_Nemo.GetLevelData(2, 4);
        // 90 s and 10 gems earn neither the time nor the gems star; only the sticker counts.
        Assert.True(l_Run.m_Completed && l_Run.m_Star_Sticker);
        Assert.False(l_Run.m_Star_Time || l_Run.m_Star_Gems);
        Assert.Equal(3.0f, CrystalClear);

        Profile l_Guest = Profiles.GetProfile("00");
        Assert.Equal("Guest 1", l_Guest.m_ProfileName);
        Assert.Equal(1, l_Guest.m_LastWorldPlayed);
        LevelData l_GuestRun = l_Guest.GetLevelData(1, 2);
        // 20 s and 50 gems earned both of those stars, with no sticker.
        Assert.True(l_GuestRun.m_Completed && l_GuestRun.m_Star_Time && l_GuestRun.m_Star_Gems);
        Assert.False(l_GuestRun.m_Star_Sticker);
        // Switching back restores the guest's own badge value and tutorials.
        Profiles.LoadCurrentProfile("00");
        Assert.Equal(7.0f, CrystalClear);
        Assert.Equal(new List<TutorialManager.TutorialType> { TutorialManager.TutorialType.Gears }, ShownTutorials());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NewGuestProfilesTakeTheNextIdsUpToTheMaximumAndBecomeCurrent()
    {
        LoadLauncherScene();
        Profiles.CurrentProfile.TutorialCompleted(TutorialManager.TutorialType.Oinker);
        Profiles.LoadCurrentProfile("00");

        // Ids "1" to "4" follow "00", so m_MaxProfile is 5 here. Each new profile becomes current,
        // is named Guest i + 1, takes over the badges, and starts with no tutorials shown.
        for (int i = 1; i < Profiles.m_MaxProfile; i++)
        {
            Assert.True(Profiles.CreateNewGuestProfile(Profiles.m_Icons[i].m_IconName, Profiles.GetNewGuestName()));
            Assert.Equal(i.ToString(), Profiles.CurrentProfile.m_ProfileID);
            Assert.Equal("Guest " + (i + 1), Profiles.CurrentProfile.m_ProfileName);
            Assert.Equal(i.ToString(), Singleton<BadgeManager>.Instance.m_CurrentProfile);
            Assert.Empty(ShownTutorials());
        }
        // At the maximum, CanAddNew is false and creating fails without adding an id.
        Assert.False(Profiles.CanAddNew);
        Assert.False(Profiles.CreateNewGuestProfile(Profiles.m_Icons[0].m_IconName, "Too many"));
        Assert.Equal(new[] { "00", "1", "2", "3", "4" }, Profiles.ListID);

        // Going back to "00" brings back its name, its badges and the Oinker tutorial.
        Profiles.LoadCurrentProfile("00");
        Assert.Equal("Guest 1", Profiles.CurrentProfile.m_ProfileName);
        Assert.Equal("00", Singleton<BadgeManager>.Instance.m_CurrentProfile);
        Assert.Equal(new List<TutorialManager.TutorialType> { TutorialManager.TutorialType.Oinker }, ShownTutorials());

        // A reset save has no profiles, so one may be added.
        Profiles.ResetData();
        Assert.True(Profiles.CanAddNew);
    }

    [Fact]
    public void GuestNameTakesTheLowestFreeNumberAndARenameIsKept()
    {
        LoadLauncherScene();
        // These become "Guest 2" and "Guest 3", with ids "1" and "2".
        Profiles.CreateNewGuestProfile(Profiles.m_Icons[1].m_IconName, Profiles.GetNewGuestName());
        Profiles.CreateNewGuestProfile(Profiles.m_Icons[2].m_IconName, Profiles.GetNewGuestName());
        Profiles.LoadCurrentProfile("1");
        // The rename frees "Guest 2": switching away and back keeps the new name, and
        // GetNewGuestName offers "Guest 2" again while "Guest 3" stays taken.
        Profiles.CurrentProfile.m_ProfileName = "Finn";

        Profiles.LoadCurrentProfile("00");
        Profiles.LoadCurrentProfile("1");

        Assert.Equal("Finn", Profiles.CurrentProfile.m_ProfileName);
        Assert.Equal("Guest 3", Profiles.GetProfile("2").m_ProfileName);
        Assert.Equal("Guest 2", Profiles.GetNewGuestName());
    }

    [Fact]
    public void SoundsMuteMutesAndUnmutesFabric()
    {
        LoadLauncherScene();

        Profiles.SoundsMute = true;
        Assert.True(Fabric.EventManager.Instance.IsMuted);
        Profiles.SoundsMute = false;
        Assert.False(Fabric.EventManager.Instance.IsMuted);
    }

    [Fact]
    public void TutorialsShownAreExactlyThoseTheProfileCompleted()
    {
        LoadLauncherScene();
        Profile l_Guest = Profiles.CurrentProfile;
        l_Guest.TutorialCompleted(TutorialManager.TutorialType.Gears);
        l_Guest.TutorialCompleted(TutorialManager.TutorialType.Teleporter);
        // Completing a tutorial twice records it once; names are kept as strings in completion
        // order.
        l_Guest.TutorialCompleted(TutorialManager.TutorialType.Gears);
        Assert.Equal(new List<string> { "Gears", "Teleporter" }, l_Guest.m_TutorialsCompleted);
        // Every panel is marked shown, so loading the profile must clear all but the completed
        // ones.
        Singleton<TutorialManager>.Instance.m_Panels.ForEach(i_Info => i_Info.m_Shown = true);

        Profiles.LoadCurrentProfile("00");
        Assert.Equal(new List<TutorialManager.TutorialType> { TutorialManager.TutorialType.Gears, TutorialManager.TutorialType.Teleporter }, ShownTutorials());
    }

    [Theory]
    [InlineData("ID_InGame_Title", "World {0} - Level {1}")]
    [InlineData("ID_Not_In_The_Table", "ID_Not_In_The_Table")]
    public void LocalizationGivesTheTextOfAKeyOrTheKeyItself(string i_Key, string i_Text)
    {
        LoadLauncherScene();

        // A key missing from the table comes back unchanged.
        Assert.Equal(i_Text, Singleton<LocalizationManager>.Instance.GetString(i_Key));
    }
}
