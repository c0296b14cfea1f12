/*
 * Shows a tutorial message that pauses the level on start and resumes it when it is dismissed by
 * the button or a back press. SetPopup takes localization keys for the title and message and a raw
 * sprite name.
 */
using UnityEngine;

public class TutorialPopup : AnimWindow { 
#region Members
	[SerializeField] public UILabel m_TitleLabel;
	[SerializeField] public UILabel m_MessageLabel;
	[SerializeField] public UISprite m_Sprite;
#endregion

#region Methods
	protected override void Start() {
		base.Start();
		
		LevelManager.Instance.PauseGame(true);
	}
	
	public void SetPopup(string i_Title, string i_Message, string i_Sprite) {
		m_TitleLabel.text 	= Singleton<LocalizationManager>.Instance.GetString(i_Title);
		m_MessageLabel.text 	= Singleton<LocalizationManager>.Instance.GetString(i_Message);
		m_Sprite.spriteName 	= i_Sprite;
	}
	
	public void OnClick_Resume() {
		// Resuming before closing means the game runs again whichever way the popup is dismissed.
		LevelManager.Instance.ResumeGame();
		CloseWindow();
	}
		
	public override bool OnBackButton() {
		OnClick_Resume();
		return true;
	}
#endregion
}
