/*
 * Holds the configured worlds and their levels and tracks the current one by world and level
 * index, both -1 until known. Awake, and the getters while both are still -1, find the position by
 * matching the loaded scene name against level names. Loading a level sets the indices and the
 * profile's last-played position, then hands the scene name to the loading window and fades the
 * sky in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelProgression : Singleton<LevelProgression>
{
	public UIAtlas	m_StickerAtlas;
	public List<WorldData> m_WorldList = new List<WorldData>();
	int m_CurrentWorld = -1;
	int m_CurrentLevelInWorld = -1;

	public override void Awake()
	{
		base.Awake();

		FindLevelFromLoadedScene();
	}

	// Current Data
	public int CurrentWorld
	{
		get 
		{
			// A lookup runs only while both are -1; if the scene matches no level they stay -1 and
			// each call searches again.
			if(m_CurrentWorld == -1 && m_CurrentLevelInWorld == -1)
				FindLevelFromLoadedScene();

			return m_CurrentWorld;		       
		}
	}
	public int CurrentLevelInWorld
	{
		get 
		{			
			if(m_CurrentWorld == -1 && m_CurrentLevelInWorld == -1)
				FindLevelFromLoadedScene();
			
			
			return m_CurrentLevelInWorld;
		}
	}
	public LevelData CurrentLevelData
	{
		get 
		{			
			if(m_CurrentWorld == -1 && m_CurrentLevelInWorld == -1)
				FindLevelFromLoadedScene();
			
			
			// Needs the scene to match a level; with the indices still -1 the list access throws.
			return m_WorldList[m_CurrentWorld].m_Levels[m_CurrentLevelInWorld];
		}
	}
	// Get Info
	public int NbWorlds
	{
		get { return m_WorldList.Count; }
	}
	public int NbLevelsPerWorld
	{
		// Uses the first world's count for every world, so worlds are expected to hold equal
		// numbers of levels.
		get { return m_WorldList[0].m_Levels.Count; }
	}
	public LevelData GetLevel(int i_World, int i_Level)
	{
		return m_WorldList[i_World].m_Levels[i_Level];
	}

	// Is That the Last level of the Game?
	public bool IsLastLevel()
	{
		// True only on the final level of the final world.
		return m_CurrentLevelInWorld +1 >= m_WorldList[m_CurrentWorld].m_Levels.Count &&
			   m_CurrentWorld +1 >= m_WorldList.Count;
	}

	// Loading Level
	public void LoadNewLevel(int i_World, int i_Level)
	{
		// Indices past the end of the lists leave the current level unchanged and load nothing.
		if(i_World < m_WorldList.Count &&
		   i_Level < m_WorldList[i_World].m_Levels.Count)
		{
			m_CurrentWorld = i_World;
			m_CurrentLevelInWorld = i_Level;

			LoadLevel(m_CurrentWorld, m_CurrentLevelInWorld);
		}
	}

	public bool LoadNextLevel()
	{
		int nextLevel  = m_CurrentLevelInWorld + 1;
		int nextWorld = m_CurrentWorld;
		// Past the last level of a world this moves to level 0 of the next, e.g. with 10 levels
		// per world, world 0 level 9 becomes world 1 level 0.
		if(nextLevel >= NbLevelsPerWorld && nextWorld < (NbWorlds -1))
		{
			nextLevel = 0;
			nextWorld++;
		}
		// Moving into another world goes ahead only if the profile already has that level
		// completed; otherwise nothing loads and false is returned.
		if(nextWorld != m_CurrentWorld && !ProfileManager.Instance.CurrentProfile.GetLevelData(nextWorld, nextLevel).m_Completed)
		{
			return false;
		}
		else
		{
			m_CurrentLevelInWorld = nextLevel;
			m_CurrentWorld = nextWorld;
			
			LoadLevel(m_CurrentWorld, m_CurrentLevelInWorld);
			return true;
		}
	}

	public void ReloadLevel()
	{
		LoadLevel(m_CurrentWorld, m_CurrentLevelInWorld);
	}

	void LoadLevel(int i_World, int i_Level)
	{
		// Each chained assignment updates both the tracked index and the profile's last-played
		// position.
		ProfileManager.Instance.CurrentProfile.m_LastLevelPlayed = m_CurrentLevelInWorld = i_Level;
		ProfileManager.Instance.CurrentProfile.m_LastWorldPlayed = m_CurrentWorld = i_World;
		
		LoadingWindow.m_NextScreen = WindowID.ID.None;
		// The loading window gets the level name as the scene to load, so level names must equal
		// scene names, as FindLevelFromLoadedScene also relies on.
		LoadingWindow.m_SceneToLoad = m_WorldList[i_World].m_Levels[i_Level].m_LevelName;

		HUDWindow HUD = WindowsManager.Instance.GetWindow( WindowID.ID.HUDWindow ) as HUDWindow;
		if( HUD )
			HUD.CloseWindow();
		
		if(BGSkyWindow.Instance)
		{
			BGSkyWindow.Instance.ActivateSky(i_World);
			BGSkyWindow.Instance.FadeIn(WindowID.ID.LoadingWindow);
		}
	}

	void FindLevelFromLoadedScene()
	{
		string sceneToFind = Application.loadedLevelName;

		// The first match in world then level order wins; with no match the indices keep their
		// values.
		for(int world = 0; world < m_WorldList.Count; world++)
		{
			for(int level = 0; level < m_WorldList[world].m_Levels.Count; level++)
			{
				if(m_WorldList[world].m_Levels[level].m_LevelName == sceneToFind)
				{
					m_CurrentWorld = world;
					m_CurrentLevelInWorld = level;
					return;
				}
			}
		}
	}
}
