/*
 * Routes this object's 2D collision and trigger events to other GameObjects by method name. Each
 * of the six physics handlers scans the callback list and keeps only entries whose type and state
 * match that event and whose target is set. It also requires the entry's tag to be empty or to
 * equal the other object's tag. It then sends the entry's method name to the target. Several
 * matching entries each fire, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderEvent : MonoBehaviour
{
	[System.Serializable]
	public class CallbackInfo
	{
		public enum CollisionType
		{
			Collision,
			Trigger,
		}

		public enum CollisionState
		{
			Enter,
			Exit,
			Stay,
		}

		/// <summary>
		/// An empty tag matches any other object; a non-empty tag must equal the other object's tag
		/// exactly.
		/// </summary>
		public string m_Callback = string.Empty;
        public string m_CollisionTag = string.Empty;
        /// <summary>
        /// Target that receives the message; entries with this unset are skipped.
        /// </summary>
        public GameObject m_Object;
        public CollisionType m_CollisionType;
        public CollisionState m_CollisionState;
	}

	/// <summary>
	/// Checked in list order on every event; duplicate entries each send their message.
	/// </summary>
	public List<CallbackInfo> m_Callbacks = new List<CallbackInfo>();

    void OnCollisionEnter2D(Collision2D i_Collision)
    {
        foreach(var callback in m_Callbacks)
        {
            if(callback.m_CollisionType == CallbackInfo.CollisionType.Collision && callback.m_CollisionState == CallbackInfo.CollisionState.Enter && callback.m_Object != null)
            {
                // For collisions the tag is read from the GameObject that was hit.
                if(callback.m_CollisionTag == string.Empty || i_Collision.gameObject.tag == callback.m_CollisionTag)
                {
                    // SendMessage calls the named method on every script of the target and by
                    // default logs an error if none has it.
                    callback.m_Object.SendMessage(callback.m_Callback);
                }
            }
        }
    }

    void OnCollisionExit2D(Collision2D i_Collision)
    {
        foreach(var callback in m_Callbacks)
        {
            if(callback.m_CollisionType == CallbackInfo.CollisionType.Collision && callback.m_CollisionState == CallbackInfo.CollisionState.Exit && callback.m_Object != null)
            {
                if(callback.m_CollisionTag == string.Empty || i_Collision.gameObject.tag == callback.m_CollisionTag)
                {
                    callback.m_Object.SendMessage(callback.m_Callback);
                }
            }
        }
    }

    /// <summary>
    /// Stay handlers run every physics step while contact lasts, so matching entries fire
    /// repeatedly.
    /// </summary>
    void OnCollisionStay2D(Collision2D i_Collision)
    {
        foreach(var callback in m_Callbacks)
        {
            if(callback.m_CollisionType == CallbackInfo.CollisionType.Collision && callback.m_CollisionState == CallbackInfo.CollisionState.Stay && callback.m_Object != null)
            {
                if(callback.m_CollisionTag == string.Empty || i_Collision.gameObject.tag == callback.m_CollisionTag)
                {
                    callback.m_Object.SendMessage(callback.m_Callback);
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D i_Collider)
    {
        foreach(var callback in m_Callbacks)
        {
            if(callback.m_CollisionType == CallbackInfo.CollisionType.Trigger && callback.m_CollisionState == CallbackInfo.CollisionState.Enter && callback.m_Object != null)
            {
                // For triggers the tag comes from the other Collider2D itself.
                if(callback.m_CollisionTag == string.Empty || i_Collider.tag == callback.m_CollisionTag)
                {
                    callback.m_Object.SendMessage(callback.m_Callback);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D i_Collider)
    {
        foreach(var callback in m_Callbacks)
        {
            if(callback.m_CollisionType == CallbackInfo.CollisionType.Trigger && callback.m_CollisionState == CallbackInfo.CollisionState.Exit && callback.m_Object != null)
            {
                if(callback.m_CollisionTag == string.Empty || i_Collider.tag == callback.m_CollisionTag)
                {
                    callback.m_Object.SendMessage(callback.m_Callback);
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D i_Collider)
    {
        foreach(var callback in m_Callbacks)
        {
            if(callback.m_CollisionType == CallbackInfo.CollisionType.Trigger && callback.m_CollisionState == CallbackInfo.CollisionState.Stay && callback.m_Object != null)
            {
                if(callback.m_CollisionTag == string.Empty || i_Collider.tag == callback.m_CollisionTag)
                {
                    callback.m_Object.SendMessage(callback.m_Callback);
                }
            }
        }
    }
}
