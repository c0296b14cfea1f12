// Stand-in for NGUI's EventDelegate (NGUI 3.x): a callback, or a method of a target found by name
// (any access, no parameters), as the inspector wires button events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Execute calls the callback if one is set. Otherwise it invokes the first parameterless instance
/// method of that name, searching from the target's type up through its bases. Exceptions pass
/// through unwrapped.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public MonoBehaviour target
    {
        get { return mTarget; }
        set { mTarget = value; }
    }

    public string methodName
    {
        get { return mMethodName; }
        set { mMethodName = value; }
    }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        for (Type l_Type = mTarget.GetType(); l_Type != null; l_Type = l_Type.BaseType)
        {
            MethodInfo l_Method = l_Type.GetMethod(mMethodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);
            if (l_Method != null)
            {
                l_Method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }
}
