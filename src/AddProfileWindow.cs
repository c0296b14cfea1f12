/*
 * Lets a new player edit a suggested guest name and pick a profile icon. Start builds one display
 * per ProfileManager icon under the grid, with icon 0 selected, and the arrows move that
 * selection. OK creates the guest profile from it, and the fade-out that follows OK or Back
 * reopens the profile window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// New player: a guest name to edit and the profile icons to choose from with the arrows. OK
/// creates the profile; OK and Back both return to the profile window once the fade-out ends.
/// </summary>
public class AddProfileWindow : AnimWindow
{
    public UIInput m_InputField;
    public ButtonGrid m_Grid;
    public GameObject m_IconDisplay;

    private List<ProfileIconSelectDisplay> m_IconDisplays = new List<ProfileIconSelectDisplay>();
    private int m_SelectedIcon = 0;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_InputField = null;
        m_Grid = null;
        m_IconDisplay = null;

        if (m_IconDisplays != null)
            m_IconDisplays.Clear();
        m_IconDisplays = null;
    }

    protected override void Start()
    {
        base.Start();

        m_InputField.value = Singleton<ProfileManager>.Instance.GetNewGuestName();

        GameObject l_Object = null;
        for (int i = 0; i < Singleton<ProfileManager>.Instance.m_Icons.Count; ++i)
        {
            // Each display is a copy of the icon prefab, parented to the grid at unit scale.
            l_Object = Instantiate(m_IconDisplay) as GameObject;
            l_Object.transform.parent = m_Grid.transform;
            l_Object.transform.localScale = Vector3.one;
            l_Object.transform.localPosition = Vector3.one;

            ProfileIconSelectDisplay l_Display = l_Object.GetComponent<ProfileIconSelectDisplay>();
            l_Display.Init(i, Singleton<ProfileManager>.Instance.m_Icons[i].m_IconName, i == m_SelectedIcon);
            m_IconDisplays.Add(l_Display);
        }
    }

    public void OnClick_Previous()
    {
        SelectIcon(m_SelectedIcon - 1);
    }

    public void OnClick_Next()
    {
        SelectIcon(m_SelectedIcon + 1);
    }

    private void SelectIcon(int i_Icon)
    {
        // The arrows wrap around the icon list.
        m_IconDisplays[m_SelectedIcon].Selected(false);
        // Adding the count keeps the index positive: with 6 icons, Previous from 0 gives (-1+6)%6
        // = 5 and Next from 5 gives 0. At least one icon is needed.
        m_SelectedIcon = (i_Icon + m_IconDisplays.Count) % m_IconDisplays.Count;
        m_IconDisplays[m_SelectedIcon].Selected(true);
    }

    public void OnClick_OK()
    {
        Singleton<ProfileManager>.Instance.CreateNewGuestProfile(Singleton<ProfileManager>.Instance.m_Icons[m_SelectedIcon].m_IconName, m_InputField.value);
        CloseWindow();
    }

    public void OnClick_Back()
    {
        CloseWindow();
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();
        // Reopens the profile window at this window's display index; OnBackButton goes the same
        // way and returns true to mark the key handled.
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ProfileWindow, 0, null, "Windows", GetDisplayIndex());
    }

    public override bool OnBackButton()
    {
        OnClick_Back();
        return true;
    }
}
