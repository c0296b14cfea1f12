/*
 * Badge button that logs a tracking event on click, then opens the badge view popup after copying
 * its badge ID into a static field on that popup; m_Info must be set before clicking.
 */
using UnityEngine;

public class BadgeButtonDisplay : MonoBehaviour 
{
	public UISprite m_Sprite;
	
	[HideInInspector]
	public BadgeManager.BadgeInfo m_Info;
	
	void OnDestroy()
	{
		m_Sprite = null;
		m_Info = null;
	}
	
	public void OnClick()
	{
		Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1="+ Singleton<ADMSManager>.Instance.GetAppName()+":playerselection:viewbadges");
		// start badge window
		BadgesViewPopup.m_ID_Badge = m_Info.m_ID;
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.BadgesViewPopup, 0, null, "Popups", 0);
	}
}
