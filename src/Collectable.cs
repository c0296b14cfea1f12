using UnityEngine;

/// <summary>
/// Pickup. OnCollide tells the player about a contact; Collected() takes the pickup and raises
/// OnCollected.
/// </summary>
public class Collectable : MonoBehaviour
{
    public delegate void CollectableEvent(Collectable i_Collectable);
    public static event CollectableEvent OnCollide;
    public static event CollectableEvent OnCollected;

    public virtual void Collected()
    {
        if (OnCollected != null)
        {
            OnCollected(this);
        }
    }
}
