// Stand-in for UnityEngine.SendMessageOptions (Unity 4 engine API).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
