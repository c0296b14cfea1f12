/*
 * A two-button confirmation window whose choice is deferred. Each button stores its callback in
 * callbackEnd and closes the window, and the stored callback runs once the fade-out completes. The
 * button captions are localized on start, while the title and message are shown as given.
 */
using UnityEngine;
using System;

public class TwoButtonPopup : AnimWindow {

	public delegate void m_CallbackEnd();
	public delegate void m_Callback_1();
	public delegate void m_Callback_2();

	public m_CallbackEnd callbackEnd;
	public m_CallbackEnd callback_1;
	public m_CallbackEnd callback_2;

	public UILabel m_TitleLabel;
	public UILabel m_MessageLabel;
	public UILabel m_CancelLabel;
	public UILabel m_AcceptLabel;


	protected override void Start () {
		base.Start();
		
		m_CancelLabel.text			= Singleton<LocalizationManager>.Instance.GetString("ID_Validation_Cancel");
		m_AcceptLabel.text			= Singleton<LocalizationManager>.Instance.GetString("ID_Validation_Accept");
		
	}
	protected override void OnDestroy () {
		base.OnDestroy();
		m_TitleLabel			= null;
		m_MessageLabel			= null;
	}


	public void OnClick_action_1() {
		// Stored rather than called, so the action runs only after the close animation; a null
		// callback means nothing runs.
		callbackEnd = callback_1;
		CloseWindow();
	}

	public void OnClick_action_2() {
		callbackEnd = callback_2;
		CloseWindow();
	}

	public void SetInfoPopup(string _Title , string _message){
		m_TitleLabel.text		= _Title;
		// Each "[br]" marker becomes a line break, and _message must not be null.
		m_MessageLabel.text		= _message.Replace( "[br]" , "\n" );
	}

	public override void OnFadeOutComplete(){
		if(callbackEnd != null)
			callbackEnd();
		base.OnFadeOutComplete();
	}

	/// <summary>
	/// A back press counts as the first action.
	/// </summary>
	public override bool OnBackButton(){
		OnClick_action_1();

		return true;
	}
}
