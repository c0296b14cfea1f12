/*
 * A scene-wide registry reached through a static Instance set in Awake and cleared in OnDestroy.
 * The player, planets and blockers register themselves here, and orbit code asks it which
 * attractor pulls an orbiter. An active tractor field overrides the planets for the player only
 * and keeps the player from going idle. Blocker colliders and the electric material's _ColorPower
 * are switched together.
 */
using System.Collections.Generic;
using UnityEngine;


public class RefManager : MonoBehaviour {
	public Material m_ElectricMaterial = null;
	public Material m_StarMaterial = null;

	public float m_ConstantPlanetGravity = 6;
	private Color m_Temp;


	private static RefManager m_Instance = null;
	public static RefManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	private void Awake()
	{
		m_Instance = this;
	}


	private void OnDestroy()
	{
		m_Instance = null;

		// Puts _ColorPower back to 1, the value ActivateBlockColliders uses while the colliders
		// are on.
		m_ElectricMaterial.SetFloat("_ColorPower", 1f);
	}

	// Registration
	private Player m_Player = null;
	public Player Player { get {return m_Player;} }
	public void RegisterPlayer(Player i_Player)
	{
		m_Player = i_Player;
	}


	private List<Planet> m_Planets = new List<Planet>();
	public void RegisterPlanet(Planet i_Planet)
	{
		m_Planets.Add(i_Planet);
	}

	private List<Blocker> m_AllBlockers = new List<Blocker>();
	public void RegisterBlocker(Blocker i_Blocker)
	{
		m_AllBlockers.Add(i_Blocker);
	}

	public void UnregisterBlocker(Blocker i_Blocker)
	{
		m_AllBlockers.Remove(i_Blocker);
	}

	// TractorField
	private TractorField m_ActivatedTractorField = null;

	/// <summary>
	/// Deactivating clears the field only if it is the active one, so turning off an old field does
	/// not cancel a newer one.
	/// </summary>
	public void ActivateTractorField(TractorField i_TractorField, bool i_Activate)
	{
		if(i_Activate)
		{
			m_ActivatedTractorField = i_TractorField;
		}
		else
		{
			if(m_ActivatedTractorField == i_TractorField)
			{
				m_ActivatedTractorField = null;
			}
		}
	}


	/// <summary>
	/// Returns the planet with the smallest distance minus reach, or null when no planet is
	/// registered.
	/// </summary>
	public Attractor NearestAttractor(Orbiter i_Orbiter, Vector3 i_OrbiterPos, float i_DistFromPlanet)
	{
		if(m_ActivatedTractorField != null && i_Orbiter is Player)
		{
			return m_ActivatedTractorField;
		}


		float BestDist = Mathf.Infinity;
		Attractor Result = null;

		for(int i=0; i<m_Planets.Count; ++i)
		{
			Planet Current = m_Planets[i];
			// Distances are compared to each planet's reach, so the nearest surface wins; e.g. radius
			// 2 and distance 5 give 3.
			float MinDist = Current.Radius + i_DistFromPlanet;
			float Dist = (i_OrbiterPos - Current.transform.position).magnitude;

			Dist -= MinDist;

			if(Dist < BestDist)
			{
				Result = Current;
				BestDist = Dist;
			}
		}

		return Result;
	}


	public bool CanBecomeIdle(Orbiter i_Orbiter)
	{
		// Non-player orbiters can always go idle. The player can go idle only while no tractor
		// field is active.
		return (m_ActivatedTractorField == null && i_Orbiter is Player) || !(i_Orbiter is Player);
	}

	public List<Planet> PlanetsInRect(Rect i_Rect)
	{
		List<Planet> Result = new List<Planet>();

        foreach (Planet _planet in m_Planets)
		{
            Vector3 pos = _planet.transform.position;
			// The rect is treated as centred on its x and y, with edges included. With x 0 and
			// width 10, it spans -5 to 5.
			if(pos.x >= i_Rect.x - i_Rect.width/2 && pos.x <= i_Rect.x + i_Rect.width/2 &&
			   pos.y >= i_Rect.y - i_Rect.height/2 && pos.y <= i_Rect.y + i_Rect.height/2)
			{
                Result.Add(_planet);
			}
		}

		return Result;
	}

	public void ActivateBlockColliders(bool i_State)
	{	
		foreach(Blocker Current in m_AllBlockers)
		{
			if(Current.m_DeactivateOnDamage)
			{
				// Only blockers with m_DeactivateOnDamage are switched. The material then drops to
				// 0.5 while their colliders are off.
				Current.collider2D.enabled = i_State;
			}
		}

        m_ElectricMaterial.SetFloat("_ColorPower", (i_State ? 1f : 0.5f));
	}
}
