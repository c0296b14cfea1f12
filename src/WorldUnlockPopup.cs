/*
 * Tells the player whether a world is locked or unlocked. Setup fills the title and text from
 * localized strings, and the resume button or a back press closes the window.
 */
using UnityEngine;

public class WorldUnlockPopup : AnimWindow {

	[SerializeField] public UILabel m_LabelTitle;
	[SerializeField] public UILabel m_LabelText;

//------------------------------------------------------------------
protected override void OnDestroy() {
	base.OnDestroy();
	
	m_LabelTitle = null;
	m_LabelText = null;
}
//------------------------------------------------------------------
public void Setup(bool i_Locked) {

	// For an unlocked world only a title is shown, and the body text is cleared so no earlier text
	// stays visible.
	if(i_Locked) {
		m_LabelTitle.text = Singleton<LocalizationManager>.Instance.GetString("ID_WorldLocked_Title");
		m_LabelText.text = Singleton<LocalizationManager>.Instance.GetString("ID_WorldLocked_Text");
	} else {
		m_LabelTitle.text = Singleton<LocalizationManager>.Instance.GetString("ID_WorldUnlock_Title");
		m_LabelText.text = string.Empty;
	}
}
//------------------------------------------------------------------
public void OnClick_Resume()
{
	CloseWindow();
}
//------------------------------------------------------------------
public override bool OnBackButton()
{
	OnClick_Resume();
	return true;
}
//------------------------------------------------------------------
}
