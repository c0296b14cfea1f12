// Stand-in for NGUI's UITable (NGUI 3.x): Reposition lays the active children out in rows of `columns`
// (0 = one row); each cell is as big as the first UIWidget in that child, plus padding on each side.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;

    public void Reposition()
    {
        List<Transform> l_Children = NGUITools.ActiveChildren(transform);
        int l_Columns = columns > 0 ? columns : Mathf.Max(1, l_Children.Count);
        int l_Rows = (l_Children.Count + l_Columns - 1) / l_Columns;
        float[] l_ColWidth = new float[l_Columns];
        float[] l_RowHeight = new float[l_Rows];
        for (int i = 0; i < l_Children.Count; ++i)
        {
            UIWidget l_Widget = l_Children[i].GetComponentInChildren<UIWidget>();
            if (l_Widget != null)
            {
                l_ColWidth[i % l_Columns] = Mathf.Max(l_ColWidth[i % l_Columns], l_Widget.width);
                l_RowHeight[i / l_Columns] = Mathf.Max(l_RowHeight[i / l_Columns], l_Widget.height);
            }
        }
        for (int i = 0; i < l_Children.Count; ++i)
        {
            float l_X = padding.x;
            for (int c = 0; c < i % l_Columns; ++c)
            {
                l_X += l_ColWidth[c] + 2f * padding.x;
            }
            float l_Y = padding.y;
            for (int r = 0; r < i / l_Columns; ++r)
            {
                l_Y += l_RowHeight[r] + 2f * padding.y;
            }
            Vector3 l_Pos = l_Children[i].localPosition;
            l_Pos.x = l_X;
            l_Pos.y = -l_Y;
            l_Children[i].localPosition = l_Pos;
        }
    }
}
