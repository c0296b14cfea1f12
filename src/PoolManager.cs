using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools keyed by prefab name. Objects it makes are named after their prefab, and a pooled object
/// waits inactive under the pool until it is taken again.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    public List<GameObject> m_Prefabs = new List<GameObject>();
    // Objects made for each prefab when the pool starts.
    public int m_StartAmount = 0;

    private Dictionary<string, List<GameObject>> m_Pools = new Dictionary<string, List<GameObject>>();

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    private void Start()
    {
        foreach (GameObject l_Prefab in m_Prefabs)
        {
            for (int i = 0; i < m_StartAmount; ++i)
            {
                PoolObject(CreateObject(l_Prefab));
            }
        }
    }

    public GameObject GetObjectForType(string i_PoolName, Vector3 i_Position, Quaternion i_Rotation, bool i_OnlyPooled)
    {
        GameObject l_Object = GetObjectForType(i_PoolName, i_OnlyPooled);
        if (l_Object != null)
        {
            l_Object.transform.position = i_Position;
            l_Object.transform.rotation = i_Rotation;
        }
        return l_Object;
    }

    /// <summary>
    /// Takes a pooled object, or unless i_OnlyPooled makes one from the prefab of that name.
    /// Returns it active at the scene root, or null when there is none.
    /// </summary>
    public GameObject GetObjectForType(string i_PoolName, bool i_OnlyPooled)
    {
        GameObject l_Object = null;
        List<GameObject> l_Pool;
        if (m_Pools.TryGetValue(i_PoolName, out l_Pool))
        {
            // Pooled objects may have been destroyed with a scene meanwhile.
            while (l_Object == null && l_Pool.Count > 0)
            {
                l_Object = l_Pool[l_Pool.Count - 1];
                l_Pool.RemoveAt(l_Pool.Count - 1);
            }
        }

        if (l_Object == null && !i_OnlyPooled)
        {
            GameObject l_Prefab = m_Prefabs.Find(p => p != null && p.name == i_PoolName);
            if (l_Prefab != null)
            {
                l_Object = CreateObject(l_Prefab);
            }
        }

        if (l_Object != null)
        {
            l_Object.transform.parent = null;
            l_Object.SetActive(true);
        }
        return l_Object;
    }

    public void PoolObject(GameObject i_Object)
    {
        if (i_Object == null)
            return;

        i_Object.SetActive(false);
        i_Object.transform.parent = transform;

        List<GameObject> l_Pool;
        if (!m_Pools.TryGetValue(i_Object.name, out l_Pool))
        {
            l_Pool = new List<GameObject>();
            m_Pools.Add(i_Object.name, l_Pool);
        }
        if (!l_Pool.Contains(i_Object))
        {
            l_Pool.Add(i_Object);
        }
    }

    public IEnumerator PoolObject(GameObject i_Object, float i_Delay)
    {
        yield return new WaitForSeconds(i_Delay);
        PoolObject(i_Object);
    }

    private GameObject CreateObject(GameObject i_Prefab)
    {
        GameObject l_Object = Instantiate(i_Prefab) as GameObject;
        l_Object.name = i_Prefab.name;
        return l_Object;
    }
}
