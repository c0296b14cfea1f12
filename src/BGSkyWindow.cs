using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sky behind every screen. FadeIn covers the screen and then opens the next window; FadeOut
/// uncovers it. A missing fade clip counts as already played.
/// </summary>
public class BGSkyWindow : AnimWindow
{
    public static BGSkyWindow Instance;

    /// <summary>
    /// One sky per world, children of this window.
    /// </summary>
    public GameObject[] m_Skies;
    public string m_AnimFadeIn = "BGSkyWindowFadeIn";
    public string m_AnimFadeOut = "BGSkyWindowFadeOut";

    private WindowID.ID m_NextScreen = WindowID.ID.None;
    private bool m_FadingIn = false;

    private List<LevelMap_SolarSystem> m_SolarSystems;
    private UISprite m_BlackBG;
    private ComingSoonDrop m_ComingSoon;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Instance == this)
        {
            Instance = null;
        }
        m_Skies = null;
        m_SolarSystems = null;
        m_BlackBG = null;
        m_ComingSoon = null;
    }

    protected override void Update()
    {
        base.Update();

        if (m_FadingIn && !animation.IsPlaying(m_AnimFadeIn))
        {
            ShowNextScreen();
        }
    }

    public void FadeIn(WindowID.ID i_NextScreen)
    {
        m_NextScreen = i_NextScreen;
        m_FadingIn = animation != null && animation.Play(m_AnimFadeIn);
        if (!m_FadingIn)
        {
            ShowNextScreen();
        }
    }

    public void FadeOut()
    {
        m_FadingIn = false;
        if (animation != null)
        {
            animation.Play(m_AnimFadeOut);
        }
    }

    private void ShowNextScreen()
    {
        m_FadingIn = false;
        if (m_NextScreen != WindowID.ID.None)
        {
            WindowID.ID l_Next = m_NextScreen;
            m_NextScreen = WindowID.ID.None;
            Singleton<WindowsManager>.Instance.PushWindow(l_Next, 0, null, "Windows");
        }
    }

    public void ActivateSky(int i_World)
    {
        if (m_Skies == null)
        {
            return;
        }
        for (int i = 0; i < m_Skies.Length; ++i)
        {
            if (m_Skies[i] != null)
            {
                m_Skies[i].SetActive(i == i_World);
            }
        }

        // On the level picker a locked world drops the coming-soon banner in over the black
        // background; an open world takes both away. The picker empties the list as it closes.
        if (m_SolarSystems != null && i_World < m_SolarSystems.Count)
        {
            bool l_Locked = m_SolarSystems[i_World].m_IsWorldLocked;
            if (l_Locked)
            {
                m_ComingSoon.PlayIn();
            }
            else
            {
                m_ComingSoon.PlayOut();
            }
            m_BlackBG.enabled = l_Locked;
        }
    }

    public void InitLevelSelect(List<LevelMap_SolarSystem> i_SolarSystems, UISprite i_BlackBG, ComingSoonDrop i_ComingSoon)
    {
        m_SolarSystems = i_SolarSystems;
        m_BlackBG = i_BlackBG;
        m_ComingSoon = i_ComingSoon;
    }
}
