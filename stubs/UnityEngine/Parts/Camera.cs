// Stand-in for UnityEngine.Camera (Unity 4): an orthographic camera that keeps its size and aspect
// and converts between screen and world points; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        [SerializeField] float m_Aspect = -1f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera l_Camera in FindObjectsOfType<Camera>())
                {
                    if (l_Camera.enabled && l_Camera.gameObject.activeInHierarchy && l_Camera.gameObject.tag == "MainCamera")
                    {
                        return l_Camera;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; }
        }

        public void ResetAspect()
        {
            m_Aspect = -1f;
        }

        /// <summary>
        /// This stub uses orthographic math even when orthographic is false; Unity projects through
        /// the perspective frustum in that case.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 l_Pos = transform.position;
            float l_Scale = orthographicSize / (Screen.height * 0.5f);
            return new Vector3(l_Pos.x + (position.x - Screen.width * 0.5f) * l_Scale,
                l_Pos.y + (position.y - Screen.height * 0.5f) * l_Scale, l_Pos.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l_Pos = transform.position;
            float l_Scale = (Screen.height * 0.5f) / orthographicSize;
            return new Vector3(Screen.width * 0.5f + (position.x - l_Pos.x) * l_Scale,
                Screen.height * 0.5f + (position.y - l_Pos.y) * l_Scale, position.z - l_Pos.z);
        }
    }
}
