using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps each registered entry in its own binary file, "<id>.sav" in
/// Application.persistentDataPath.
/// </summary>
public class SaveGameManager : Singleton<SaveGameManager>
{
    private Dictionary<string, RegisteredGameData> m_Entries = new Dictionary<string, RegisteredGameData>();

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    /// <summary>
    /// Registering an id again replaces its entry. The entry is read at once.
    /// </summary>
    public void Register(string i_ID, RegisteredGameData.Load i_Load, RegisteredGameData.Save i_Save, RegisteredGameData.Reset i_Reset)
    {
        RegisteredGameData l_Entry = new RegisteredGameData();
        l_Entry.m_Load = i_Load;
        l_Entry.m_Save = i_Save;
        l_Entry.m_Reset = i_Reset;
        m_Entries[i_ID] = l_Entry;

        ReadSaveGame(i_ID);
    }

    public void Unregister(string i_ID)
    {
        m_Entries.Remove(i_ID);
    }

    /// <summary>
    /// Loads the entry from its file, or resets it when there is no file or the file cannot be
    /// read to the end.
    /// </summary>
    public void ReadSaveGame(string i_ID)
    {
        RegisteredGameData l_Entry;
        if (!m_Entries.TryGetValue(i_ID, out l_Entry))
            return;

        string l_Path = GetPath(i_ID);
        if (File.Exists(l_Path))
        {
            try
            {
                using (BinaryReader l_Reader = new BinaryReader(File.OpenRead(l_Path)))
                {
                    l_Entry.m_Load(l_Reader);
                }
                return;
            }
            catch (IOException l_Exception)
            {
                Debug.Log("SaveGameManager: cannot read " + l_Path + ": " + l_Exception.Message);
            }
        }

        if (l_Entry.m_Reset != null)
        {
            l_Entry.m_Reset();
        }
    }

    public void SaveAllSaveGame()
    {
        Directory.CreateDirectory(Application.persistentDataPath);

        // A copy, so a Save callback that registers or unregisters does not break the loop.
        foreach (KeyValuePair<string, RegisteredGameData> l_Pair in new List<KeyValuePair<string, RegisteredGameData>>(m_Entries))
        {
            using (BinaryWriter l_Writer = new BinaryWriter(File.Create(GetPath(l_Pair.Key))))
            {
                l_Pair.Value.m_Save(l_Writer);
            }
        }
    }

    void OnApplicationQuit()
    {
        SaveAllSaveGame();
    }

    void OnApplicationPause(bool i_Pause)
    {
        if (i_Pause)
        {
            SaveAllSaveGame();
        }
    }

    private string GetPath(string i_ID)
    {
        return Path.Combine(Application.persistentDataPath, i_ID + ".sav");
    }
}
