/*
 * A field the player switches on by pressing. A press makes it RefManager's active tractor field,
 * adds the Player lock and puts the player into a fall. A release switches it off after
 * m_TimeDeactivate seconds unless another press comes first. Activation raises a static event that
 * switches off any other active field. The static m_FieldsActivated count keeps the shared
 * activate sound playing until no field is active. The static m_RecentFields list tracks
 * activation order for a badge.
 */
using UnityEngine;
using System.Collections.Generic;
public class TractorField : Attractor 
{
    public delegate void TractorFieldCallback(TractorField i_TractorField);
    public static event TractorFieldCallback m_TractorFieldActivated;
    public Animation m_Animation;
	public AnimationClip m_AnimActivate;
	public AnimationClip m_AnimDeactivated;

	public float m_TimeDeactivate = 2.0f;

	private bool m_Activated;
	private float m_PrevDelta;

    public static int m_FieldsActivated = 0;

    public static List<TractorField> m_RecentFields = new List<TractorField>();

	protected override void Awake()
	{
		base.Awake();

        // Every instance clears the shared list in Awake, so it starts empty when a set of fields
        // loads.
        m_RecentFields.Clear();

		m_Animation.Play(m_AnimDeactivated);

        m_TractorFieldActivated += OtherTractorFieldActivated;
	}

    private void OnDestroy()
    {
        m_TractorFieldActivated -= OtherTractorFieldActivated;

        DeactivateTractorField();
    }
	
	private void Update()
	{
		// A zero delta last frame followed by a positive one means time resumed, and the field is
		// switched off.
		if (m_PrevDelta == 0.0f && GetDeltaTime() > 0.0f)
		{
			DeactivateTractorField();
		}

		m_PrevDelta = GetDeltaTime();
	}

	private void MultiMouseDown()
	{
		if (InputLock.Locked(InputLock.LockType.All))
			return;

		// A press within the release delay keeps the field on, holding its lock and count once.
		CancelInvoke("DeactivateTractorField");
		if (!m_Activated)
		{
			InputLock.AddLock(InputLock.LockType.Player);
			m_FieldsActivated++;
		}
		RefManager.Instance.ActivateTractorField(this, true);

		RefManager.Instance.Player.SetFall();
		
		m_Animation.Play(m_AnimActivate);
		m_Activated = true;

        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ob_gfk_tractor_open);
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ob_gfk_tractor_activate);

        if (m_TractorFieldActivated != null)
            m_TractorFieldActivated(this);

        RefManager.Instance.Player.JumpStarted(false);

        CheckBadge();
	}

    private void CheckBadge()
    {
        if (m_RecentFields.Contains(this))
        {
            // Removes this field and every entry before it, so the list holds only fields
            // activated since this one's last turn. For example, [A,B,C] then B gives [C,B].
            m_RecentFields.RemoveRange(0, m_RecentFields.IndexOf(this) + 1);
        }

        m_RecentFields.Add(this);

        // Four distinct fields activated in a row bring the count to exactly 4.
        if (m_RecentFields.Count == 4)
        {
            Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Field_Frenzy, true);
        }
    }

	private void MultiMouseUp()
	{
		if (InputLock.Locked(InputLock.LockType.All))
			return;
		
		// A later press cancels this scheduled call by name.
		Invoke("DeactivateTractorField", m_TimeDeactivate);
	}

	private void DeactivateTractorField()
	{
        // Also runs when this field was not active, from OnDestroy and the unpause check; only an
        // active field gives back its count and lock.
        if (m_Activated)
        {
            m_FieldsActivated--;
            InputLock.RemoveLock(InputLock.LockType.Player);
        }

        // Guarded because this also runs from OnDestroy, when RefManager can be null.
        if (RefManager.Instance)
		    RefManager.Instance.ActivateTractorField(this, false);

        if (!Singleton<FabricManager>.IsDestroyed())
        {
            if (m_Activated)
                Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ob_gfk_tractor_close);

            // The shared activate sound stops only once the count reaches zero or below.
            if (m_FieldsActivated <= 0)
                Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.ob_gfk_tractor_activate);
        }
		
		m_Animation.Play(m_AnimDeactivated);
		m_Activated = false;
	}

    private void OtherTractorFieldActivated(TractorField i_TractorField)
    {
        // A null sender from DeactivateAllTractorFields matches every active field.
        if (i_TractorField != this && m_Activated)
        {
            CancelInvoke("DeactivateTractorField");
            DeactivateTractorField();
        }
    }

	public override float Gravity
	{
		get
		{
            // Gravity is zero while the player is inside Radius; outside, the Attractor's value
            // applies.
            if ((RefManager.Instance.Player.transform.position - transform.position).sqrMagnitude <= Radius * Radius)
			    return 0.0f;

            return base.Gravity;
		}
	}

    public static void DeactivateAllTractorFields()
    {
        if (m_TractorFieldActivated != null)
            m_TractorFieldActivated(null);
    }
}
