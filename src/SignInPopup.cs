/*
 * Sign-in form showing localized labels, with the name and password inputs prefilled from default
 * strings. Update compares each input to its last-seen value every frame and plays a typing sound
 * on any change. Login pushes a OneButtonPopup with the sign-in error text and attaches
 * PopupClose, which logs a try-again event when that popup fades out. Forgot-password and join-now
 * only send tracking events, and Cancel or the back key close the form.
 */
using UnityEngine;

public class SignInPopup : AnimWindow
{
    public UILabel  m_Title;
    public UILabel  m_NameLabel;
    public UIInput  m_NameInput; 
    public UILabel  m_PassLabel;
    public UIInput  m_PassInput; 
    public UILabel  m_Forgot;
    public UILabel	m_JoinNow;

    private string  m_PreviousName;
    private string  m_PreviousPass;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Title = null;

        m_NameLabel = null;

        m_NameInput = null;

        m_PassLabel = null;

        m_PassInput = null;

        m_Forgot = null;

        m_JoinNow = null;
    }

    protected override void Start()
    {
        ADMSManager.Instance.TrackAppState(ADMSManager.AppStates.login);

        base.Start();

        m_Title.text         = LocalizationManager.Instance.GetString("ID_SignIn_Title");
        m_NameLabel.text     = LocalizationManager.Instance.GetString("ID_SignIn_Name");
        m_NameInput.value    = LocalizationManager.Instance.GetString("ID_SignIn_DefaultName");
        m_PassLabel.text     = LocalizationManager.Instance.GetString("ID_SignIn_Password");
        m_PassInput.value    = LocalizationManager.Instance.GetString("ID_SignIn_DefaultPassword");
        // "[br]" markers in the localized strings become line breaks.
        m_Forgot.text        = LocalizationManager.Instance.GetString("ID_SignIn_ForgotPass").Replace("[br]", "\n");
        m_JoinNow.text       = LocalizationManager.Instance.GetString("ID_SignIn_NotMember").Replace("[br]", "\n");

        // Taken after the defaults are written, so the prefilled values do not trigger a typing
        // sound on the first Update.
        m_PreviousName = m_NameInput.value;
        m_PreviousPass = m_PassInput.value;
    }

    protected override void Update()
    {
        base.Update();

        // At most one sound per field per frame, so a change of several characters in one frame
        // plays once.
        if(m_PreviousName != m_NameInput.value)
        {
            FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.UI_gfk_type);

            m_PreviousName = m_NameInput.value;
        }

        if(m_PreviousPass != m_PassInput.value)
        {
            FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.UI_gfk_type);

            m_PreviousPass = m_PassInput.value;
        }
    }

    #region AEvente Methods
    public void OnClick_Cancel()
    {
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":login:back");

        CloseWindow(false);
    }

    public void OnClick_Login()
    {
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":login:login");

        // return "sign in error" popup with [Try again] button.

        WindowsManager.Instance.PushWindow(WindowID.ID.OneButtonPopup, 0, null, "Popups", GetDisplayIndex());
        
        // The popup is pushed at this window's display index, then fetched by the same ID and
        // index 0 to set its text and callback.
        OneButtonPopup _win = WindowsManager.Instance.GetWindow(WindowID.ID.OneButtonPopup, 0) as OneButtonPopup;
        
        _win.SetInfoPopup(
            LocalizationManager.Instance.GetString("ID_SignInError_Title"),
            LocalizationManager.Instance.GetString("ID_SignInError_Message").Replace("[br]", "\n"),
            ""
                        );

        // The callback runs from OneButtonPopup.OnFadeOutComplete, so it fires whether that popup
        // closed through its button or the back key.
        _win.callbackEnd = new OneButtonPopup.m_CallbackEnd( PopupClose );

        ADMSManager.Instance.TrackAppState(ADMSManager.AppStates.loginfail);
    }

    void PopupClose()
    {
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":loginfail:tryagain");
    }

    public void OnClick_ForgotPass()
    {
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":login:forgotpassword");
    }
    public void OnClick_NotMember()
    {
        ADMSManager.Instance.TrackEvent( ADMSManager.iEventsID.Btn_Click_Back, "pev1=" + ADMSManager.Instance.GetAppName() + ":login:joinnow");
    }
    #endregion

    public override bool OnBackButton()
    {
        // The back key takes the Cancel path, including its tracking event.
        OnClick_Cancel();
        return true;
    }
}
