public class SlowTime : PowerUp
{
}
