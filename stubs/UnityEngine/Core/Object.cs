// Stand-in for UnityEngine.Object (Unity 4 engine API): name, instance id, Unity's null semantics for
// destroyed objects, Destroy/DestroyImmediate/DontDestroyOnLoad, Instantiate and FindObject(s)OfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextID;

        private readonly int m_InstanceID = ++s_NextID;
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get
            {
                Component l_Component = this as Component;
                return (object)l_Component != null && (object)l_Component.m_GameObject != null ? l_Component.m_GameObject.name : m_Name;
            }
            set
            {
                Component l_Component = this as Component;
                if ((object)l_Component != null && (object)l_Component.m_GameObject != null)
                {
                    l_Component.m_GameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public int GetInstanceID() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            Object l_Other = other as Object;
            if (other != null && (object)l_Other == null)
            {
                return false;
            }
            return this == l_Other;
        }

        public override int GetHashCode() { return m_InstanceID; }
        private static bool IsNull(Object i_Object) { return (object)i_Object == null || i_Object.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null || (object)y == null)
            {
                return IsNull(x) && IsNull(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        #region Destroy

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        /// <summary>
        /// allowDestroyingAssets is ignored and the call goes on as DestroyImmediate(obj); Unity
        /// refuses to destroy an asset this way unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject l_Object = target as GameObject;
            if ((object)l_Object == null && target is Component)
            {
                l_Object = ((Component)target).gameObject;
            }
            if (!IsNull(l_Object))
            {
                l_Object.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, true, position, rotation);
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] l_Found = Engine.FindObjects(type);
            return l_Found.Length > 0 ? l_Found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] l_Found = Engine.FindObjects(typeof(T));
            T[] l_Result = new T[l_Found.Length];
            Array.Copy(l_Found, l_Result, l_Found.Length);
            return l_Result;
        }

        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type); }

        #endregion
    }
}
