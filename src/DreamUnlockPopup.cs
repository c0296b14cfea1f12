/*
 * Dream-unlocked popup: Start sets the localized title, calls PauseGame(false) and sets the
 * Game_SFX volume to 0. Next or the back button closes it; Play Video opens StartVideoPopup and
 * hands it Close as a callback. After fade-out, ResultPopup is always pushed.
 */
using UnityEngine;

public class DreamUnlockPopup : AnimWindow
{
    public UILabel m_TitleLabel;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_TitleLabel = null;
    }

	protected override void Start ()
    {
       base.Start();

        m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_UnlockDream_Title");
        LevelManager.Instance.PauseGame(false);
        Singleton<FabricManager>.Instance.AjustVolumeByPrefab(FabricManagerID.SoundPrefab.Game_SFX, 0);
    }

    public void OnClick_Next()
    {
        CloseWindow(false);
    }

    public void OnClick_PlayVideo()
    {
		uint l_Handler = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StartVideoPopup, 0, null, "Popups", 0);
		(Singleton<WindowsManager>.Instance.GetWindow(l_Handler, 0) as StartVideoPopup).InitDream2(Close);
    }

	private void Close()
	{
		CloseWindow(false);
	}

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ResultPopup, 0, null, "Popups", 0);
    }

    public override bool OnBackButton()
    {
        OnClick_Next();
        return true;
    }
}
