/*
 * Moves a cloned sky object so it tracks the main camera across the span of planet positions,
 * producing parallax. Awake clones the sky prefab under this object and measures two bounding
 * rectangles, one for all "Planet"-tagged objects and one for the sky's sprites. It turns them
 * into start and end sky positions and places the sky at the start. Update then interpolates the
 * sky position from the camera position every frame. Each rectangle is packed in a Vector4 as w =
 * min x, x = max x, y = min y, z = max y.
 */
using UnityEngine;

public class PlanetParallax : MonoBehaviour
{
	public Transform m_ParallaxSky;
    public float m_StartPosPerc = 0.25f;
    public float m_EndPosPerc = 0.25f;
	
    Vector3 m_TempPos;
    Vector4 m_WorldLimits;
    Vector4 m_PositionLimits;
    Transform m_Camera;
    
    void Awake()
    {
        // After this line the field refers to the clone in the scene rather than the prefab.
        m_ParallaxSky = Instantiate(m_ParallaxSky, Vector3.zero, Quaternion.identity) as Transform;
        m_ParallaxSky.parent = transform;
        
        // This call must come after cloning, because FindSkyRect reads the clone's sprites. The
        // clone sits at the origin, so their positions are offsets from the sky's origin.
        PosFromParallax(FindWorldRect(), FindSkyRect());
        m_ParallaxSky.position = m_TempPos = new Vector3(m_PositionLimits.w, m_PositionLimits.y, 0);
        
        m_Camera = Camera.main.transform;
    }
    
    void Update ()
    {
		// Linear map: camera at the leftmost planet gives PositionLimits.w, at the rightmost gives
		// PositionLimits.x. With world 0..100 and camera at 25, the sky sits a quarter of the way.
		// If all planets share one x, the divisor is zero and the sky keeps its start on that axis.
		if (m_WorldLimits.x != m_WorldLimits.w)
			m_TempPos.x = m_PositionLimits.w + (m_PositionLimits.x - m_PositionLimits.w) * (1.0f - (m_WorldLimits.x - m_Camera.position.x) / (m_WorldLimits.x - m_WorldLimits.w));
		if (m_WorldLimits.z != m_WorldLimits.y)
			m_TempPos.y = m_PositionLimits.y + (m_PositionLimits.z - m_PositionLimits.y) * (1.0f - (m_WorldLimits.z - m_Camera.position.y) / (m_WorldLimits.z - m_WorldLimits.y));
		// The z value stays 0, as set in Awake.
		m_ParallaxSky.position = m_TempPos;
    }
    
    Vector4 FindWorldRect()
    {
        // The values ±9999 are sentinels. With no matching objects, the rectangle is returned with
        // them unchanged.
        Vector4 rect = new Vector4();
        rect.w = 9999;
        rect.x = -9999;
        rect.y = 9999;
        rect.z = -9999;
        
        GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
        foreach (GameObject p in planets)
        {
            if (p.transform.position.x < rect.w)
                rect.w = p.transform.position.x;
            if (p.transform.position.x > rect.x)
                rect.x = p.transform.position.x;
            
            if (p.transform.position.y < rect.y)
                rect.y = p.transform.position.y;
            if (p.transform.position.y > rect.z)
                rect.z = p.transform.position.y;
        }
        
        return rect;
    }
    
    Vector4 FindSkyRect()
    {
        Vector4 rect = new Vector4();
        rect.w = 9999;
        rect.x = -9999;
        rect.y = 9999;
        rect.z = -9999;
        
        // GetComponentsInChildren also includes a SpriteRenderer on the sky root itself.
        SpriteRenderer[] sprites = m_ParallaxSky.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer g in sprites)
        {
            if (g.transform.position.x < rect.w)
                rect.w = g.transform.position.x;
            if (g.transform.position.x > rect.x)
                rect.x = g.transform.position.x;
            
            if (g.transform.position.y < rect.y)
                rect.y = g.transform.position.y;
            if (g.transform.position.y > rect.z)
                rect.z = g.transform.position.y;
        }
        
        return rect;
    }
    
    void PosFromParallax(Vector4 i_WorldRect, Vector4 i_SkyRect)
    {
        m_WorldLimits = i_WorldRect;
        
        m_PositionLimits = new Vector4();
        // w and h are the half-width and half-height of the orthographic view.
        float w = Camera.main.aspect * Camera.main.orthographicSize;
        float h = Camera.main.orthographicSize;
        
        // Example: world min x is 0, the view is 16:9 with size 9 (so w = 16), and the percentage
        // is 0.25, giving 0 − 4. With the leftmost sprite at −10, adding 10 gives 6, so that
        // sprite lands at −4.
        m_PositionLimits.w = i_WorldRect.w - w * m_StartPosPerc + Mathf.Abs(i_SkyRect.w);
        // Mirrors the start position for the right edge, pulling back by the rightmost sprite's
        // offset.
        m_PositionLimits.x = i_WorldRect.x + w * m_EndPosPerc - Mathf.Abs(i_SkyRect.x);
        
        // The vertical limits use the same scheme with the half-height.
        m_PositionLimits.y = i_WorldRect.y - h * m_StartPosPerc + Mathf.Abs(i_SkyRect.y);
        m_PositionLimits.z = i_WorldRect.z + h * m_EndPosPerc - Mathf.Abs(i_SkyRect.z);
    }
}
