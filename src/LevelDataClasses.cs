/*
 * Defines the serializable data for worlds and levels: a world holds an ordered list of levels
 * plus editor flags, and each level holds its name, scene path, sticker sprite and four progress
 * flags. Only those four flags go through the binary read and write, in one fixed order. The
 * merge, reset, flag-copy and clone helpers also touch only the flags (clone also keeps the name),
 * so IDs, paths and sprites stay as configured.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using SbkSerialization;

[System.Serializable]
public class WorldData
{
	public List<LevelData> m_Levels = new List<LevelData>();
	public bool		m_Activated	= false;
	public bool		m_Selected	= false;

	public string 	m_WorldName	= string.Empty;
	public bool 	m_FoldoutOpen = true;

	public WorldData()
	{

	}
}

[System.Serializable]
public class LevelData : ISbkSerializable
{
	public int	  m_LevelID = 0;

    public bool   m_Star_Sticker = false;
    public bool   m_Star_Time    = false;
    public bool   m_Star_Gems    = false;
    public bool   m_Completed    = false;

    public Sprite m_StickerSprite = null;

    public bool   m_Selected    = false;

    public string m_LevelName    = string.Empty;
    public string m_StickerName  = string.Empty;
    public string m_LevelPath   = string.Empty;

	public LevelData()
	{
		m_LevelName = string.Empty;
		m_LevelPath = string.Empty;
	}
	public LevelData(string i_LevelName, string i_LevelPath= "")
	{
		m_LevelName = i_LevelName;
		m_LevelPath = i_LevelPath;
	}

	public LevelData(LevelData i_Data)
	{
		m_LevelName		= i_Data.m_LevelName;
		m_LevelPath		= i_Data.m_LevelPath;

		m_Star_Sticker	= i_Data.m_Star_Sticker;
		m_Star_Time		= i_Data.m_Star_Time;
		m_Star_Gems		= i_Data.m_Star_Gems;
		m_Completed		= i_Data.m_Completed;
	}

	/// <summary>
	/// Reads the flags in exactly the order WriteBinary writes them; changing the order or count on
	/// one side misreads saves written by the other. It returns this so callers can chain.
	/// </summary>
	public ISbkSerializable ReadBinary(BinaryReader aInput)
	{
		SbkSerializer<bool>.Read (aInput, ref m_Star_Sticker);
		SbkSerializer<bool>.Read (aInput, ref m_Star_Time);
		SbkSerializer<bool>.Read (aInput, ref m_Star_Gems);
		SbkSerializer<bool>.Read (aInput, ref m_Completed);
		return this;
	}
	
	public void WriteBinary(BinaryWriter aOutput)
	{
		SbkSerializer<bool>.Write (aOutput, m_Star_Sticker);
		SbkSerializer<bool>.Write (aOutput, m_Star_Time);
		SbkSerializer<bool>.Write (aOutput, m_Star_Gems);
		SbkSerializer<bool>.Write (aOutput, m_Completed);
	}

	public void ResetData()
	{
		m_Star_Sticker	= false;
		m_Star_Time		= false;
		m_Star_Gems		= false;
		m_Completed		= false;
	}

	/// <summary>
	/// Merges by OR, so a flag once earned stays set and a weaker run never clears progress; e.g.
	/// stored Time true merged with a new Time false stays true.
	/// </summary>
	public void AddData(LevelData i_LevelData)
	{
		m_Star_Sticker	|= i_LevelData.m_Star_Sticker;
		m_Star_Time		|= i_LevelData.m_Star_Time;
		m_Star_Gems		|= i_LevelData.m_Star_Gems;
		m_Completed		|= i_LevelData.m_Completed;
	}

	public LevelData Clone()
	{
		// The copy gets an empty path and a default ID, selection and sprite; only the name and
		// the four flags carry over.
		return new LevelData(m_LevelName, string.Empty)
		{
			m_Star_Sticker = m_Star_Sticker,
			m_Star_Time = m_Star_Time,
			m_Star_Gems = m_Star_Gems,
			m_Completed = m_Completed
		};
	}

	public void CopyData(LevelData i_LevelData)
	{
		m_Star_Sticker	= i_LevelData.m_Star_Sticker;
		m_Star_Time		= i_LevelData.m_Star_Time;
		m_Star_Gems		= i_LevelData.m_Star_Gems;
		m_Completed		= i_LevelData.m_Completed;
	}
}
