/// <summary>
/// Taken as soon as the player touches it.
/// </summary>
public class StarGem : Collectable
{
    protected override void Collide()
    {
        base.Collide();

        Collected();
    }
}
