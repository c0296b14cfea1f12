/*
 * One level tile in the level selector. Init records the level, world, lock state and scale, and
 * Setup draws the number, the three stars, the lock icon and the button state from the current
 * profile's saved level data. Init can arrive before or after Start, so Setup runs at Start and
 * again on each later Init, with m_StartDone telling the two cases apart. A click logs a tracking
 * event and hands the world and level to the owning selector window.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public MenuButton m_Button;

    public UILabel m_Label;

    public UISprite m_LockIcon;

    private bool m_Lock;

    private LevelSelectorWindow m_LSW;

    private int m_Level;

    public UISprite[] m_Stars;

    /// <summary>
    /// Uniform x and y scale for m_Scale; 0.7 until Init replaces it.
    /// </summary>
    private float m_Size = 0.7f;

    /// <summary>
    /// Stays false until Start has run Setup once; an earlier Init only stores values for Start to
    /// draw.
    /// </summary>
    private bool m_StartDone = false;

    public Transform m_Scale;

    private int m_World;

    private void Start()
    {
        this.Setup();
        this.m_StartDone = true;
    }

    private void Setup()
    {
        this.m_Scale.localScale = new Vector3(this.m_Size, this.m_Size, 1f);
        // Levels are stored zero-based and shown one-based, so level 0 reads "1".
        this.m_Label.text = (this.m_Level + 1).ToString();
        LevelData levelData = Singleton<ProfileManager>.Instance.CurrentProfile.GetLevelData(this.m_World, this.m_Level);
        // Star slots are fixed: index 0 is time, 1 is sticker, 2 is gems.
        if (levelData.m_Star_Sticker)
        {
            this.m_Stars[1].spriteName = "icoStarLevel_ON";
        }
        else
        {
            this.m_Stars[1].spriteName = "icoStarLevel_OFF";
        }
        if (levelData.m_Star_Time)
        {
            this.m_Stars[0].spriteName = "icoStarLevel_ON";
        }
        else
        {
            this.m_Stars[0].spriteName = "icoStarLevel_OFF";
        }
        if (levelData.m_Star_Gems)
        {
            this.m_Stars[2].spriteName = "icoStarLevel_ON";
        }
        else
        {
            this.m_Stars[2].spriteName = "icoStarLevel_OFF";
        }
        // A locked tile hides every star and disables the button, leaving the lock icon's alpha
        // untouched.
        if (this.m_Lock)
        {
            foreach (UISprite l_Star in this.m_Stars)
            {
                l_Star.alpha = 0f;
            }
            this.m_Button.SetEnabled(false);
        }
        else
        {
            // Stars appear only once the level is completed; the ON or OFF sprite shows which ones
            // were earned.
            if (levelData.m_Completed)
            {
                foreach (UISprite l_Star in this.m_Stars)
                {
                    l_Star.alpha = 1f;
                }
            }
            else
            {
                foreach (UISprite l_Star in this.m_Stars)
                {
                    l_Star.alpha = 0f;
                }
            }
            // Only the unlocked path hides the lock icon.
            this.m_LockIcon.alpha = 0f;
            this.m_Button.SetEnabled(true);
        }
    }

    private void OnDestroy()
    {
        this.m_Stars = null;
        this.m_Button = null;
        this.m_Label = null;
        this.m_LockIcon = null;
        this.m_LSW = null;
    }

    public void Init(int _level, int _world, bool _lock, LevelSelectorWindow _lsw, float _size)
    {
        this.m_LSW = _lsw;
        this.m_World = _world;
        this.m_Level = _level;
        this.m_Size = _size;
        this.m_Lock = _lock;
        if (this.m_StartDone)
        {
            this.Setup();
        }
    }

    public void On_Click()
    {
        // World and level are sent one-based: world 0, level 4 gives ":levelselection:1|5" and
        // then "||v60=1|5".
        string pEvent = "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":levelselection:" + (this.m_World + 1) + "|" + (this.m_Level + 1);
        pEvent = pEvent + "||v60=" + (this.m_World + 1) + "|" + (this.m_Level + 1);
        Singleton<ADMSManager>.Instance.TrackEvent(61, pEvent);
        // m_LSW comes from Init, so Init must have received a window before a click.
        this.m_LSW.OnClick_Level(this.m_World, this.m_Level);
    }
}
