public class Sticker : Collectable
{
}
