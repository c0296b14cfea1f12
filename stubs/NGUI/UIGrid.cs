// Stand-in for NGUI's UIGrid (NGUI 3.x): Reposition lays the active children out in a row or a column of fixed cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int l_Index = 0;
        foreach (Transform l_Child in NGUITools.ActiveChildren(transform))
        {
            Vector3 l_Pos = l_Child.localPosition;
            if (arrangement == Arrangement.Horizontal)
            {
                l_Pos.x = cellWidth * l_Index;
                l_Pos.y = 0f;
            }
            else
            {
                l_Pos.x = 0f;
                l_Pos.y = -cellHeight * l_Index;
            }
            l_Child.localPosition = l_Pos;
            ++l_Index;
        }
    }
}
