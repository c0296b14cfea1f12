// Stand-in for UnityEngine.ScriptableObject (Unity 4 engine API): data objects made by CreateInstance,
// which sends them Awake then OnEnable.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool m_OnEnableSent;

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type l_Type = l_Assembly.GetType(className, false);
                if (l_Type != null && typeof(ScriptableObject).IsAssignableFrom(l_Type))
                {
                    return CreateInstance(l_Type);
                }
            }
            Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
            return null;
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject l_Object = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Call(l_Object, "Awake", null, false);
            l_Object.m_OnEnableSent = true;
            Engine.Call(l_Object, "OnEnable", null, false);
            return l_Object;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
