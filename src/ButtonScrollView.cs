using UnityEngine;

/// <summary>
/// Paged scroll view that centres one item of its grid.
/// </summary>
public class ButtonScrollView : MonoBehaviour
{
    private int m_CenterItem = 0;

    public int centerItemIndex
    {
        get { return m_CenterItem; }
    }

    public void ResetPanel()
    {
    }

    /// <summary>
    /// Back to the first item.
    /// </summary>
    public void ResetPosition()
    {
        m_CenterItem = 0;
    }

    public void SetCenterItem(int i_Index)
    {
        SetCenterItem(i_Index, 13);
    }

    /// <summary>
    /// i_Strength is the spring strength of the move (1000 snaps at once).
    /// </summary>
    public void SetCenterItem(int i_Index, int i_Strength)
    {
        m_CenterItem = i_Index;
    }
}
