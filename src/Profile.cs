/*
 * Holds one player profile's progress: name, icon, data for every level, discovered planets,
 * finished tutorials and the last world and level played. Setup registers load, save and reset
 * callbacks with the save manager under the profile ID. LoadGame and SaveGame must handle the
 * fields in the same order. Level data is one flat list indexed by world times levels-per-world
 * plus level, which GetLevelData, CurrentLevelData and AllStickersUnlocked all use. ResetData
 * fills the list from LevelProgression's level definitions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Profile : ScriptableObject
{
    public string m_ProfileID;
    public string m_ProfileName;
    public string m_ProfileIcon;
    public int m_LastLevelPlayed;
    public int m_LastWorldPlayed;

    public List<LevelData> m_LevelsData;

    public List<string> m_TutorialsCompleted = new List<string>();

    [HideInInspector]
    public LevelData m_PrevLevelData = null;

    [HideInInspector]
    public LevelData m_TempLevelData = null;

    /// <summary>
    /// Indexed by the planet enum values. These arrays exist only after ResetData sizes them to
    /// COUNT, or after LoadGame reads them.
    /// </summary>
    private bool[] m_HollowPlanets;
    private bool[] m_ExternalPlanets;

    public void Setup(string _id)
    {
        m_ProfileID = _id;
        Singleton<SaveGameManager>.Instance.Register(m_ProfileID, new RegisteredGameData.Load(LoadGame), new RegisteredGameData.Save(SaveGame), new RegisteredGameData.Reset(ResetData));
    }

    #region SaveGame
    public void LoadGame(System.IO.BinaryReader ao_InputStream)
    {
        // The read order here must mirror SaveGame field for field.
        DravatroSerialization.DravatroSerializer<string>.Read(ao_InputStream, ref m_ProfileName);
        DravatroSerialization.DravatroSerializer<string>.Read(ao_InputStream, ref m_ProfileIcon);

        DravatroSerialization.DravatroSerializerClass<List<LevelData>, LevelData>.Read(ao_InputStream, out m_LevelsData);

        DravatroSerialization.DravatroSerializer<bool[]>.Read(ao_InputStream, ref m_HollowPlanets);
        DravatroSerialization.DravatroSerializer<bool[]>.Read(ao_InputStream, ref m_ExternalPlanets);
        DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_LastWorldPlayed);
        DravatroSerialization.DravatroSerializer<List<string>, string>.Read(ao_InputStream, ref m_TutorialsCompleted);
        // Saves made before the last level was kept end here.
        if (ao_InputStream.BaseStream.Position < ao_InputStream.BaseStream.Length)
            DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref m_LastLevelPlayed);

        // Empty values fall back to the guest name and to the first icon in ProfileManager's list,
        // the same defaults ResetData uses.
        if (m_ProfileName == string.Empty)
        {
            m_ProfileName = "Guest 1";
        }

        if (m_ProfileIcon == string.Empty)
        {
            m_ProfileIcon = Singleton<ProfileManager>.Instance.m_Icons[0].m_IconName;
        }
    }

    public void SaveGame(System.IO.BinaryWriter ao_OutputStream)
    {
        DravatroSerialization.DravatroSerializer<string>.Write(ao_OutputStream, m_ProfileName);
        DravatroSerialization.DravatroSerializer<string>.Write(ao_OutputStream, m_ProfileIcon);

        DravatroSerialization.DravatroSerializerClass<List<LevelData>, LevelData>.Write(ao_OutputStream, m_LevelsData);

        DravatroSerialization.DravatroSerializer<bool[]>.Write(ao_OutputStream, m_HollowPlanets);
        DravatroSerialization.DravatroSerializer<bool[]>.Write(ao_OutputStream, m_ExternalPlanets);
        DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_LastWorldPlayed);
        DravatroSerialization.DravatroSerializer<List<string>, string>.Write(ao_OutputStream, m_TutorialsCompleted);
        // Written last so that it lines up with the optional read at the end of LoadGame.
        DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_LastLevelPlayed);
    }

    public void ResetData()
    {
        m_ProfileName = "Guest 1";
        m_ProfileIcon = Singleton<ProfileManager>.Instance.m_Icons[0].m_IconName;

        m_LevelsData = new List<LevelData>();

        // Adds levels world by world, matching the index formula of GetLevelData. With 10 levels
        // per world, world 1 level 2 lands at index 12.
        for (int i = 0; i < Singleton<LevelProgression>.Instance.NbWorlds; i++)
        {
            for (int j = 0; j < Singleton<LevelProgression>.Instance.NbLevelsPerWorld; j++)
            {
                LevelData _level = Singleton<LevelProgression>.Instance.GetLevel(i, j);
                m_LevelsData.Add(_level.Clone());
            }
        }

        // New bool arrays start all false, so every planet begins undiscovered.
        m_HollowPlanets = new bool[(int)HollowPlanet.AllHollowPlanets.COUNT];
        m_ExternalPlanets = new bool[(int)ExternalPlanet.AllExternalPlanets.COUNT];
    }
    #endregion

    #region Other

    public LevelData GetLevelData(int _world, int _level) // get the right data from the profile 
    {
        // With 8 levels per world, world 2 level 3 maps to index 19. An index past the list's end
        // throws.
        int indexlevel = ( (_world * Singleton<LevelProgression>.Instance.NbLevelsPerWorld) + _level);
        return m_LevelsData[indexlevel];
    }

    /// <summary>
    /// True when every level has its sticker star. The level at the given world and level counts as
    /// done whether or not its flag is set.
    /// </summary>
    public bool AllStickersUnlocked(int _IncludeWorld, int _IncludeLevel) // IncludeWorld and IncludeLevel are the world and level we're on but we are currently falling
    {
        bool b = true;
        for (int k = 0; k < m_LevelsData.Count; k++)
        {
            b &= m_LevelsData[k].m_Star_Sticker || ( k == (_IncludeWorld * Singleton<LevelProgression>.Instance.NbLevelsPerWorld + _IncludeLevel));
        }
        return b;
    }

    /// <summary>
    /// Return true if player 3 stars all level (use for completionnists achievements)
    /// </summary>
    public bool AllLevels3Stars()
    {

        bool b = true;
        for (int k = 0; k < m_LevelsData.Count; k++)
        {
            b &= m_LevelsData[k].m_Star_Sticker && m_LevelsData[k].m_Star_Gems && m_LevelsData[k].m_Star_Time;
        }
        return b;
    }

    /// <summary>
    /// Marks the planet, then returns true only if every hollow planet is now discovered. NONE and
    /// COUNT change nothing and return false.
    /// </summary>
    public bool HollowPlanetDiscovered(HollowPlanet.AllHollowPlanets i_HollowID)
    {
        if (i_HollowID != HollowPlanet.AllHollowPlanets.NONE &&
            i_HollowID != HollowPlanet.AllHollowPlanets.COUNT)
        {
            m_HollowPlanets[(int)i_HollowID] = true;
            bool b_All = true;
            foreach (bool b in m_HollowPlanets)
            {
                b_All &= b;
            }
            return b_All;
        }
        return false;
    }

    /// <summary>
    /// Same rule as HollowPlanetDiscovered, applied to the external planets array.
    /// </summary>
    public bool ExternalPlanetDiscovered(ExternalPlanet.AllExternalPlanets i_ExternalID)
    {
        if (i_ExternalID != ExternalPlanet.AllExternalPlanets.NONE &&
            i_ExternalID != ExternalPlanet.AllExternalPlanets.COUNT)
        {
            m_ExternalPlanets[(int)i_ExternalID] = true;
            bool b_All = true;

            foreach (bool b in m_ExternalPlanets)
            {
                b_All &= b;
            }
            return b_All;
        }
        return false;
    }

    /// <summary>
    /// Stores the enum's name as a string and skips names already in the list.
    /// </summary>
    public void TutorialCompleted(TutorialManager.TutorialType i_Tutorial)
    {
        if (!m_TutorialsCompleted.Contains(i_Tutorial.ToString()))
            m_TutorialsCompleted.Add(i_Tutorial.ToString());
    }

    /// <summary>
    /// True once world 0 level 0 is completed.
    /// </summary>
    public bool FinnDreamUnlock()
    {
        if (this.GetLevelData(0, 0) != null && this.GetLevelData(0, 0).m_Completed)
            return true;

        return false;
    }

    /// <summary>
    /// When the last level played was the final level of its world and a later world exists,
    /// returns the next world. With 10 levels and 3 worlds, world 0 level 9 gives 1, but world 2
    /// level 9 gives 2.
    /// </summary>
    public int LastWorldPlayed()
    {
        if (m_LastLevelPlayed >= Singleton<LevelProgression>.Instance.NbLevelsPerWorld - 1 && 
                    m_LastWorldPlayed < Singleton<LevelProgression>.Instance.NbWorlds - 1)
        {
            return m_LastWorldPlayed + 1;
        }
        return m_LastWorldPlayed;
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool BrookeIntroUnlock()
    {
        return false;
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool BrookeDreamUnlock()
    {
        return false;
    }

    //get datalevel of the current world and level
    public LevelData CurrentLevelData
    {
        get
        {
            // Same index formula as GetLevelData, using LevelProgression's current world and
            // level.
            int indexlevel = (Singleton<LevelProgression>.Instance.CurrentWorld * Singleton<LevelProgression>.Instance.NbLevelsPerWorld) + Singleton<LevelProgression>.Instance.CurrentLevelInWorld;
            return m_LevelsData[indexlevel];
        }
    }

    #endregion
}
