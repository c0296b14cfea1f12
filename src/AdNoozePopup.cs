/*
 * Popup that reports its app state to analytics on start and fills its label with localized text,
 * turning each lower-case "[br]" into a newline; Resume or the back button logs a tracking event
 * and closes it.
 */
using UnityEngine;

public class AdNoozePopup : AnimWindow
{
    public UILabel m_AdLabel;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_AdLabel = null;
    }
    
    protected override void Start()
    {
        base.Start();
        Singleton<ADMSManager>.Instance.TrackAppState("adnooze");
        m_AdLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_AdNooze_Text").Replace("[br]", "\n");
     }
    
    public void OnClick_Resume()
    {
        Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":adnooze:okay");
        CloseWindow(false);
    }

    public override bool OnBackButton()
    {
        OnClick_Resume();
        return true;
    }
}
