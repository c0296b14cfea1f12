using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the Resources table "Localization", one KEY=text line per entry. Callers
/// replace the markers themselves ({0}, {1}, [br]).
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    private Dictionary<string, string> m_Table = null;

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    /// <summary>
    /// A key that is not in the table comes back as the key itself.
    /// </summary>
    public string GetString(string i_Key)
    {
        if (m_Table == null)
        {
            LoadTable();
        }

        string l_Text;
        if (i_Key != null && m_Table.TryGetValue(i_Key, out l_Text))
        {
            return l_Text;
        }
        return i_Key;
    }

    private void LoadTable()
    {
        m_Table = new Dictionary<string, string>();

        TextAsset l_Asset = Resources.Load<TextAsset>("Localization");
        if (l_Asset == null)
        {
            Debug.Log("LocalizationManager: no Localization table");
            return;
        }

        foreach (string l_Line in l_Asset.text.Split('\n'))
        {
            int l_Equal = l_Line.IndexOf('=');
            if (l_Equal > 0)
            {
                m_Table[l_Line.Substring(0, l_Equal).Trim()] = l_Line.Substring(l_Equal + 1).TrimEnd('\r');
            }
        }
    }
}
