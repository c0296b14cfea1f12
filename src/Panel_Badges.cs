using UnityEngine;

/// <summary>
/// One badge in the profile window's list: its button opens the badge carousel, its display shows
/// whether it is earned.
/// </summary>
public class Panel_Badges : MonoBehaviour
{
    public BadgeButtonDisplay m_Button;
    public BadgeDisplay m_Display;

    private void OnDestroy()
    {
        m_Button = null;
        m_Display = null;
    }

    public void Init(BadgeManager.BadgeInfo i_Badge)
    {
        m_Button.m_Info = i_Badge;
        m_Button.m_Sprite.spriteName = i_Badge.m_IconName;
        m_Display.Init(i_Badge.Completed());
    }
}
