using UnityEngine;

public class CollectableVehicle : Collectable
{
    /// <summary>
    /// Vehicle prefab; the player compares its clone's name with "&lt;name&gt;(Clone)".
    /// </summary>
    public GameObject m_ObjToSpawn;
}
