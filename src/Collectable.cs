using UnityEngine;

/// <summary>
/// Pickup. A contact with the player raises OnCollide, and the player decides; Collected() takes the
/// pickup away and raises OnCollected.
/// </summary>
public class Collectable : MonoBehaviour
{
    public delegate void CollectableEvent(Collectable i_Collectable);
    public static event CollectableEvent OnCollide;
    public static event CollectableEvent OnCollected;

    protected virtual void OnTriggerEnter2D(Collider2D i_Collider)
    {
        if (i_Collider.tag == "Player")
        {
            Collide();
        }
    }

    protected virtual void Collide()
    {
        if (OnCollide != null)
        {
            OnCollide(this);
        }
    }

    public virtual void Collected()
    {
        if (OnCollected != null)
        {
            OnCollected(this);
        }

        gameObject.SetActive(false);
    }
}
