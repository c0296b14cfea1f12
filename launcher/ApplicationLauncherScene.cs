// The host's part for the first scene, ApplicationLauncher: what the Unity scene would hold, built as
// Unity would load it (every object first, with its inspector data, then Awake on all of them).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the ApplicationLauncher scene's managers in code and registers that builder under NAME.
/// Build creates one inactive GameObject per manager and fills each component's data while it is
/// still inactive: window prefabs, worlds and levels, badges, tutorials and profile icons. It then
/// parents them all under one root and activates them in creation order. Opening the first windows
/// is the last step, after every manager is active. WindowPrefabs also reads NB_WORLDS and
/// NB_LEVELS_PER_WORLD to size its sky, dot and level-button children.
/// </summary>
public static class ApplicationLauncherScene
{
    public const string NAME = "ApplicationLauncher";
    public const int NB_WORLDS = 3;
    public const int NB_LEVELS_PER_WORLD = 15;

    /// <summary>
    /// One letter per world, indexed by world number; it needs at least NB_WORLDS entries or
    /// SetupLevels goes out of range.
    /// </summary>
    static readonly string[] WORLD_LETTERS = { "A", "B", "C" };

    public static void Register()
    {
        // Pairs NAME with Build; Program calls this before it loads the scene by that name.
        Host.RegisterScene(NAME, Build);
    }

    public static void Build()
    {
        List<GameObject> l_Objects = new List<GameObject>();

        AddManager<ADMSManager>(l_Objects);
        AddManager<PhysicsManager>(l_Objects);
        AddManager<TimerDelegate>(l_Objects);
        AddManager<QualityManager>(l_Objects);
        AddManager<SaveGameManager>(l_Objects);
        AddManager<LocalizationManager>(l_Objects);
        AddManager<ServerRequestManager>(l_Objects);
        AddManager<MovieManager>(l_Objects);
        AddManager<CommonInput>(l_Objects);
        AddManager<PoolManager>(l_Objects);
        // WindowPrefabs fills the manager's prefab list while the manager is still inactive,
        // before its Awake.
        WindowPrefabs.Build(AddManager<WindowsManager>(l_Objects));

        FabricManager l_Fabric = AddManager<FabricManager>(l_Objects);
        // The low-pass filter sits under the audio manager; AnimWindow.LoadLevelSelector finds it
        // with FindObjectOfType to reset its cutoff.
        GameObject l_LowPass = new GameObject("MusicLowPass");
        l_LowPass.transform.parent = l_Fabric.transform;
        l_LowPass.AddComponent<Fabric.LowPassFilter>();

        SetupLevels(AddManager<LevelProgression>(l_Objects));
        SetupBadges(AddManager<BadgeManager>(l_Objects));
        SetupTutorials(AddManager<TutorialManager>(l_Objects));
        SetupProfileIcons(AddManager<ProfileManager>(l_Objects));

        // The managers share one root, which the persistent ones keep across scene loads.
        GameObject l_Root = new GameObject("Managers");
        foreach (GameObject l_Object in l_Objects)
        {
            l_Object.transform.parent = l_Root.transform;
            // Activating a never-active object runs Awake on its components, so the managers wake
            // in list order, from ADMSManager to ProfileManager, with all their data already set.
            l_Object.SetActive(true);
        }

        // Runs after the loop so that every manager is active before the first windows are pushed.
        WindowPrefabs.OpenFirstScreen();
    }

    /// <summary>
    /// The object is deactivated before the component is added, so Awake waits until Build
    /// activates it; the component is returned so its fields can be filled first.
    /// </summary>
    static T AddManager<T>(List<GameObject> i_Objects) where T : Component
    {
        GameObject l_Object = new GameObject(typeof(T).Name);
        l_Object.SetActive(false);
        i_Objects.Add(l_Object);
        return l_Object.AddComponent<T>();
    }

    static void SetupLevels(LevelProgression i_Progression)
    {
        // 45 levels in all: 3 worlds of 15, with world names counting from 1, so index 0 is "World
        // 1".
        for (int l_World = 0; l_World < NB_WORLDS; l_World++)
        {
            WorldData l_WorldData = new WorldData();
            l_WorldData.m_WorldName = "World " + (l_World + 1);
            l_WorldData.m_Activated = true;
            for (int l_Level = 0; l_Level < NB_LEVELS_PER_WORLD; l_Level++)
            {
                // Scene names are the SceneID names: A_01 to A_15, B_01 to B_15, C_01 to C_15.
                string l_SceneName = string.Format("{0}_{1:00}", WORLD_LETTERS[l_World], l_Level + 1);
                // Example: world index 1 and level index 6 give "B_07", asset path "Levels/B_07"
                // and sticker "sticker_B_07".
                LevelData l_LevelData = new LevelData(l_SceneName, "Levels/" + l_SceneName);
                // The ID is the number of the SceneID.ID member with the same name; Enum.Parse
                // throws ArgumentException if no such member exists.
                l_LevelData.m_LevelID = (int)Enum.Parse(typeof(SceneID.ID), l_SceneName);
                l_LevelData.m_StickerName = "sticker_" + l_SceneName;
                l_WorldData.m_Levels.Add(l_LevelData);
            }
            i_Progression.m_WorldList.Add(l_WorldData);
        }
    }

    static void SetupBadges(BadgeManager i_Badges)
    {
        // Arguments after the description are the incremental flag, value to reach, world, level
        // and comparison; Hyperspeed, for one, pairs 30 with SMALLER_EQUAL and world and level 1,
        // where most others pass GREATER_EQUAL.
        AddBadge(i_Badges, BadgeID.ID.Crystal_Clear, "Crystal Clear", "Collect {V} star gems.", true, 100, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Hyperspeed, "Hyperspeed", "Finish level {L} of world {W} in {V} seconds or less.", false, 30, 1, 1, BadgeManager.Comparison.SMALLER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Hog_Wild, "Hog Wild", "Smash {V} obstacles with the Oinker.", true, 10, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Off_the_Map, "Off the Map", "Discover every far planet.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Space_Scout, "Space Scout", "Explore the whole galaxy.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Nick_of_Time, "Nick of Time", "Escape a nova planet just before it bursts.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Sticker_Spotter, "Sticker Spotter", "Find every sticker of a world.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Ultimate_All_Star, "Ultimate All Star", "Earn every star of every level.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Mr_Fix_It, "Mr. Fix It", "Repair your shield {V} times.", true, 10, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Goo_Getter, "Goo Getter", "Destroy {V} goo cannons.", true, 5, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.All_Star, "All Star", "Earn the three stars of a level.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Without_a_Scratch, "Without a Scratch", "Finish level {L} of world {W} without damage.", false, 1, 1, 5, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Jetsetter, "Jetsetter", "Fly with the jetpack for {V} seconds.", false, 5, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.No_Pig_Deal, "No Pig Deal", "Finish level {L} of world {W} without the Oinker.", false, 1, 2, 1, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Robo_Smasher, "Robo Smasher", "Lead a robot into a wall or a star.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Out_of_Touch, "Out of Touch", "Stay in the air for {V} seconds.", false, 3, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Big_Shot, "Big Shot", "Collect {V} star gems in one jump.", false, 5, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.InnerSpace, "Inner Space", "Discover every hollow planet.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Field_Frenzy, "Field Frenzy", "Use four tractor fields in a row.", false, 1, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
        AddBadge(i_Badges, BadgeID.ID.Telerific, "Telerific", "Teleport {V} times in one ride.", false, 10, 0, 0, BadgeManager.Comparison.GREATER_EQUAL);
    }

    static void AddBadge(BadgeManager i_Badges, BadgeID.ID i_ID, string i_Name, string i_Description, bool i_Incremental, float i_ValueToReach, int i_World, int i_Level, BadgeManager.Comparison i_Comparison)
    {
        BadgeManager.BadgeInfo l_Badge = new BadgeManager.BadgeInfo();
        l_Badge.m_ID = i_ID;
        l_Badge.m_Name = i_Name;
        l_Badge.m_Description = i_Description;
        l_Badge.m_Incremental = i_Incremental;
        l_Badge.m_ValueToReach = i_ValueToReach;
        l_Badge.m_World = i_World;
        l_Badge.m_Level = i_Level;
        l_Badge.m_Comparison = i_Comparison;
        // The icon name is "badge_" plus the enum member's name, e.g. "badge_Crystal_Clear".
        l_Badge.m_IconName = "badge_" + i_ID;
        i_Badges.m_Badges.Add(l_Badge);
    }

    static void SetupTutorials(TutorialManager i_Tutorials)
    {
        // Covers each value from JumpControls up to but excluding COUNT, stepping by one, so the
        // values in between must be consecutive.
        for (TutorialManager.TutorialType l_Type = TutorialManager.TutorialType.JumpControls; l_Type < TutorialManager.TutorialType.COUNT; l_Type++)
        {
            TutorialManager.TutorialInfo l_Info = new TutorialManager.TutorialInfo();
            l_Info.m_Type = l_Type;
            // Title and message are keys built from the member name, e.g.
            // "ID_Tutorial_JumpControls_Title"; the icon is "icoTutorial_JumpControls".
            l_Info.m_Title = "ID_Tutorial_" + l_Type + "_Title";
            l_Info.m_Message = "ID_Tutorial_" + l_Type + "_Message";
            l_Info.m_Icon = "icoTutorial_" + l_Type;
            i_Tutorials.m_Panels.Add(l_Info);
        }
    }

    static void SetupProfileIcons(ProfileManager i_Profiles)
    {
        // Six icons numbered from 1 with two digits, "icoProfile_01" to "icoProfile_06", with
        // matching "btnProfile_" buttons; AddProfileWindow makes one selectable display per entry.
        for (int l_Icon = 1; l_Icon <= 6; l_Icon++)
        {
            ProfileManager.IconInfo l_Info = new ProfileManager.IconInfo();
            l_Info.m_IconName = string.Format("icoProfile_{0:00}", l_Icon);
            l_Info.m_IconName_Button = string.Format("btnProfile_{0:00}", l_Icon);
            i_Profiles.m_Icons.Add(l_Info);
        }
    }
}
