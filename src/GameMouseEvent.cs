/*
 * Turns presses on this object into actions on m_Object. Holding rotates it, each press toggles
 * back-and-forth or looping movement along m_Spline, and a Destroy press removes it. Presses add
 * the Player and InterObjs locks and releases remove them. Motion runs in FixedUpdate on a fixed
 * step that this class forces to zero while PhysicsManager's TimeScale is zero.
 */
using UnityEngine;

public class GameMouseEvent : BasePhysicsBody
{
    public enum EventType
	{
		Rotate,
		MoveOnSpline,
        Destroy
	}
	
	public EventType m_Type;
	public Transform m_Object;
	public Spline m_Spline;
	public float m_RotateSpeed;
	public float m_MoveSpeed;
	
	private bool m_Rotate;
	private bool m_Move;
    private float m_LastPosition;
	private float m_PercSpeed;

    private float m_Direction = 1;

	void Start()
	{
		gameObject.AddComponent<Rigidbody2D>();
		gameObject.rigidbody2D.isKinematic = true;
        
        m_AffectedByPhysicsTimeScale = false;

        if (m_Type == EventType.MoveOnSpline)
        {
            m_Rigidbody = m_Object.gameObject.AddComponent<Rigidbody2D>();
            m_Rigidbody.isKinematic = true;
            // Converts world speed into a spline-parameter step per fixed update. For example,
            // speed 2, length 10 and step 0.02 give 0.004. The value is computed once, so later
            // changes to speed, length or step are not picked up.
            m_PercSpeed = (m_MoveSpeed / m_Spline.Length) * GetFixedDeltaTime();
            m_Object.gameObject.layer = LayerMask.NameToLayer("DynamicObjects");
        }
	}
	
	void FixedUpdate()
	{
		if (m_Rotate)
		{
			m_Object.Rotate(Vector3.forward * m_RotateSpeed * GetFixedDeltaTime());
		}
		
		if (m_Move)
		{
			if (GetFixedDeltaTime() != 0.0f)
			{
				m_LastPosition += m_PercSpeed * m_Direction;
				
				// Past either end, a closed spline wraps (1.004 becomes 0.004), while an open one
				// reverses direction and clamps (1.004 becomes 1).
				if (m_LastPosition > 1.0f || m_LastPosition < 0)
				{
					if (m_Spline.autoClose)
                    {
						m_LastPosition = Mathf.Repeat(m_LastPosition, 1.0f);
                    }
					else
					{
						m_Direction *= -1;
						m_LastPosition = Mathf.Clamp01(m_LastPosition);
					}
				}
				
				Vector3 pos = m_Spline.GetPositionOnSpline(m_LastPosition);
				
				// Setting velocity to the distance divided by the step brings the kinematic body
				// to pos after one fixed step.
				m_Rigidbody.velocity = (Vector2)(pos - m_Object.position) / GetFixedDeltaTime();
			}
			else
			{
				// A zero step means paused time, so the object is stopped instead of dividing by
				// zero.
				m_Rigidbody.velocity = Vector2.zero;
			}
		}
	}
	
	void MultiMouseDown()
	{
		if (m_Object == null || InputLock.Locked(InputLock.LockType.All))
			return;

		InputLock.AddLock(InputLock.LockType.Player);
        InputLock.AddLock(InputLock.LockType.InterObjs);

		switch(m_Type)
		{
		case EventType.Rotate:
			m_Rotate = true;
			break;
		case EventType.MoveOnSpline:
            // Starts from the point nearest the target, so it goes on from where the move last stopped.
            m_LastPosition = m_Spline.GetClosestPointParam(m_Object.position, 0, 0f, 1f, 0.01f);
			m_Move = !m_Move;
			
			if (!m_Move)
			{
				m_Rigidbody.velocity = Vector2.zero;
			}
			
			break;
        case EventType.Destroy:
            GameObject.Destroy(m_Object.gameObject);
            break;
		}
	}

    void MultiMouseUp()
    {
        InputLock.RemoveLock(InputLock.LockType.Player);
        InputLock.RemoveLock(InputLock.LockType.InterObjs);

        switch(m_Type)
        {
            case EventType.Rotate:
                m_Rotate = false;
                break;
        }
    }
	
	protected override float GetFixedDeltaTime()
	{
		// Returns 0 whenever PhysicsManager's TimeScale is 0; FixedUpdate relies on this to halt
		// rotation and movement.
		return Singleton<PhysicsManager>.Instance.TimeScale != 0 ? base.GetFixedDeltaTime() : 0;
	}
	
	protected override float GetDeltaTime()
	{
		return Singleton<PhysicsManager>.Instance.TimeScale != 0 ? base.GetDeltaTime() : 0;
	}

}
