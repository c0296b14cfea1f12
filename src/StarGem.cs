public class StarGem : Collectable
{
}
