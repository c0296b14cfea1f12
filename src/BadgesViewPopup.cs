/// <summary>
/// Badge carousel: Start builds one panel per badge from m_Panel under the grid, centers the scroll
/// view on the badge whose ID matches the static m_ID_Badge, and shows that badge's name and an
/// "n/total" position. The arrow buttons step m_CenterItem by one, while Update follows whichever
/// item the scroll view has centered after a drag; both paths end in UpdateInfos. m_ID_Badge is
/// read only in Start, so it must be set before the window opens to choose the starting badge.
/// </summary>
public class BadgesViewPopup : AnimWindow
{
    #region Members
    public static BadgeID.ID m_ID_Badge;
    public ButtonGrid m_Grid;
    public ButtonScrollView m_ScrollList;
    public UnityEngine.GameObject m_Panel;
    public UILabel m_NameLabel;
    public UILabel m_IndicLabel;
    public MenuButton m_BtnPrevious;
    public MenuButton m_BtnNext;

    private int m_CenterItem = 0;
    /// <summary>
    /// The default 25 is overwritten in Start by the real badge count, which then drives both the
    /// "n/total" text and the last-item check.
    /// </summary>
    private int m_NbrPanels = 25;
    #endregion Members

    #region Unity_LifeCycle
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Grid = null;
        m_ScrollList = null;
        m_Panel = null;
        m_NameLabel = null;
        m_IndicLabel = null;
        m_BtnPrevious = null;
        m_BtnNext = null;
    }
    
    protected override void Start()
    {
        Singleton<ADMSManager>.Instance.TrackAppState("badgecarrousel");
        base.Start();

        m_NbrPanels = Singleton<BadgeManager>.Instance.m_Badges.Count;
        UnityEngine.GameObject l_Current = null;
        for (int i = 0; i < m_NbrPanels; ++i)
        {
            BadgeManager.BadgeInfo l_Info = Singleton<BadgeManager>.Instance.m_Badges[i];

            if (m_ID_Badge == l_Info.m_ID)
            {
                // If no badge matches, m_CenterItem stays 0 and the first badge is centered; if
                // several match, the last one wins.
                m_CenterItem = i;
            }

            l_Current = UnityEngine.Object.Instantiate(m_Panel) as UnityEngine.GameObject;
            l_Current.transform.parent = m_Grid.transform;
            l_Current.transform.localScale = UnityEngine.Vector3.one;
            l_Current.transform.localPosition = UnityEngine.Vector3.one;
            l_Current.GetComponent<Panel_BadgeView>().Init(l_Info.m_IconName, l_Info.GetDescriptionLoc(), l_Info.Completed());
        }

        m_ScrollList.ResetPosition();
        m_ScrollList.ResetPanel();
        m_ScrollList.SetCenterItem(m_CenterItem, 1000);
        UpdateInfos();
    }
    #endregion Unity_LifeCycle

    #region Logic
    private void UpdateInfos()
    {
        m_NameLabel.text = Singleton<BadgeManager>.Instance.m_Badges[m_CenterItem].GetNameLoc();
        // The position is 1-based: with index 2 centered out of 10 badges, the label shows "3/10".
        m_IndicLabel.text = (m_CenterItem + 1) + "/" + m_NbrPanels;

        // Previous is disabled at index 0 and Next at count minus 1, which keeps the arrow
        // handlers' steps in range; with a single badge both are disabled.
        if (m_CenterItem == 0)
        {
            m_BtnPrevious.SetEnabled(false);
        }
        else
        {
            m_BtnPrevious.SetEnabled(true);
        }

        if (m_CenterItem == m_NbrPanels - 1)
        {
            m_BtnNext.SetEnabled(false);
        }
        else
        {
            m_BtnNext.SetEnabled(true);
        }
    }
    #endregion Logic

    #region UI_CallBacks
    public void OnClick_OK()
    {
        Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":badgecarrousel:back");
        CloseWindow(false);
    }

    public void OnClick_Previous()
    {
        Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":badgecarrousel:leftarrowclick");
        // Stays in range only because UpdateInfos disables Previous at index 0.
        m_CenterItem--;
        m_ScrollList.SetCenterItem(m_CenterItem, 13);
        UpdateInfos();
    }

    public void OnClick_Next()
    {
        Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":badgecarrousel:rightarrowclick");
        m_CenterItem++;
        m_ScrollList.SetCenterItem(m_CenterItem, 13);
        UpdateInfos();
    }

    protected override void Update()
    {
        base.Update();

        // Picks up centering changes made by dragging the list rather than by the arrow buttons.
        if (m_CenterItem != m_ScrollList.centerItemIndex)
        {
            m_CenterItem = m_ScrollList.centerItemIndex;
            UpdateInfos();
        }
    }

    public override void OnFadeInComplete()
    {
        base.OnFadeInComplete();
        m_ScrollList.ResetPanel();
    }

    public override bool OnBackButton()
    {
        OnClick_OK();
        return true;
    }
    #endregion UI_CallBacks
}
