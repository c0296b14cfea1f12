/*
 * One slot in the profile window. Init sets the icon, the ON or OFF frame for the current profile,
 * the add badge's visibility, and the window, ID and flags a click needs. Clicking the add slot
 * calls the window's add-player handler; clicking another profile's slot passes its ID to
 * OnClick_Player; the current profile's slot does nothing.
 */
using UnityEngine;

public class PlayerDisplay : MonoBehaviour
{
    public UISprite m_BG;

    public UISprite m_Icon;

    public UISprite m_IconAdd;

    public UISprite m_Shadow;

    private ProfileWindow m_Window;


    private int m_IDProfile;


    private bool m_AddBtn;


    private bool m_Current;


    private void OnDestroy()
    {
        this.m_Icon = null;
        this.m_BG = null;
        this.m_IconAdd = null;
        this.m_Shadow = null;
        this.m_Window = null;
    }

    /// <summary>
    /// Must run before any click, since the click reads m_Window and the stored flags.
    /// </summary>
    public void Init(string _iconName, string _name, bool _current, bool _add, ProfileWindow _w, int _IDProfile)
    {
        this.m_Icon.spriteName = _iconName;
        if (_current)
        {
            this.m_BG.spriteName = "fishFrame_ON";
        }
        else
        {
            this.m_BG.spriteName = "fishFrame_OFF";
        }
        if (_add)
        {
            this.m_IconAdd.alpha = 1f;
        }
        else
        {
            this.m_IconAdd.alpha = 0f;
        }
        this.m_Window = _w;
        this.m_AddBtn = _add;
        this.m_IDProfile = _IDProfile;
        this.m_Current = _current;
    }

    public void OnClick_Player()
    {
        // The add flag is checked first, so an add slot never reaches the profile branch even if
        // also marked current.
        if (this.m_AddBtn)
        {
            this.m_Window.OnClick_AddNewPlayer();
        }
        else
        {
            if (!this.m_Current)
                this.m_Window.OnClick_Player(this.m_IDProfile);
        }
    }
}
