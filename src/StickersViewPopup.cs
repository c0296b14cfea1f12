/*
 * Shows the sticker map. On start it reports the app state, places one copy of m_Panel under the
 * grid and resets the scroll view. Confirming or pressing back reports a back event and closes the
 * window, and after the fade-out the level selector window is pushed.
 */
using UnityEngine;

public class StickersViewPopup : AnimWindow 
{

	public UIGrid m_Grid;
	public UIScrollView m_ScrollList;

	public GameObject m_Panel;

//----------------------------------------------------------
protected override void OnDestroy() 
{
	base.OnDestroy();
	
	m_Grid = null;
	m_ScrollList = null;
	m_Panel = null;
}
//----------------------------------------------------------
protected override void Start()
{
	Singleton<ADMSManager>.Instance.TrackAppState("stickermap");
	base.Start();

	GameObject l_go = null;
	// The copy is parented to the grid with unit local scale, so its size is taken relative to the
	// grid.
	l_go = Instantiate(m_Panel) as GameObject;
	l_go.transform.parent = m_Grid.transform;
	l_go.transform.localScale = Vector3.one;
	l_go.transform.localPosition = Vector3.one;

	// Runs after the panel is added, so the reset takes the new content into account.
	m_ScrollList.ResetPosition();
}
//----------------------------------------------------------
public void OnClick_OK()
{
	Singleton<ADMSManager>.Instance.TrackEvent(EventIDs.BACK_BUTTON, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":stickermap:back");

	CloseWindow(false);
}
//----------------------------------------------------------
public override void OnFadeInComplete()
{
	base.OnFadeInComplete();
}
//----------------------------------------------------------
public override void OnFadeOutComplete()
{
	base.OnFadeOutComplete();	
	// Pushed only after the fade-out has finished, so the level selector follows the closed map.
	Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LevelSelectorWindow);
}
//----------------------------------------------------------
public override bool OnBackButton()
{
	OnClick_OK();
	return true;
}
//----------------------------------------------------------
}
