/*
 * Keeps tutorial panels, each with a type, a shown flag and text, and shows each panel at most
 * once. LoadProfile sets the shown flags from a list of completed type names. OpenPopup opens the
 * popup for the first unshown panel of the given type, marks it shown, records it in the current
 * profile and saves. GetInfo returns the first panel of a type.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
    [System.Serializable]
    public class TutorialInfo
    {
        public TutorialManager.TutorialType m_Type;
        
        public bool m_Shown;
        public string m_Title =  string.Empty;
        public string m_Message = string.Empty;
        public string m_Icon = string.Empty;
    }
    
    public List<TutorialInfo> m_Panels = new List<TutorialInfo>();
    
    public enum TutorialType
    {
        None = -1,
        JumpControls,
        ShieldDamage,
        HollowPlanet,
        Gears,
        Health,
        Teleporter,
        Jetpack,
        Invulnerability,
        SlowTime,
        Oinker,
        Exploration,
        PlanetEffects,
        TractorField,
        GooBot,
        ShockBot,
        
        COUNT
    }
    
    public void LoadProfile(List<string> i_TutorialsCompleted)
    {
        foreach(TutorialInfo info in m_Panels)
        {
            // Matching uses the enum member name, so stored names must equal it exactly. Panels
            // that are not listed are reset to unshown.
            if (i_TutorialsCompleted.Contains(info.m_Type.ToString()))
            {
                info.m_Shown = true;
            }
            else
            {
                info.m_Shown = false;
            }
        }
    }
    
	public void OpenPopup(TutorialType i_Type)
	{
        // COUNT is rejected here. None is not, but it only matches a panel whose type is None.
        if (i_Type != TutorialType.COUNT)
        {
  		    foreach(TutorialInfo info in m_Panels)
		    {
			    if (info.m_Type == i_Type && info.m_Shown == false)
			    {
			        // The window is pushed first, then fetched and filled with this panel's text.
			        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TutorialPopup);
			        TutorialPopup popup = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.TutorialPopup) as TutorialPopup;
			        popup.SetPopup(info.m_Title, info.m_Message, info.m_Icon);
    		        info.m_Shown = true;
			        
         			Singleton<ProfileManager>.Instance.CurrentProfile.TutorialCompleted(i_Type);
    		
    		        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();      
    				// Only the first unshown match is shown. A second panel of the same type waits
    				// for a later call.
    				break;
                }
            }
        }
    }
    
    public TutorialInfo GetInfo(TutorialType i_Type)
    {
        foreach(TutorialInfo info in m_Panels)
	    {
		    if (info.m_Type == i_Type)
		    {
		        return info;
            }
        }
        
        // Returns null when no panel has this type.
        return null;
    }
}
