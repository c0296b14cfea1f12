using UnityEngine;

/// <summary>
/// Window with an intro animation, an idle state and a close animation. The clips are played on the
/// window's own Animation: "&lt;ClassName&gt;IN" and "&lt;ClassName&gt;OUT" unless m_AnimIn / m_AnimOut are
/// set. A window without the Animation or the clip goes on at its next update.
/// </summary>
public class AnimWindow : Window
{
    public enum ANIM_IN
    {
        HUDWindowIN,
    }

    public string m_AnimIn;
    public string m_AnimOut;

    protected StateMachine m_SM;
    protected bool m_Enablecollider = false;

    private bool m_Closing = false;
    private bool m_FadeInDone = false;
    private bool m_FadeOutDone = false;
    private string m_PlayingClip;

    #region Unity methods
    protected virtual void Awake()
    {
        m_SM = new CommonStateMachine();
        m_SM.AddCallback((int)CommonStateMachine.State.Intro, StateMachine.CallbackType.LOAD, StateIntro_Enter);
        m_SM.AddCallback((int)CommonStateMachine.State.Intro, StateMachine.CallbackType.UPDATE, StateIntro_Update);
        m_SM.AddCallback((int)CommonStateMachine.State.Idle, StateMachine.CallbackType.LOAD, StateIdle_Enter);
        m_SM.AddCallback((int)CommonStateMachine.State.Idle, StateMachine.CallbackType.UPDATE, StateIdle_Update);
        m_SM.AddCallback((int)CommonStateMachine.State.Close, StateMachine.CallbackType.LOAD, StateClose_Enter);
        m_SM.AddCallback((int)CommonStateMachine.State.Close, StateMachine.CallbackType.UPDATE, StateClose_Update);
    }

    protected virtual void Start()
    {
        if (!m_Closing)
        {
            m_SM.SetState((int)CommonStateMachine.State.Intro);
        }
    }

    protected virtual void Update()
    {
        if (m_SM != null)
        {
            m_SM.OnUpdate();
        }
    }

    protected virtual void OnDestroy()
    {
    }
    #endregion

    #region States
    protected virtual void StateIntro_Enter()
    {
        OnFadeInStart();
        PlayClip(string.IsNullOrEmpty(m_AnimIn) ? GetType().Name + "IN" : m_AnimIn);
    }

    private void StateIntro_Update()
    {
        // A window may complete its fade-in itself (HUDWindow, BadgeUnlockedPopup); it is not repeated.
        if (m_FadeInDone || !IsClipPlaying())
        {
            if (!m_FadeInDone)
            {
                OnFadeInComplete();
            }
            if (!m_Closing)
            {
                m_SM.SetState((int)CommonStateMachine.State.Idle);
            }
        }
    }

    protected virtual void StateIdle_Enter()
    {
    }

    protected virtual void StateIdle_Update()
    {
    }

    private void StateClose_Enter()
    {
        OnFadeOutStart();
        PlayClip(string.IsNullOrEmpty(m_AnimOut) ? GetType().Name + "OUT" : m_AnimOut);
    }

    private void StateClose_Update()
    {
        if (!m_FadeOutDone && !IsClipPlaying())
        {
            m_FadeOutDone = true;
            OnFadeOutComplete();
        }
    }
    #endregion

    #region Fade callbacks
    public virtual void OnFadeInStart()
    {
    }

    public virtual void OnFadeInComplete()
    {
        m_FadeInDone = true;
    }

    public virtual void OnFadeOutStart()
    {
    }

    public virtual void OnFadeOutComplete()
    {
        Singleton<WindowsManager>.Instance.RemoveWindow(this);
    }

    /// <summary>
    /// Android back key on this window; returns true when the window handled it.
    /// </summary>
    public virtual bool OnBackButton()
    {
        return false;
    }
    #endregion

    public void CloseWindow()
    {
        CloseWindow(false);
    }

    /// <summary>
    /// Starts the close animation (skipped with i_Immediate); OnFadeOutComplete follows once it ends.
    /// </summary>
    public void CloseWindow(bool i_Immediate)
    {
        if (m_Closing)
        {
            return;
        }

        m_Closing = true;
        m_SM.SetState((int)CommonStateMachine.State.Close);

        if (i_Immediate)
        {
            if (animation != null)
            {
                animation.Stop();
            }
            m_FadeOutDone = true;
            OnFadeOutComplete();
        }
    }

    protected int GetDisplayIndex()
    {
        return m_DisplayIndex;
    }

    /// <summary>
    /// Leaves the level for the menus' scene; the loading screen then opens the level picker and
    /// takes the HUD away.
    /// </summary>
    protected void LoadLevelSelector()
    {
        // The level goes in this frame, before its update could lift the music's low-pass filter.
        Fabric.LowPassFilter l_Filter = FindObjectOfType<Fabric.LowPassFilter>();
        if (l_Filter != null)
        {
            l_Filter.SetParameterValue("CutoffFrequency", 22000.0f, 0.0f, 0.0f);
        }
        LoadingWindow.m_NextScreen = WindowID.ID.LevelSelectorWindow;
        LoadingWindow.m_SceneToLoad = SceneID.ID.Navigation.ToString();
        LoadingWindow.m_ScreenToRemove = WindowID.ID.HUDWindow;
        Application.LoadLevel(LoadingWindow.m_SceneToLoad);
        BGSkyWindow.Instance.FadeIn(WindowID.ID.LoadingWindow);
    }

    private void PlayClip(string i_Clip)
    {
        m_PlayingClip = null;
        if (animation != null && animation.Play(i_Clip))
        {
            m_PlayingClip = i_Clip;
        }
    }

    private bool IsClipPlaying()
    {
        return m_PlayingClip != null && animation != null && animation.IsPlaying(m_PlayingClip);
    }
}
