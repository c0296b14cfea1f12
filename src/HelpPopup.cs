/*
 * Builds a paged help screen from TutorialManager's panel list. Start lays out one indicator dot
 * per panel under m_DotsPos, puts one m_Panel copy per entry into m_Grid and fills each through
 * Panel_Help.SetupPanel. m_ScrollList owns the page position: the arrow buttons ask it to center a
 * neighbouring item, and StateIdle_Update polls its centerItemIndex, copies it into m_CenterItem,
 * lights the matching dot and re-runs SetupBtns. m_Dots.Length therefore doubles as the page
 * count. OK and the back button both send a tracking event before closing.
 */
using UnityEngine;

public class HelpPopup : AnimWindow
{
    public ButtonGrid m_Grid;
    public ButtonScrollView m_ScrollList;

	public GameObject m_Panel;

    public MenuButton m_BtnPrevious;
    public MenuButton m_BtnNext;

    public GameObject m_ScrollDotPrefab;
    public Transform m_DotsPos;
    public float m_DotDistance;
    
    /// <summary>
    /// Index of the page last seen centered; it follows m_ScrollList instead of driving it.
    /// </summary>
    private int m_CenterItem = 0;

    private UISprite[] m_Dots;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Grid = null;

        m_ScrollList = null;

        m_Panel = null;

        m_BtnPrevious = null;

        m_BtnNext = null;
    }

    protected override void Start()
    {
        ADMSManager.Instance.TrackAppState(ADMSManager.AppStates.howtoplay);

        base.Start();


        // One dot per tutorial panel, so SetupBtns disables Next on the last page.
        int numDots = TutorialManager.Instance.m_Panels.Count;
        // Half the dot count, kept fractional so the even and odd layouts can share it as an index
        // base.
        float Offset = numDots/2f;

        m_Dots = new UISprite[numDots];


        Vector3 posDot = Vector3.zero;

        // Even counts have no middle dot, so every dot sits half a spacing off center; an odd
        // count puts dot (int)Offset at the origin, e.g. 5 dots put index 2 there.
        if(numDots%2 == 0)
        {
            posDot.x = m_DotDistance / 2.0f;
        }
        else
        {
            m_Dots[(int)Offset] = CreateDot( Vector3.zero );
        }

        Vector3 dotOffset = Vector3.right * m_DotDistance;

        if(numDots%2 == 0)
        {
            // Fills outward in pairs; with 4 dots and spacing d, i=0 puts index 2 at +d/2 and
            // index 1 at -d/2, and i=1 puts index 3 at +1.5d and index 0 at -1.5d.
            for(int i = 0; i < Offset ; ++i)
            {
                m_Dots[(int)((Offset)+i)] = CreateDot(posDot + dotOffset * i);
                m_Dots[(int)((Offset)-i-1)] = CreateDot(-posDot + dotOffset * i*-1);
            }
        }
        else
        {
            // Starts at 1 because the middle dot already exists; with 3 dots, Offset 1.5 gives one
            // pass placing index 2 at +d and index 0 at -d, as posDot is still zero here.
            for(int i = 1; i < Offset ; ++i)
            {
                m_Dots[(int)((Offset)+i)] = CreateDot(posDot + dotOffset * i);
                m_Dots[(int)((Offset)-i)] = CreateDot(posDot + dotOffset * i*-1);
            }
        }

        // The first page shows first, so only dot 0 starts lit.
        for(int i = 0; i < m_Dots.Length; ++i)
        {
            if(i == 0)
            {
                m_Dots[i].spriteName = "scrollDots_ON";
            }
            else
            {
                m_Dots[i].spriteName = "scrollDots_OFF";
            }
        }

        GameObject showPanel = null;

        for(int i = 0; i < TutorialManager.Instance.m_Panels.Count; i++)
        {
			showPanel = Instantiate(m_Panel) as GameObject;
            showPanel.transform.parent = m_Grid.transform;
            showPanel.transform.localScale = Vector3.one;
            showPanel.transform.localPosition = Vector3.one;

			Panel_Help mPanel = showPanel.GetComponent<Panel_Help>();

            TutorialManager.TutorialInfo pInfo = TutorialManager.Instance.m_Panels[i];

			mPanel.SetupPanel(pInfo.m_Title, pInfo.m_Message, pInfo.m_Icon);
        }

        m_ScrollList.ResetPosition();

        // Page 0 is current at this point, so Previous starts disabled.
        SetupBtns();

        m_ScrollList.SetCenterItem(0, 13);
    }

    private UISprite CreateDot(Vector3 i_Offset)
    {
        // Every dot is created at depth 0 under m_DotsPos, at an offset from its center.
        GameObject dot = Instantiate(m_ScrollDotPrefab) as GameObject;

        dot.transform.parent = m_DotsPos;
        dot.transform.localScale = Vector3.one;
        dot.transform.localPosition = i_Offset;

        UISprite sprite = dot.GetComponent<UISprite>();

        sprite.depth = 0;

        return sprite;
    }

    private void SetupBtns()
    {
        // Enables Previous unless on the first page and Next unless on the last, both judged from
        // m_CenterItem against the dot count.
        if(m_CenterItem == 0)
        {
            m_BtnPrevious.SetEnabled(false);
        }
        else
        {
            m_BtnPrevious.SetEnabled(true);
        }
        
        if(m_CenterItem == m_Dots.Length - 1)
        {
            m_BtnNext.SetEnabled(false);
        }
        else
        {
            m_BtnNext.SetEnabled(true);
        }
    }
    #region AEvents
    public void OnClick_OK()
    {
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":howtoplay:back");
        CloseWindow(false);
    }

    public void OnClick_Previous()
    {
        // m_CenterItem is not changed here; it updates once StateIdle_Update sees the scroll view
        // settle on the new center, and that pass re-enables buttons through SetupBtns.
        m_ScrollList.SetCenterItem(m_CenterItem-1, 13);

        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":howtoplay:leftarrowclick");

        if(m_CenterItem-1 == 0)
        {
            m_BtnPrevious.SetEnabled(false);
        }

    }

    public void OnClick_Next()
    {
        m_ScrollList.SetCenterItem(m_CenterItem+1, 13);

        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":howtoplay:rightarrowclick");

        if(m_CenterItem+1 == m_Dots.Length-1)
        {
            m_BtnNext.SetEnabled(false);
        }
    }
    #endregion
    public override void OnFadeInComplete()
    {
        base.OnFadeInComplete();

        // Resets the scroll panel once the window has finished fading in.
        m_ScrollList.ResetPanel();
    }

    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();

        // Dots and buttons are refreshed only on frames where the centered index changes, not
        // every frame.
        if(m_CenterItem != m_ScrollList.centerItemIndex)
        {
            m_CenterItem = m_ScrollList.centerItemIndex;

            for(int i = 0; i < m_Dots.Length; ++i)
            {
                if(i == m_CenterItem)
                {
                    m_Dots[i].spriteName = "scrollDots_ON";
                }
                else
                {
                    m_Dots[i].spriteName = "scrollDots_OFF";
                }
            }

            SetupBtns();
        }
    }

    public override bool OnBackButton()
    {
        // The back key takes the OK path, including its tracking event.
        OnClick_OK();
        return true;
    }
}
