using UnityEngine;

/// <summary>
/// One badge in the profile window's list.
/// </summary>
public class Panel_Badges : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_Name;

    private BadgeManager.BadgeInfo m_Info;

    public void Init(BadgeManager.BadgeInfo i_Badge)
    {
        m_Info = i_Badge;
        if (m_Icon != null)
        {
            m_Icon.spriteName = i_Badge.m_IconName;
        }
        if (m_Name != null)
        {
            m_Name.text = i_Badge.GetNameLoc();
        }
    }
}
