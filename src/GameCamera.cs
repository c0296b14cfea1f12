/*
 * Drives an orthographic camera through a small state machine. Each unpaused frame, Update runs
 * the handler for the current state, and public Set methods switch states from gameplay code such
 * as the hollow planet flow. Each handler moves a target position toward a focus point, then eases
 * the transform and orthographic size toward that target, so motion is smoothed twice. Following
 * the player adds a look-ahead in the direction of travel and keeps the view inside level borders
 * found by raycasts. The instance is exposed statically and cleared on destroy.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public Collider2D m_Border;

    public float m_MoveSpeed = 1.0f;
    public float m_MoveDamping = 0.15f;

    public float m_ZoomSpeed = 2.0f;
    public float m_ZoomInDamping = 0.25f;
    public float m_ZoomOutDamping = 0.5f;

    public float m_ExtPlanetMoveSpeed=0.5f;
    public float m_ExtPlanetZoomSpeed=1.5f;

    public float m_HollowPlanetZoomedIn=1.0f;
    public float m_HollowPlanetZoomedOut=10.0f;

    public float m_HeadingRightPos = 0.25f;
    public float m_HeadingLeftPos = -0.25f;
    public float m_HeadingUpPos = 0.25f;
    public float m_HeadingDownPos = -0.25f;

    public float m_StartHeadingUp = 10.0f;
    public float m_StartHeadingDown = -10.0f;

    private bool m_HeadingRight = true;
    private bool m_HeadingUp = true;

    private int m_Layermask;
    private float m_CameraWidth;
    private float m_CameraHeight;

    private float m_CameraZ = -50.0f;

    private float m_WantedSize;

    private float m_StartX;
    private float m_EndX;

    private enum State
    {
        None = 0,
        FollowPlayer,
        ExternalPlanet,
        Teleport,
        HollowPlanetZoom,
        HollowPlanetIdle,

        FocusPlanet,
    } private State m_State;

    private Vector2 m_AverageVelocity;
    private Vector3 m_CenterChosen;
    private Vector3 m_WantedPosition;

    private Camera m_Camera;
    private Player m_Player;
    private Transform m_FocusedPlanet;
    private Transform m_PlayerTrans;
    private Transform m_Transform;
    private Rigidbody2D m_PlayerBody;

    private static GameCamera m_Instance;

    public static GameCamera Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        m_Instance = this;
        m_Transform = transform;
        // The border is moved to the camera's parent so it stays fixed in the level instead of
        // moving with the camera.
        m_Border.transform.parent = m_Transform.parent;
        m_State = State.FollowPlayer;
    }

    void Start()
    {
        m_Camera = GetComponent<Camera>();
        m_Player = RefManager.Instance.Player;
        m_PlayerTrans = m_Player.transform;
        m_PlayerBody = m_Player.rigidbody2D;
        
        // The size at start is the normal zoom, which the follow, external-planet and focus states
        // return to; m_CameraWidth is the matching half-width.
        m_CameraHeight = m_Camera.orthographicSize;
        m_CameraWidth = m_Camera.orthographicSize * m_Camera.aspect;
        m_WantedSize = m_CameraHeight;
        
        // A bitmask with only the LevelBorder layer set, so the border raycasts ignore every other
        // collider.
        m_Layermask = (1 << LayerMask.NameToLayer("LevelBorder"));
        
        m_WantedPosition.x = m_PlayerTrans.position.x;
        m_WantedPosition.y = m_PlayerTrans.position.y;
        // The camera snaps to the player at start instead of easing in from its scene position.
        m_WantedPosition.z = m_CameraZ;
        m_Transform.position = m_WantedPosition;
    }

    private void OnDestroy()
    {
        m_Instance = null;
    }

    void Update()
    {
        if(LevelManager.Instance.IsPaused)
        {
            return;
        }

        switch(m_State)
        {

        case State.None:
            break;

        case State.FollowPlayer:
            UpdateFollowPlayer();
            break;

        case State.ExternalPlanet:
            UpdateExternalPlanet();
            break;

        case State.HollowPlanetIdle:
            break;

        case State.HollowPlanetZoom:
            UpdateHollowPlanetZoom();
            break;

        case State.Teleport:
            UpdateTeleport();
            break;

        case State.FocusPlanet:
            UpdateFocusPlanet();
            break;

        }
    }

    private void UpdateFollowPlayer()
    {
        // Moves halfway toward each new velocity every frame, smoothing out jitter before a
        // heading is chosen.
        m_AverageVelocity = (m_AverageVelocity+m_PlayerBody.velocity)/2.0f;
        // Heading is only updated off-planet and above a small speed, so while orbiting or nearly
        // still the previous look-ahead direction is kept.
        if(Mathf.Abs(m_AverageVelocity.x)>0.01f && !m_Player.OnPlanet())
        {
            m_HeadingRight = m_AverageVelocity.x>=0.0f;
        }
        if(Mathf.Abs(m_AverageVelocity.y)>0.01f && !m_Player.OnPlanet())
        {
            m_HeadingUp = m_AverageVelocity.y>=0.0f;
        }

        m_CenterChosen = m_Player.OnPlanet() ? m_Player.PlanetOrbiting.transform.position : m_PlayerTrans.position;
        // Vertical look-ahead applies only beyond the heading lines. With the defaults, a centre
        // at y 12 heading up gets 0.25 of the camera half-height, while a centre at y 5 gets none.
        float verticalOffset = m_CenterChosen.y>m_StartHeadingUp || m_CenterChosen.y<m_StartHeadingDown ? (m_HeadingUp?m_HeadingUpPos:m_HeadingDownPos) : 0.0f;
        float horizontalOffset = m_HeadingRight ? m_HeadingRightPos : m_HeadingLeftPos;
        m_WantedPosition = BoundCamera(m_CenterChosen, m_WantedPosition, horizontalOffset, verticalOffset);
        m_WantedPosition.z = m_CameraZ;

        // Eases the wanted size back to the normal zoom, undoing any hollow-planet zoom.
        m_WantedSize = Mathf.Lerp(m_WantedSize, m_CameraHeight, m_ZoomOutDamping);

        m_Transform.position = Vector3.Lerp(m_Transform.position, m_WantedPosition, Time.deltaTime * m_MoveSpeed);
        m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_WantedSize, Time.deltaTime * m_ZoomSpeed);
    }

    private Vector3 BoundCamera(Vector3 i_Center, Vector3 i_Wanted, float i_HorizontalOffset, float i_VerticalOffset)
    {
        Vector3 chosenPos = i_Center;

        // Each ray reaches 100 units, so a side with no border in range is left unbounded.
        RaycastHit2D ray = Physics2D.Raycast(chosenPos, Vector3.up, 100.0f,m_Layermask);
        bool hitUp = ray.collider!=null;
        float upPos = ray.point.y;
        ray = Physics2D.Raycast(chosenPos, Vector3.down, 100.0f,m_Layermask);
        bool hitDown = ray.collider!=null;
        float downPos = ray.point.y;
        ray = Physics2D.Raycast(chosenPos, Vector3.left, 100.0f,m_Layermask);
        bool hitLeft = ray.collider!=null;
        float leftPos = ray.point.x;
        ray = Physics2D.Raycast(chosenPos, Vector3.right, 100.0f,m_Layermask);
        bool hitRight = ray.collider!=null;
        float rightPos = ray.point.x;

        // When the player is outside the borders, an axis is tracked only if neither of its rays
        // hits, so the camera does not pull back toward the bordered area.
        if(!m_Player.m_OutsideBorders || (m_Player.m_OutsideBorders && !hitLeft && !hitRight))
        {
            float posx = chosenPos.x + m_CameraWidth * i_HorizontalOffset;
            // Clamping needs borders on both sides, because LimitToRange works on a closed
            // interval.
            if(hitLeft && hitRight)
            {
                posx = LimitToRange(posx,leftPos,rightPos,m_CameraWidth);
            }

            // Moves the wanted position only part of the way each frame, by m_MoveDamping.
            i_Wanted.x = Mathf.Lerp(i_Wanted.x,posx,m_MoveDamping);
        }

        if(!m_Player.m_OutsideBorders || (m_Player.m_OutsideBorders && !hitUp && !hitDown))
        {
            float posy = chosenPos.y + m_CameraHeight * i_VerticalOffset;
            if(hitUp && hitDown)
            {
                posy = LimitToRange(posy,downPos,upPos,m_CameraHeight);
            }

            i_Wanted.y = Mathf.Lerp(i_Wanted.y,posy,m_MoveDamping);
        }

        return i_Wanted;
    }

    /// <summary>
    /// i_Size is a half-extent. With borders at 0 and 30 and a half-width of 8, a wanted 5 becomes
    /// 8 and a wanted 27 becomes 22. If the borders are 10 apart, less than 16, the view centres at
    /// 5.
    /// </summary>
    private float LimitToRange(float i_Wanted, float i_Min, float i_Max, float i_Size)
    {
        if(i_Max - i_Min < i_Size * 2.0f)
        {
            i_Wanted = (i_Min+i_Max)/2.0f;
        }
        else if(i_Wanted - i_Size < i_Min)
        {
            i_Wanted = i_Min+i_Size;
        }
        else if(i_Wanted + i_Size > i_Max)
        {
            i_Wanted = i_Max-i_Size;
        }
        return i_Wanted;
    }

    private void UpdateExternalPlanet()
    {
        m_WantedPosition.x = Mathf.Lerp(m_WantedPosition.x, m_FocusedPlanet.position.x, m_MoveDamping);
        m_WantedPosition.y = Mathf.Lerp(m_WantedPosition.y, m_FocusedPlanet.position.y, m_MoveDamping);
        m_WantedPosition.z = m_CameraZ;

        m_WantedSize = m_CameraHeight;

        m_Transform.position = Vector3.Lerp(m_Transform.position, m_WantedPosition, Time.deltaTime * m_ExtPlanetMoveSpeed);
        m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_WantedSize, Time.deltaTime * m_ExtPlanetZoomSpeed);
    }

    private void UpdateTeleport()
    {
        // No look-ahead offsets apply here, and the move runs five times faster so the camera
        // catches up with the teleported player; zoom is left unchanged.
        m_WantedPosition = BoundCamera(m_PlayerTrans.position, m_WantedPosition, 0.0f, 0.0f);
        m_WantedPosition.z = m_CameraZ;

        m_Transform.position = Vector3.Lerp(m_Transform.position,m_WantedPosition,Time.deltaTime*m_MoveSpeed*5.0f);
    }

    private void UpdateHollowPlanetZoom()
    {
        m_WantedPosition.x = Mathf.Lerp(m_WantedPosition.x, m_FocusedPlanet.position.x, m_MoveDamping);
        m_WantedPosition.y = Mathf.Lerp(m_WantedPosition.y, m_FocusedPlanet.position.y, m_MoveDamping);
        m_WantedPosition.z = m_CameraZ;

        m_WantedSize = m_HollowPlanetZoomedIn;

        // Moves four times faster than when following, while zooming in on the planet.
        m_Transform.position = Vector3.Lerp(m_Transform.position, m_WantedPosition, Time.deltaTime * m_MoveSpeed*4.0f);
        m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_WantedSize, Time.deltaTime * m_ZoomSpeed);
    }

    private void UpdateFocusPlanet()
    {
        m_WantedPosition.x = Mathf.Lerp(m_WantedPosition.x, m_FocusedPlanet.position.x, m_MoveDamping);
        m_WantedPosition.y = Mathf.Lerp(m_WantedPosition.y, m_FocusedPlanet.position.y, m_MoveDamping);
        m_WantedPosition.z = m_CameraZ;
        m_WantedSize = m_CameraHeight;

        m_Transform.position = Vector3.Lerp(m_Transform.position, m_WantedPosition, Time.deltaTime * m_MoveSpeed);
        m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_WantedSize, Time.deltaTime * m_ZoomSpeed);
    }

    public void SetNone()
    {
        m_State = State.None;
    }

    public void SetFollowPlayer()
    {
        m_State = State.FollowPlayer;
    }

    public void SetExternalPlanet(bool i_Approach, Transform i_Planet = null)
    {
        // Requests are ignored during the hollow planet states so that flow keeps control of the
        // camera; passing false returns to following the player.
        if (m_State != State.HollowPlanetZoom && m_State != State.HollowPlanetIdle)
        {
            m_FocusedPlanet = i_Planet;
            m_State = i_Approach ? State.ExternalPlanet : State.FollowPlayer;
        }
    }

    public void SetHollowPlanetZoom(Transform i_HollowPlanet)
    {
        m_FocusedPlanet = i_HollowPlanet;
        m_State = State.HollowPlanetZoom;
    }

    public void SetHollowPlanetIdle(Transform i_HollowPlanet)
    {
        m_State = State.HollowPlanetIdle;
        // Snaps straight to the zoomed-out size and the planet centre. This state has no per-frame
        // update, so the camera stays there until another Set call.
        m_Camera.orthographicSize = m_HollowPlanetZoomedOut;
        m_Transform.position = new Vector3(i_HollowPlanet.position.x, i_HollowPlanet.position.y,m_CameraZ);
    }

    /// <summary>
    /// Snaps to the planet zoomed in and syncs the wanted position, so the next eased state starts
    /// from here; the state itself is left unchanged.
    /// </summary>
    public void SetZoomedHollowPlanet(Transform i_HollowPlanet)
    {
        m_Transform.position = new Vector3(i_HollowPlanet.position.x, i_HollowPlanet.position.y, m_CameraZ);
        m_WantedPosition = m_Transform.position;
        m_Camera.orthographicSize = m_HollowPlanetZoomedIn;
    }
    public void SetTeleportMode(bool i_Enable)
    {
        m_State = i_Enable ? State.Teleport : State.FollowPlayer;
    }

    public void SetFocusPlanet(Transform i_FocusPlanet)
    {
        m_FocusedPlanet = i_FocusPlanet;
        m_State = State.FocusPlanet;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.0f,0.647058824f,0.0f);
        // Draws the two vertical look-ahead thresholds across x -100 to 300 in the editor.
        Gizmos.DrawLine(new Vector3(-100.0f,m_StartHeadingUp), new Vector3(300.0f,m_StartHeadingUp));
        Gizmos.DrawLine(new Vector3(-100.0f,m_StartHeadingDown), new Vector3(300.0f,m_StartHeadingDown));

    }
}
