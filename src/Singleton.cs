using UnityEngine;

/// <summary>
/// One live instance per type: the first one to wake up, or one found in the scene, or a new
/// GameObject made on first use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance = null;
    private static bool m_HadInstance = false;

    /// <summary>
    /// Read in Awake, so a subclass must set it before base.Awake for it to count.
    /// </summary>
    protected static bool m_DontDestroyOnLoad = false;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
                if (m_Instance == null)
                {
                    GameObject l_Object = new GameObject(typeof(T).Name);
                    // Awake stores the new component as the instance.
                    m_Instance = l_Object.AddComponent<T>();
                }
                m_HadInstance = true;
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// True once an instance existed and has been destroyed, so teardown code can skip Instance
    /// instead of making a new one.
    /// </summary>
    public static bool IsDestroyed()
    {
        return m_HadInstance && m_Instance == null;
    }

    public virtual void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            // Keeps the first instance; the newcomer removes only itself.
            Destroy(this);
            return;
        }

        m_Instance = this as T;
        m_HadInstance = true;

        if (m_DontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
