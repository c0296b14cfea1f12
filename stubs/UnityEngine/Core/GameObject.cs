// Stand-in for UnityEngine.GameObject (Unity 4 engine API): active state, tag, layer, components,
// component lookup, SendMessage/BroadcastMessage, the component shortcuts and the static Find family.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        internal bool m_Held;
        internal bool m_DontDestroyOnLoad;
        internal bool m_Destroying;
        private readonly Transform m_Transform;
        private string m_Tag = "Untagged";

        /// <summary>
        /// Any int is kept here; Unity's layer property accepts only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type l_Type in components)
            {
                AddComponent(l_Type);
            }
        }

        internal GameObject(string i_Name, bool i_Held)
        {
            name = i_Name;
            m_Held = i_Held;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.s_Objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored and then matched by CompareTag and FindGameObjectsWithTag; Unity
        /// instead gives an error for a tag that is not defined in its tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        #region Active state

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform l_Transform = m_Transform; (object)l_Transform != null; l_Transform = l_Transform.m_Parent)
                {
                    GameObject l_Object = l_Transform.m_GameObject;
                    if (!l_Object.m_ActiveSelf || l_Object.m_IsPrefab || l_Object.m_Held)
                    {
                        return false;
                    }
                }
                return !m_Destroyed;
            }
        }

        // Active by the activeSelf of this object and its parents only (prefab assets count as active).
        internal bool ActiveChain
        {
            get
            {
                for (Transform l_Transform = m_Transform; (object)l_Transform != null; l_Transform = l_Transform.m_Parent)
                {
                    if (!l_Transform.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsAsset
        {
            get
            {
                for (Transform l_Transform = m_Transform; (object)l_Transform != null; l_Transform = l_Transform.m_Parent)
                {
                    if (l_Transform.m_GameObject.m_IsPrefab)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value && !m_Destroyed)
            {
                m_ActiveSelf = value;
                Engine.RefreshTree(this);
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public Component GetComponent(Type type)
        {
            foreach (Component l_Component in m_Components)
            {
                if (type.IsInstanceOfType(l_Component))
                {
                    return l_Component;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component l_Component in m_Components)
            {
                if (l_Component.GetType().Name == type || l_Component.GetType().FullName == type)
                {
                    return l_Component;
                }
            }
            return null;
        }

        public Component GetComponentInChildren(Type type) { return Engine.Collect(this, type, true, false).FirstOrDefault(); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return Engine.Collect(this, type, false, true).ToArray(); }
        public T[] GetComponents<T>() { return Engine.Cast<T>(GetComponents(typeof(T))); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Engine.Collect(this, type, true, includeInactive).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform l_Transform = m_Transform; (object)l_Transform != null; l_Transform = l_Transform.m_Parent)
            {
                if (l_Transform.m_GameObject.ActiveChain)
                {
                    Component l_Found = l_Transform.m_GameObject.GetComponent(type);
                    if ((object)l_Found != null)
                    {
                        return l_Found;
                    }
                }
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        #endregion

        #region Messages

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options, false); }
        public void BroadcastMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, object parameter) { Engine.SendMessage(this, methodName, parameter, true, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options, true); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.SendMessage(this, methodName, parameter, true, options, true); }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            // The leading slash is trimmed, so "/Hand" is searched like "Hand" and can match a
            // child anywhere, whereas Unity takes a leading slash to mean the first name must be a
            // root object.
            string l_Path = name.TrimStart('/');
            int l_Slash = l_Path.IndexOf('/');
            foreach (GameObject l_Object in Engine.s_Objects)
            {
                if (!l_Object.activeInHierarchy)
                {
                    continue;
                }
                if (l_Slash < 0)
                {
                    if (l_Object.name == l_Path)
                    {
                        return l_Object;
                    }
                }
                else if ((object)l_Object.m_Transform.m_Parent == null && l_Object.name == l_Path.Substring(0, l_Slash))
                {
                    Transform l_Found = l_Object.m_Transform.Find(l_Path.Substring(l_Slash + 1));
                    if ((object)l_Found != null && l_Found.gameObject.activeInHierarchy)
                    {
                        return l_Found.gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] l_Found = FindGameObjectsWithTag(tag);
            return l_Found.Length > 0 ? l_Found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l_Found = new List<GameObject>();
            foreach (GameObject l_Object in Engine.s_Objects)
            {
                if (l_Object.m_Tag == tag && l_Object.activeInHierarchy)
                {
                    l_Found.Add(l_Object);
                }
            }
            return l_Found.ToArray();
        }

        #endregion
    }
}
