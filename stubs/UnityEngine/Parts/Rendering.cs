// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer, Material, Sprite, Font (Unity 4 rendering):
// nothing is drawn; renderers keep their state and materials keep their values; a renderer is visible while
// a camera's view holds its position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        // The stand-in's own: a material with no values but a white "_Color".
        public Material()
        {
            m_Colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float l_Value;
            m_Floats.TryGetValue(propertyName, out l_Value);
            return l_Value;
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color l_Value;
            m_Colors.TryGetValue(propertyName, out l_Value);
            return l_Value;
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_OwnsMaterial;
        public int sortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // Seen by any enabled camera: its orthographic view holds the renderer's position.
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                foreach (Camera l_Camera in Object.FindObjectsOfType<Camera>())
                {
                    // Only the renderer's position is tested, against an orthographic box, even
                    // for a perspective camera; in Unity, isVisible instead tells whether the
                    // renderer's bounds were inside any camera's view, the scene view included,
                    // when the last frame was culled.
                    Vector3 l_Offset = transform.position - l_Camera.transform.position;
                    if (l_Camera.enabled && l_Camera.gameObject.activeInHierarchy && Mathf.Abs(l_Offset.y) <= l_Camera.orthographicSize
                        && Mathf.Abs(l_Offset.x) <= l_Camera.orthographicSize * l_Camera.aspect)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // Like Unity, the first get gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial || m_Material == null)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material();
                    m_Material.name += " (Instance)";
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnsMaterial = true;
            }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                m_OwnsMaterial = false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }
}
