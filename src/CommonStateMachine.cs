/// <summary>
/// The standard states of an animated window: intro animation, idle, close animation.
/// </summary>
public class CommonStateMachine : StateMachine
{
    public enum State
    {
        Intro,
        Idle,
        Close,
    }

    public CommonStateMachine()
    {
        AddState((int)State.Intro);
        AddState((int)State.Idle);
        AddState((int)State.Close);
    }
}
