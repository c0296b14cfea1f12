/*
 * Base for timed vehicles. Start raises the static OnVehicleStart event and copies m_Duration into
 * the timer. Update counts the timer down using PhysicsManager's delta time and calls
 * VehicleEnd(false) once it drops below zero. DisableVehicle raises OnVehicleEnd. Both events are
 * static, so subscribers hear every vehicle. Collisions are forwarded to the player.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour
{
    public delegate void VehicleEvent(Vehicle i_Vehicle);

    public static event VehicleEvent OnVehicleStart;
    public static event VehicleEvent OnVehicleEnd;
    
    public FabricManagerID.SoundEvent m_SoundActivatedID;
	public Vector3 m_PlayerRidingOffset;
    public float m_Duration;
    public float m_AnimDuration;
    public SpriteRenderer m_Renderer;
    public float m_DistFromPlanet = 1.0f;

    /// <summary>
    /// A negative value means not running, so Update does nothing until Start sets the duration.
    /// </summary>
    protected float m_VehicleTimeLeft = -1.0f;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        if (OnVehicleStart != null)
            OnVehicleStart(this);

        m_VehicleTimeLeft = m_Duration;
    }

    protected virtual void Update()
    {
        if (m_VehicleTimeLeft < 0.0f)
        {
            return;
        }

        m_VehicleTimeLeft -= Singleton<PhysicsManager>.Instance.DeltaTime;

        // After VehicleEnd is called, the timer stays negative, so it is not called again from
        // here.
        if (m_VehicleTimeLeft < 0.0f)
        {
            VehicleEnd(false);
        }
    }
	
    public virtual void VehicleEnd(bool i_Immediate)
    {
        
    }
	
	protected virtual void DisableVehicle()
	{
        if (OnVehicleEnd != null)
            OnVehicleEnd(this);
    }
    
	public virtual void VehicleStart()
	{
        Singleton<FabricManager>.Instance.PlaySFX_2D(m_SoundActivatedID);
    }

    public void FlipSprite(float i_Direction)
    {
        if (m_Renderer)
        {
            Vector3 scale = m_Renderer.transform.localScale;
            // The absolute value is taken first so only i_Direction sets the sign. Example: a
            // scale of 2 with direction −1 becomes −2.
            scale.x = Mathf.Abs(scale.x) * i_Direction;
            m_Renderer.transform.localScale = scale;
        }
    }

    protected void OnCollisionEnter2D(Collision2D i_Collision)
    {
        RefManager.Instance.Player.OnCollisionEnter2D(i_Collision);
    }

    protected void OnCollisionExit2D(Collision2D i_Collision)
    {
        RefManager.Instance.Player.OnCollisionExit2D(i_Collision);
    }
}
