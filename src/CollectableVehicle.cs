using UnityEngine;

public class CollectableVehicle : Collectable
{
    /// <summary>
    /// Vehicle prefab, spawned on the player when taken; the player compares its clone's name with
    /// "&lt;name&gt;(Clone)".
    /// </summary>
    public GameObject m_ObjToSpawn;

    public override void Collected()
    {
        base.Collected();

        Instantiate(m_ObjToSpawn, RefManager.Instance.Player.transform.position, Quaternion.identity);
    }
}
