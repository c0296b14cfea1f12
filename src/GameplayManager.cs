/*
 * A singleton kept across scene loads. On Start it pushes the HUD window and fades the sky
 * background out; OutroScreen closes the HUD and fades the sky in toward the next window.
 */
using UnityEngine;
//
//Gameplay Manager

public class GameplayManager : Singleton<GameplayManager>
{
	public bool m_win = false;

	public override void Awake ()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}
	
	void Start()
	{
		IntroScreen();
	}
	
	void IntroScreen()
	{
		WindowsManager.Instance.PushWindow(WindowID.ID.HUDWindow);
		BGSkyWindow.Instance.FadeOut();
	}
	
	public void OutroScreen(WindowID.ID _NextScreen)
	{
		(WindowsManager.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).CloseWindow(false);
		BGSkyWindow.Instance.FadeIn(_NextScreen);
	}
}
