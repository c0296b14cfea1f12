/*
 * A base planet that registers with RefManager in Start. When marked as the last planet, it takes
 * a pooled EndLevel object at its position, sets it up from Radius, and returns it to the pool on
 * destroy unless the PoolManager is already destroyed. Two helpers switch GameCamera's
 * external-planet mode on and off.
 */
using UnityEngine;

public class Planet : Attractor
{
	public bool m_LastPlanet;
	
	private GameObject m_Friends;
	
	protected virtual void Start()
	{
		RefManager.Instance.RegisterPlanet(this);
		
		if (m_LastPlanet)
		{
			m_Friends = Singleton<PoolManager>.Instance.GetObjectForType("EndLevel", transform.position, Quaternion.identity, false);
			m_Friends.GetComponent<EndLevel>().SetupFriends(Radius);
		}
	}
	
	protected virtual void OnDestroy()
	{
		if (m_LastPlanet && !Singleton<PoolManager>.IsDestroyed())
		{
			Singleton<PoolManager>.Instance.PoolObject(m_Friends);
		}
	}
	
	public override void ArrivedOnPlanet()
	{
		
	}
	
	public virtual float SpeedMod
	{
		get{ return 1.0f;}
	}
	
	public void ApproachExternalPlanet()
	{
		GameCamera.Instance.SetExternalPlanet(true, transform);
	}
	
	public void LeaveExternalPlanet()
	{
		GameCamera.Instance.SetExternalPlanet(false, null);
	}
}
