/*
 * Fills a UILabel on this object with a localized string at Awake.
 */
using UnityEngine;

public class AdNoozeText : MonoBehaviour 
{
	void Awake()
	{
		UILabel text = GetComponent<UILabel>();
		
		if(text)
		{
			text.text = Singleton<LocalizationManager>.Instance.GetString("ID_AdNooze_Text");
		}
	}
}
