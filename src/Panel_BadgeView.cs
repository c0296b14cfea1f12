/*
 * Fills one badge page with the icon sprite, the description text and the visibility of the
 * completed marker. Any of the three widgets that is unassigned is skipped.
 */
using UnityEngine;

/// <summary>
/// One page of the badge carousel.
/// </summary>
public class Panel_BadgeView : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_Description;
    public GameObject m_Completed;

    public void Init(string i_IconName, string i_Description, bool i_Completed)
    {
        if (m_Icon != null)
        {
            m_Icon.spriteName = i_IconName;
        }
        if (m_Description != null)
        {
            m_Description.text = i_Description;
        }
        if (m_Completed != null)
        {
            m_Completed.SetActive(i_Completed);
        }
    }
}
