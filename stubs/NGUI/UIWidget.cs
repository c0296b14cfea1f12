// Stand-in for NGUI's UIWidget (NGUI 3.x): keeps color, alpha, depth and size; draws nothing.
using UnityEngine;

/// <summary>
/// Setters only store the value; width and height accept any number, with no minimum.
/// </summary>
public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mDepth = 0;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }
}
