using UnityEngine;

public class ServerRequestManager : Singleton<ServerRequestManager>
{
    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    /// <summary>
    /// True while the device has a network connection of any kind.
    /// </summary>
    public bool IsNetAccessible
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
}
