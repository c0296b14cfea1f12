/*
 * Registers itself with RefManager while it exists and reacts when an object tagged Player hits
 * it. It can hurt the player, and then pushes the player away or freezes them, depending on
 * m_Type. A freeze is undone only in OnCollisionExit2D, so a Freeze blocker depends on a matching
 * exit event for the same contact.
 */
using UnityEngine;

public class Blocker : MonoBehaviour 
{
    public enum Type
    {
		None,
        Push,
        Freeze   
    }

	public Type m_Type;
    public bool m_Damage;
    public bool m_DeactivateOnDamage;
    public float m_PushForce;
    public float m_PushTime = 0.75f;
    public FabricManagerID.SoundEvent m_HurtSoundID;
    public FabricManagerID.SoundEvent m_DestroyedSoundID;

    public Animation m_DestroyedFx;

	protected virtual void Start()
	{
		RefManager.Instance.RegisterBlocker(this);
	}

    private void OnDestroy()
	{
		// Skips unregistering when RefManager.Instance is null.
		if (RefManager.Instance != null)
		{
			RefManager.Instance.UnregisterBlocker(this);
		}
	}
	
	private void OnCollisionEnter2D(Collision2D i_Collision)
	{
		if (i_Collision.gameObject.tag == "Player")
		{
            // Damage is applied before the type reaction, so a Type.None blocker with m_Damage set
            // only hurts the player.
            if (m_Damage)
            {
                CauseDamage();
            }

			switch(m_Type)
			{
			case Type.Push:
				Vector3 pushDir = (RefManager.Instance.Player.transform.position - transform.position).normalized;

				// Tilts the direction from blocker to player toward the blocker's up axis by 0.2
				// and then renormalizes it. For example, a player directly to the right with up
				// (0,1) gives (1,0.2), about (0.98,0.196), which adds a slight lift.
				pushDir += transform.up * 0.2f;
                RefManager.Instance.Player.Push(gameObject, pushDir.normalized * m_PushForce, m_PushTime);
				break;
			case Type.Freeze:
				RefManager.Instance.Player.Freeze(gameObject);
				break;
			}
		}
	}
	
	private void OnCollisionExit2D(Collision2D i_Collision)
	{
		if (i_Collision.gameObject.tag == "Player")
		{
			switch(m_Type)
			{	
			case Type.Push:
				
				break;
			case Type.Freeze:
				RefManager.Instance.Player.Unfreeze();
				break;
			}
		}
	}

    /// <summary>
    /// Hurts the player with this object as the source, then plays m_HurtSoundID as a 2D sound.
    /// </summary>
    protected virtual void CauseDamage()
    {
        RefManager.Instance.Player.Hurt(gameObject);
        Singleton<FabricManager>.Instance.PlaySFX_2D(m_HurtSoundID);
    }

    private void DestroyObject()
    {
        if (m_DestroyedFx)
        {
            GameObject newGO = Singleton<PoolManager>.Instance.GetObjectForType(m_DestroyedFx.name, transform.position, Quaternion.identity, false);
            newGO.GetComponent<Animation>().Play();
        }

        Singleton<FabricManager>.Instance.PlaySFX_2D(m_DestroyedSoundID);

        Destroy(gameObject);
    }
}
