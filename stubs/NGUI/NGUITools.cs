// Stand-in helper for NGUI's NGUITools (NGUI 3.x): only what the grid and table stand-ins share.
using System.Collections.Generic;
using UnityEngine;

internal static class NGUITools
{
    // The children of i_Parent whose objects are active, in sibling order.
    internal static List<Transform> ActiveChildren(Transform i_Parent)
    {
        List<Transform> l_Children = new List<Transform>();
        for (int i = 0; i < i_Parent.childCount; ++i)
        {
            Transform l_Child = i_Parent.GetChild(i);
            if (l_Child.gameObject.activeSelf)
            {
                l_Children.Add(l_Child);
            }
        }
        return l_Children;
    }
}
