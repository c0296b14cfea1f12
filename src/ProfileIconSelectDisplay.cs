/*
 * Shows an icon sprite with a marker object; Init sets both, and Selected only shows or hides the
 * marker.
 */
using UnityEngine;

public class ProfileIconSelectDisplay : MonoBehaviour
{
    public UISprite m_Icon;

    public GameObject m_SelectedIcon;

    private void OnDestroy()
    {
        this.m_Icon = null;
        this.m_SelectedIcon = null;
    }

    public void Init(int _id, string _iconName, bool _selected)
    {
        this.m_Icon.spriteName = _iconName;
        this.m_SelectedIcon.SetActive(_selected);
    }

    public void Selected(bool _selected)
    {
        this.m_SelectedIcon.SetActive(_selected);
    }
}
