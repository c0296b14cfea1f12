/// <summary>
/// Moon class defining the behaviour for Moon Boss
/// </summary>
public class Moon : Orbiter
{
    /// <summary>
    /// The moon never jumps; it only orbits and falls.
    /// </summary>
    protected override bool CheckJumpDown()
    {
        return false;
    }

    protected override bool CheckJumpPressed()
    {
        return false;
    }

    public override void OnCollisionEnter2D(UnityEngine.Collision2D i_Collision)
    {
        // Base first so a planet contact still sets the orbit.
        base.OnCollisionEnter2D(i_Collision);
        // Game Over for the player if touched
        if (i_Collision.gameObject.tag == "Player")
        {
            // Hit effect at the first contact point, returned to the pool after 1.5 seconds.
            UnityEngine.GameObject l_Object = PoolManager.Instance.GetObjectForType("fxMoon_Hit", i_Collision.contacts[0].point, UnityEngine.Quaternion.identity, false);
            l_Object.animation.Play();
            StartCoroutine(PoolManager.Instance.PoolObject(l_Object, 1.5f));
        }
    }
}
