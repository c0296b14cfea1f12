using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of the platform plug-ins, from the Resources table "PluginPlatformData": one
/// Section.Key=value line per entry.
/// </summary>
public class PluginPlatformData
{
    private static PluginPlatformData m_Instance = null;

    private Dictionary<string, string> m_Data = new Dictionary<string, string>();

    public static PluginPlatformData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new PluginPlatformData();
            }
            return m_Instance;
        }
    }

    private PluginPlatformData()
    {
        TextAsset l_Asset = Resources.Load<TextAsset>("PluginPlatformData");
        if (l_Asset == null)
        {
            Debug.Log("PluginPlatformData: no PluginPlatformData table");
            return;
        }

        foreach (string l_Line in l_Asset.text.Split('\n'))
        {
            int l_Equal = l_Line.IndexOf('=');
            if (l_Equal > 0)
            {
                m_Data[l_Line.Substring(0, l_Equal).Trim()] = l_Line.Substring(l_Equal + 1).Trim();
            }
        }
    }

    /// <summary>
    /// An empty string when the table has no such entry.
    /// </summary>
    public string GetData(string i_Section, string i_Key)
    {
        string l_Value;
        if (m_Data.TryGetValue(i_Section + "." + i_Key, out l_Value))
        {
            return l_Value;
        }
        return string.Empty;
    }
}
