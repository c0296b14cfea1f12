/*
 * Fades a sprite in to a solid colour, holds it, then fades it out again, driven by a state
 * machine. StartTransition stores the three durations, enters FadeIn and activates the object so
 * that Update can tick the machine each frame. FadeIn leads to Visible, Visible to FadeOut, and
 * FadeOut to Invisible, which deactivates the object again. The static events fire as the machine
 * leaves FadeIn and FadeOut, so every subscriber hears every transition.
 */
using UnityEngine;

public class ScreenTransition : Singleton<ScreenTransition>
{
    public delegate void BlackScreenEvent();
    public static event BlackScreenEvent OnFadeInDone = null;
    public static event BlackScreenEvent OnFadeOutDone = null;

    public Color m_FadeColor = Color.black;

    Color m_ClearColor;

    protected enum State
    {
        Invisible,
        Visible,
        FadeIn,
        FadeOut,
        Count
    };

    StateMachine m_SM;

    private Material m_Mat;

    public override void Awake()
    {
        base.Awake();

        m_Rend = this.renderer as SpriteRenderer;
        m_Rend.color = Color.clear;
        InitStateMachine();
        gameObject.SetActive(false);

        // The clear colour is the fade colour at zero alpha, so both lerps change only
        // transparency; it is taken once in Awake, so a later change of m_FadeColor keeps the old
        // clear RGB.
        m_ClearColor = m_FadeColor;
        m_ClearColor.a = 0;
    }

    void InitStateMachine()
    {
        m_SM = new StateMachine();
        m_SM.AddState((int)State.Invisible);
        m_SM.AddCallback((int)State.Invisible, StateMachine.CallbackType.LOAD, EnterInvisible);

        m_SM.AddState((int)State.Visible);
        m_SM.AddCallback((int)State.Visible, StateMachine.CallbackType.LOAD, EnterVisible);
        m_SM.AddCallback((int)State.Visible, StateMachine.CallbackType.UPDATE, UpdateVisible);

        m_SM.AddState((int)State.FadeIn);
        m_SM.AddCallback((int)State.FadeIn, StateMachine.CallbackType.LOAD, EnterFadeIn);
        m_SM.AddCallback((int)State.FadeIn, StateMachine.CallbackType.UPDATE, UpdateFadeIn);
        m_SM.AddCallback((int)State.FadeIn, StateMachine.CallbackType.UNLOAD, ExitFadeIn);

        m_SM.AddState((int)State.FadeOut);
        m_SM.AddCallback((int)State.FadeOut, StateMachine.CallbackType.LOAD, EnterFadeOut);
        m_SM.AddCallback((int)State.FadeOut, StateMachine.CallbackType.UPDATE, UpdateFadeOut);
        m_SM.AddCallback((int)State.FadeOut, StateMachine.CallbackType.UNLOAD, ExitFadeOut);

        m_SM.SetState((int)State.Invisible);
    }

    private float m_FadeInDuration;
    private float m_FadeOutDuration;
    private float m_VisibleDuration;

    private float m_StateTimeElapsed;
    private SpriteRenderer m_Rend;

    void Update()
    {
        m_SM.OnUpdate();
    }

    void EnterInvisible()
    {
        gameObject.SetActive(false);
    }

    void EnterFadeIn()
    {
        m_StateTimeElapsed = 0;
    }

    void UpdateFadeIn()
    {
        m_StateTimeElapsed += Time.deltaTime;
        // The ratio picks the blend: with a 0.5 s fade and 0.25 s elapsed, alpha is half; Clamp01
        // holds it at full once elapsed passes the duration.
        m_Rend.color = Color.Lerp(m_ClearColor, m_FadeColor, Mathf.Clamp01(m_StateTimeElapsed / m_FadeInDuration));
        if(m_StateTimeElapsed > m_FadeInDuration)
        {
            m_SM.SetState((int)State.Visible);
        }
    }

    void ExitFadeIn()
    {   
        // Runs as the machine leaves FadeIn, that is once the screen is fully covered.
        if ( OnFadeInDone != null )
        {
            OnFadeInDone();
        }
    }

    void EnterVisible()
    {
        m_StateTimeElapsed = 0;
    }

    void UpdateVisible()
    {
        m_StateTimeElapsed += Time.deltaTime;
        if(m_StateTimeElapsed > m_VisibleDuration)
        {
            m_SM.SetState((int)State.FadeOut);
        }
    }

    void EnterFadeOut()
    {
        m_StateTimeElapsed = 0;
    }

    void UpdateFadeOut()
    {
        m_StateTimeElapsed += Time.deltaTime;
        m_Rend.color = Color.Lerp(m_FadeColor, m_ClearColor, Mathf.Clamp01(m_StateTimeElapsed / m_FadeOutDuration));
        if(m_StateTimeElapsed > m_FadeOutDuration)
        {
            m_SM.SetState((int)State.Invisible);
        }
    }

    void ExitFadeOut()
    {
        if ( OnFadeOutDone != null )
        {
            OnFadeOutDone();
        }
    }

    /// <summary>
    /// Durations are in seconds; each phase ends on the first frame whose elapsed time exceeds its
    /// duration.
    /// </summary>
    public void StartTransition(float i_FadeInDuration, float i_FadeOutDuration, float i_VisibleDuration)
    {
        m_FadeInDuration = i_FadeInDuration;
        m_FadeOutDuration = i_FadeOutDuration;
        m_VisibleDuration = i_VisibleDuration;
        m_SM.SetState((int)State.FadeIn);
        // Activation comes after the state is set, since Update, and with it the fade, only runs
        // while the object is active.
        gameObject.SetActive(true);
    }
}
