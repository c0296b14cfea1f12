/*
 * Keeps the open windows in a list in the order they were pushed. PushWindow tags each new
 * window's Window component with its id, user, a fresh handle, layer and display index. The
 * GetWindow and RemoveWindow overloads search that list from its end, so the newest match wins.
 * Entries destroyed elsewhere are pruned before each search and before the back key is handled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens windows from their prefabs (a prefab is found by its name, the WindowID.ID name) under a
/// layer object, keeps the open ones and hands the Android back key to the top one.
/// </summary>
public class WindowsManager : Singleton<WindowsManager>
{
    public enum WindowEvent
    {
        WindowIsLoaded,
        WindowIsClosed,
    }

    public delegate void WindowCallback(WindowEvent i_Event, WindowID.ID i_ID, int i_User, GameObject i_Object);

    public List<GameObject> m_WindowPrefabs = new List<GameObject>();

    private List<Window> m_Windows = new List<Window>();
    private Dictionary<string, Transform> m_Layers = new Dictionary<string, Transform>();
    /// <summary>
    /// Starts at 1 because PushWindow returns 0 when no prefab is found, so 0 names no window.
    /// </summary>
    private uint m_NextHandle = 1;

    public override void Awake()
    {
        // Open windows (the sky, a loading screen) stay up while a scene loads.
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButton();
        }
    }

    #region Push
    /// <summary>
    /// The callback runs at once, after the window is listed, so it can already find that window
    /// with GetWindow. With no matching prefab, nothing is made and the callback is not called.
    /// </summary>
    public uint PushWindow(WindowID.ID i_ID, int i_User = 0, WindowCallback i_Callback = null, string i_Layer = "Windows", int i_DisplayIndex = 0)
    {
        GameObject l_Prefab = FindPrefab(i_ID);
        if (l_Prefab == null)
        {
            Debug.Log("WindowsManager: no prefab for " + i_ID);
            return 0;
        }

        GameObject l_Object = Instantiate(l_Prefab) as GameObject;
        l_Object.transform.parent = GetLayer(i_Layer);

        // A prefab without a Window component gets a plain one.
        Window l_Window = l_Object.GetComponent<Window>();
        if (l_Window == null)
        {
            l_Window = l_Object.AddComponent<Window>();
        }
        l_Window.m_WindowID = i_ID;
        l_Window.m_User = i_User;
        l_Window.m_Handle = m_NextHandle++;
        l_Window.m_Layer = i_Layer;
        l_Window.m_DisplayIndex = i_DisplayIndex;
        m_Windows.Add(l_Window);

        if (i_Callback != null)
        {
            i_Callback(WindowEvent.WindowIsLoaded, i_ID, i_User, l_Object);
        }

        return l_Window.m_Handle;
    }

    private GameObject FindPrefab(WindowID.ID i_ID)
    {
        // The enum name must match exactly: WindowID.ID.HUDWindow needs a prefab named HUDWindow.
        // The first match in the list wins.
        string l_Name = i_ID.ToString();
        foreach (GameObject l_Prefab in m_WindowPrefabs)
        {
            if (l_Prefab != null && l_Prefab.name == l_Name)
            {
                return l_Prefab;
            }
        }
        return null;
    }

    private Transform GetLayer(string i_Layer)
    {
        Transform l_Layer;
        // A layer whose object was destroyed counts as missing and is made again.
        if (!m_Layers.TryGetValue(i_Layer, out l_Layer) || l_Layer == null)
        {
            GameObject l_Object = new GameObject(i_Layer);
            l_Object.transform.parent = transform;
            l_Layer = l_Object.transform;
            m_Layers[i_Layer] = l_Layer;
        }
        return l_Layer;
    }
    #endregion

    #region Get
    public Window GetWindow(WindowID.ID i_ID)
    {
        return FindLast(l_Window => l_Window.m_WindowID == i_ID);
    }

    public Window GetWindow(WindowID.ID i_ID, int i_User)
    {
        return FindLast(l_Window => l_Window.m_WindowID == i_ID && l_Window.m_User == i_User);
    }

    public Window GetWindow(uint i_Handle)
    {
        return FindLast(l_Window => l_Window.m_Handle == i_Handle);
    }

    public Window GetWindow(uint i_Handle, int i_DisplayIndex)
    {
        return FindLast(l_Window => l_Window.m_Handle == i_Handle && l_Window.m_DisplayIndex == i_DisplayIndex);
    }

    private Window FindLast(System.Predicate<Window> i_Match)
    {
        // Windows destroyed from outside (scene change) are dropped here.
        m_Windows.RemoveAll(l_Window => l_Window == null);
        for (int i = m_Windows.Count - 1; i >= 0; --i)
        {
            if (i_Match(m_Windows[i]))
            {
                return m_Windows[i];
            }
        }
        return null;
    }
    #endregion

    #region Remove
    public void RemoveWindow(WindowID.ID i_ID)
    {
        RemoveWindow(GetWindow(i_ID));
    }

    public void RemoveWindow(WindowID.ID i_ID, int i_User)
    {
        RemoveWindow(GetWindow(i_ID, i_User));
    }

    /// <summary>
    /// A null window, as a failed lookup gives, does nothing. Destroy takes effect later in the
    /// frame, so the window leaves the list now to stop lookups from finding it.
    /// </summary>
    public void RemoveWindow(Window i_Window)
    {
        if (i_Window == null)
        {
            return;
        }
        m_Windows.Remove(i_Window);
        Destroy(i_Window.gameObject);
    }
    #endregion

    #region Back button
    /// <summary>
    /// Offers the back key to the open windows, newest first, the Popups layer before the others,
    /// until one handles it.
    /// </summary>
    private void OnBackButton()
    {
        m_Windows.RemoveAll(l_Window => l_Window == null);
        // A copy, so a handler that pushes or removes windows does not disturb the loop.
        List<Window> l_Windows = new List<Window>(m_Windows);
        // Pass 0 offers the key only to windows on the Popups layer and pass 1 to the rest, newest
        // first. Windows that are not an AnimWindow are skipped, and the first handler that
        // returns true ends both passes.
        for (int l_Pass = 0; l_Pass < 2; ++l_Pass)
        {
            for (int i = l_Windows.Count - 1; i >= 0; --i)
            {
                AnimWindow l_Window = l_Windows[i] as AnimWindow;
                if (l_Window != null && (l_Window.m_Layer == "Popups") == (l_Pass == 0) && l_Window.OnBackButton())
                {
                    return;
                }
            }
        }
    }
    #endregion
}
