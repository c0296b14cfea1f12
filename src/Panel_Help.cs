using UnityEngine;

/// <summary>
/// One page of the help popup. Title and message are localization keys; the icon is a sprite name.
/// </summary>
public class Panel_Help : MonoBehaviour
{
    public UILabel m_Title;
    public UILabel m_Message;
    public UISprite m_Icon;

    public void SetupPanel(string i_Title, string i_Message, string i_Icon)
    {
        if (m_Title != null)
        {
            m_Title.text = Singleton<LocalizationManager>.Instance.GetString(i_Title);
        }
        if (m_Message != null)
        {
            m_Message.text = Singleton<LocalizationManager>.Instance.GetString(i_Message);
        }
        if (m_Icon != null)
        {
            m_Icon.spriteName = i_Icon;
        }
    }
}
