/// <summary>
/// The level's sticker, taken as soon as the player touches it.
/// </summary>
public class Sticker : Collectable
{
    protected override void Collide()
    {
        base.Collide();

        Collected();
    }
}
