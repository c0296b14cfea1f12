/*
 * Runs the player's passage through a planet's crust, between its outer planet and an inner
 * planet. The gate toggles on a finger press and release, or when the player leaves orbit. A
 * collision with the open gate starts a timed flow, driven from Update by m_FlowStep and
 * m_StateTime. That flow disables the player, then starts a screen transition whose fade-in
 * callback moves the player to the other side, swaps the current gate and input colliders, and
 * sets the camera mode. m_PlayerInside records which side the player is on and chooses both the
 * path and the arrow effects.
 */
using UnityEngine;

public class HollowPlanet : MonoBehaviour
{
    public enum AllHollowPlanets
    {
        NONE = -1,
        World_01_Level_10_A = 0,
        World_01_Level_10_B = 1,
        World_01_Level_11 = 2,
        World_01_Level_14 = 3,
        World_02_Level_02 = 4,
        World_02_Level_03 = 5,
        World_02_Level_04 = 6,
        World_02_Level_09 = 7,
        World_02_Level_11 = 8,
        World_02_Level_13 = 9,
        World_03_Level_06 = 10,
        COUNT = 11,
    }

    public AllHollowPlanets m_HollowID;

    public Planet m_OutsidePlanet;

    public InsidePlanet m_InsidePlanet;

    public Collider2D m_InsideGate;

    public Collider2D m_OutsideGate;

    public Collider2D m_InsideInput;

    public Collider2D m_OutsideInput;

    public Animation m_EnterFX;

    public Animation m_ExitFX;

    public float m_GateOpenTime = 0.75f,
                 m_CrossCrustTime = 0.2f,
                 m_TimeOutTime = 0.5f,
                 m_FadeInTime = 2.0f,
                 m_ZoomOutTime = 2.2f;

    public Vector3 m_InsidePlanetOffset;

    private bool m_PlayerInside;
    private bool m_GateOpen;
    private bool m_CanActivateGate = true;

    private int m_CamDefaultCullingMask;

    private float m_StateTime;

    private Collider2D m_CurrentGate;
    private Collider2D m_CurrentInput;

    private Animation m_ArrowOutFX;
    private Animation m_ArrowInFX;

    private Player m_Player;

    private bool m_SelfLock;

    private enum FlowStep
    {
        None = -2,
        ExitSuccess = 0,
        ExitFadeIn = 1,
        InsideLoaded = 2,
        InsideFadeOut = 3,
        EnterOutside = 10,
        EnterFailed = 11,
        Refresh = 12
    }

    private FlowStep m_FlowStep = FlowStep.None;

    protected void Awake()
    {
        m_PlayerInside = false;
        m_CurrentGate = m_OutsideGate;
        m_CurrentInput = m_OutsideInput;
        DeactivateColliders();
        // The inner planet stays hidden until the player gets inside; its offset is applied once,
        // relative to its scene position.
        m_InsidePlanet.gameObject.SetActive(false);

        m_InsidePlanet.transform.position += m_InsidePlanetOffset;

        // Arrow effects come from the pool and are parented to each planet so they follow it; the
        // inner one is shrunk to a third.
        GameObject go = Singleton<PoolManager>.Instance.GetObjectForType("fxHollowPlanet_Poke", false);
        go.transform.SetParent(m_OutsidePlanet.transform, true);
        go.transform.localPosition = Vector3.zero;
        m_ArrowOutFX = go.animation;

        go = Singleton<PoolManager>.Instance.GetObjectForType("fxHollowPlanet_Exit", false);
        go.transform.SetParent(m_InsidePlanet.transform, true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one * 0.33f;
        m_ArrowInFX = go.animation;
    }

    private void Start()
    {
        m_Player = RefManager.Instance.Player;
    }

    private void Update()
    {
        // ExitSuccess and ExitFadeIn run after the player has just gone inside. After
        // m_CrossCrustTime the player is frozen and the camera zooms in; after a further
        // m_FadeInTime the screen transition starts.
        if(m_FlowStep == FlowStep.ExitSuccess)
        {
            if(Time.time - m_StateTime >= m_CrossCrustTime)
            {
                RefManager.Instance.Player.SetStatic();
                RefManager.Instance.Player.EnablePlayer(false);

                GameCamera.Instance.SetHollowPlanetZoom(m_OutsidePlanet.transform);

                m_FlowStep = FlowStep.ExitFadeIn;
                m_StateTime = Time.time;
            }
        }
        else if(m_FlowStep == FlowStep.ExitFadeIn)
        {
            if(Time.time - m_StateTime >= m_FadeInTime)
            {
                Singleton<ScreenTransition>.Instance.StartTransition(0.2f,0.2f,0.2f);
                // The handler unsubscribes itself when called, so only this fade moves the player.
                ScreenTransition.OnFadeInDone += OnBlackScreenFadeInDone;
                m_FlowStep = FlowStep.None;
            }
        }

        // EnterOutside and EnterFailed run after the player has just left the inside, waiting
        // m_TimeOutTime before the transition.
        if(m_FlowStep == FlowStep.EnterOutside)
        {
            if(Time.time - m_StateTime >= m_CrossCrustTime)
            {
                RefManager.Instance.Player.SetStatic();
                RefManager.Instance.Player.EnablePlayer(false);

                m_FlowStep = FlowStep.EnterFailed;
                m_StateTime = Time.time;
            }
        }
        else if(m_FlowStep == FlowStep.EnterFailed)
        {
            if(Time.time - m_StateTime >= m_TimeOutTime)
            {
                Singleton<ScreenTransition>.Instance.StartTransition(0.2f,0.2f,0.2f);
                ScreenTransition.OnFadeInDone += OnBlackScreenFadeInDone;
                m_FlowStep = FlowStep.None;
            }
        }

        // After coming back out, the player is released and the camera follows again once
        // m_CrossCrustTime has passed.
        if(m_FlowStep == FlowStep.Refresh)
        {
            if(Time.time - m_StateTime >= m_CrossCrustTime)
            {
                RefManager.Instance.Player.SetIdle();
                GameCamera.Instance.SetFollowPlayer();

                m_FlowStep = FlowStep.None;
            }
        }

        // An open gate closes itself as soon as the player is no longer orbiting either planet;
        // forcing is needed because PlayerOrbiting is false here.
        if(m_GateOpen && !PlayerOrbiting())
        {
            ActivateGate(true);
        }
    }

    private bool PlayerOrbiting()
    {
        return m_Player.PlanetOrbiting == m_OutsidePlanet || m_PlayerInside;
    }

    public void PressFinger()
    {
        // The lock is taken only when no other lock is held, and m_SelfLock records that this
        // object took it, so ReleaseFinger only removes its own lock.
        if(!InputLock.Locked() && PlayerOrbiting())
        {
            InputLock.AddLock(InputLock.LockType.All);
            m_SelfLock = true;
        }
    }

    public void ReleaseFinger()
    {
        if(m_SelfLock && PlayerOrbiting())
        {
            InputLock.RemoveLock(InputLock.LockType.All);
            m_SelfLock = false;

            ActivateGate(false);
        }
    }

    public void ActivateGate(bool i_Force)
    {
        // Toggling is refused while a flow step is running or during the 3 second cooldown after a
        // crossing.
        if(m_FlowStep == FlowStep.None && m_CanActivateGate)
        {
            if(PlayerOrbiting() || i_Force)
            {
                m_GateOpen = !m_GateOpen;
                m_CurrentGate.enabled = m_GateOpen;

                if(m_PlayerInside)
                {
                    m_ArrowInFX.Stop();
                    m_ArrowInFX.Play(m_GateOpen?"fxHollowPlanet_Exit_IDLE":"fxHollowPlanet_Exit_IN");
                }
                else
                {
                    m_ArrowOutFX.Stop();
                    m_ArrowOutFX.Play(m_GateOpen?"fxHollowPlanet_Poke_IN":"fxHollowPlanet_Poke_OUT");
                }
            }
        }
    }

    private void DeactivateColliders()
    {
        m_FlowStep = FlowStep.None;
        m_OutsideGate.enabled = false;
        m_InsideGate.enabled = false;
        m_CurrentInput.enabled = true;
    }

    public void PlayerCollided()
    {
        // Player.CrossCrust decides whether the collision counts; when it returns false nothing
        // changes.
        if(!RefManager.Instance.Player.CrossCrust())
        {
            return;
        }

        // Closes both gates and re-enables the input collider of the side being left; the flow
        // step this resets is set again just below.
        DeactivateColliders();

        m_GateOpen = false;

        m_PlayerInside = !m_PlayerInside;

        LevelManager.Instance.SetLowpassFilter(m_PlayerInside);

        m_FlowStep = m_PlayerInside ? FlowStep.ExitSuccess : FlowStep.EnterOutside;
        m_StateTime = Time.time;

        RefManager.Instance.Player.DropVehicle();

        if(m_PlayerInside)
        {
            m_EnterFX.Play();
            m_ArrowOutFX.Play("fxHollowPlanet_Poke_OUT");

            bool allDiscovered = Singleton<ProfileManager>.Instance.CurrentProfile.HollowPlanetDiscovered(m_HollowID);
            // The discovered result from the profile is passed on to the badge notification.
            Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.InnerSpace, allDiscovered);
        }
        else
        {
            m_ExitFX.Play();
            m_ArrowInFX.Play("fxHollowPlanet_Exit_OUT");

            m_InsidePlanet.PlayerExited();
        }
        
        m_CanActivateGate = false;
        // Invoke finds the method by name, so renaming AllowActivateGate breaks the cooldown
        // reset.
        Invoke("AllowActivateGate", 3.0f);
    }

    private void AllowActivateGate()
    {
        m_CanActivateGate = true;
    }

    /// <summary>
    /// Called once the screen is black, so the player can be moved and the inner planet shown or
    /// hidden out of sight.
    /// </summary>
    private void OnBlackScreenFadeInDone()
    {
        if(m_PlayerInside)
        {
            m_CurrentGate = m_InsideGate;
            m_CurrentInput = m_InsideInput;
            m_InsidePlanet.PlayerEntered();
            m_InsidePlanet.gameObject.SetActive(true);

            // The player is placed at the gate of the side that is now current, then given that
            // planet to orbit before being re-enabled.
            RefManager.Instance.Player.transform.position = m_CurrentGate.transform.position;
            RefManager.Instance.Player.PlanetOrbiting = m_InsidePlanet;

            RefManager.Instance.Player.EnablePlayer(true);
            RefManager.Instance.Player.SetIdle();

            GameCamera.Instance.SetHollowPlanetIdle(m_InsidePlanet.transform);
        }
        else
        {
            m_CurrentGate = m_OutsideGate;
            m_CurrentInput = m_OutsideInput;
            m_InsidePlanet.gameObject.SetActive(false);

            RefManager.Instance.Player.transform.position = m_CurrentGate.transform.position;
            RefManager.Instance.Player.PlanetOrbiting = m_OutsidePlanet;

            RefManager.Instance.Player.EnablePlayer(true);

            // The camera is placed zoomed in on the outer planet, and the Refresh step returns it
            // to following.
            GameCamera.Instance.SetZoomedHollowPlanet(m_OutsidePlanet.transform);

            m_FlowStep = FlowStep.Refresh;
            m_StateTime = Time.time;
        }

        ScreenTransition.OnFadeInDone -= OnBlackScreenFadeInDone;
    }
}
