/*
 * Message popup with a title and body set by SetInfoPopup; Resume and the back key both close it.
 * A caller may assign callbackEnd, which runs when the fade-out completes and before the base
 * fade-out handling.
 */
using UnityEngine;

public class OneButtonPopup : AnimWindow
{
    public UILabel m_TitleLabel;
    public UILabel m_MessageLabel;

    public delegate void m_CallbackEnd();

    public m_CallbackEnd callbackEnd = null;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_TitleLabel = null;

        m_MessageLabel = null;
    }

    #region AEvent_methods
    public void OnClick_Resume()
    {
        CloseWindow(false);
    }
    #endregion

    public void SetInfoPopup(string _Title, string _message, string _Button)
    {
        m_TitleLabel.text = _Title;
        m_MessageLabel.text = _message;
    }
    public override void OnFadeOutComplete()
    {
        if(callbackEnd != null)
        {
            callbackEnd();
        }
        base.OnFadeOutComplete();
    }
    public override bool OnBackButton()
    {
        OnClick_Resume();
        return true;
    }
}
