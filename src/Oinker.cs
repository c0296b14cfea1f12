/*
 * Triggers the "explode" animation after random delays: Update counts a timer down and fires the
 * trigger at zero, and RestartAnim draws the next delay.
 */
using UnityEngine;

/// <summary>
/// Rideable vehicle that drives its own animation, looping sound and vanish effect. Awake caches
/// the renderer and collider. Start calls VehicleStart, which hides the player's shield effect and
/// starts the sound. VehicleEnd reverses both and plays a vanish, and DisableVehicle turns off the
/// collider before the base class raises the end event. SetRun and SetJump switch the animator
/// between running and jumping.
/// </summary>
public class Oinker : Vehicle
{
	public Animator m_Animator;
    public Animation m_Animation;
    public string[] m_DestroyTags;

    Renderer m_OinkerRenderer;
    Collider2D m_Collider;

    protected override void Awake()
    {
        base.Awake();

        // The renderer comes from the Animator's object, not from this one, and OnEnable depends
        // on it having been cached here.
        m_OinkerRenderer = m_Animator.renderer;
        m_Collider = GetComponent<Collider2D>();
    }

	protected void OnEnable()
	{
        m_OinkerRenderer.enabled = true;
	}

    protected override void Start()
    {
        base.Start();
        
        VehicleStart();
    }
    
    public override void VehicleStart()
    {
	    base.VehicleStart();
	    
	    RefManager.Instance.Player.EnableShieldFX(false);
	    
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.pu_gfk_oinker);
    }
    
    public override void VehicleEnd(bool i_Immediate)
    {
        base.VehicleEnd(i_Immediate);
        
        RefManager.Instance.Player.EnableShieldFX(true);
        
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.pu_gfk_oinker);
        
        // An immediate end plays the short vanish, disables at once and destroys after 0.2 s.
        // Otherwise DisableVehicle runs at 1.3 s, before destruction at 1.5 s.
        if (i_Immediate)
        {
            m_Animation.Play("fxVanish_Short");
            DisableVehicle();
            Destroy(gameObject, 0.2f);
        }
        else
        {
            m_Animation.Play("fxVanish");
            Invoke ("DisableVehicle", 1.30f);
            Destroy(gameObject, 1.5f);
        }
    }

    protected override void DisableVehicle()
    {
        // The collider is turned off before the base class raises OnVehicleEnd.
        m_Collider.enabled = false;
        base.DisableVehicle();
    }
    
    public void SetRun()
    {
        // The sound restarts only if it is not already playing, so repeated SetRun calls do not
        // stack it.
        if (!Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.pu_gfk_oinker))
        {
            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.pu_gfk_oinker);
        }

        m_Animator.SetBool("Run", true);
        m_Animator.SetBool("Jump", false);
    }

    public void SetJump()
    {
        // Jumping silences the sound, and the next SetRun starts it again.
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.pu_gfk_oinker);

        m_Animator.SetBool("Run", false);
        m_Animator.SetBool("Jump", true);
    }
}
