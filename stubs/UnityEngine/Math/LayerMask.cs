// Stand-in for UnityEngine.LayerMask (Unity 4 engine API): a layer bit mask; layer names come from a fixed
// table (the project's layers): Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5, DynamicObjects 8, LevelBorder 9.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_LayerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "DynamicObjects", "LevelBorder" };

        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask l_Mask;
            l_Mask.m_Mask = intVal;
            return l_Mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(s_LayerNames, layerName);
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= s_LayerNames.Length)
            {
                return "";
            }
            return s_LayerNames[layer];
        }

        public static int GetMask(params string[] layerNames)
        {
            int l_Mask = 0;
            foreach (string l_Name in layerNames)
            {
                int l_Layer = NameToLayer(l_Name);
                if (l_Layer != -1)
                {
                    l_Mask |= 1 << l_Layer;
                }
            }
            return l_Mask;
        }
    }
}
