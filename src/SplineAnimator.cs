using UnityEngine;

/// <summary>
/// This class provides the functionality to use the SuperSplines as
/// animation curves. Attach to a gameobject and assign a spline is enough.
/// The Object will follow the positioning of the Spline.
/// </summary>
[AddComponentMenu("SuperSplines/Animation/Regular Animator")]
public class SplineAnimator : MonoBehaviour
{
    /// <summary>
    /// Spline to use for animation
    /// </summary>
    public Spline spline;
    /// <summary>
    /// Timing offset
    /// </summary>
    public float offSet;
    /// <summary>
    /// Time already passed. you should pass deltaTime * speed to this
    /// </summary>
    public float passedTime;
    /// <summary>
    /// How to wrap the curve around. Can be WrapMode.Loop, WrapMode.Once or WrapMode.PingPong
    /// </summary>
    public WrapMode wrapMode = WrapMode.Once;
    /// <summary>
    /// Speed-factor. 1 is normal.
    /// </summary>
    public float speed = 1f;

    void Update()
    {
        // With speed 1 the whole 0..1 range takes one second. Speed 0.25 takes four.
        passedTime += Time.deltaTime*speed;
        // offSet shifts the start along the spline, e.g. 0.5 starts halfway.
        float val = WrapValue(passedTime + offSet, 0f, 1f, wrapMode);
        transform.position = spline.GetPositionOnSpline(val);
        transform.rotation = spline.GetOrientationOnSpline(val);

    }

    /// <summary>
    /// Once and ClampForever clamp, Default and Loop repeat, and PingPong bounces. For v = 1.25,
    /// Loop gives 0.25 and PingPong gives 0.75. Any other mode returns v unchanged, possibly
    /// outside the range.
    /// </summary>
    float WrapValue(float v, float start, float end, WrapMode wMode)
    {
        switch (wMode)
        {
            case WrapMode.Once:
            case WrapMode.ClampForever:
                return Mathf.Clamp(v, start, end);

            case WrapMode.Default:
            case WrapMode.Loop:
                return Mathf.Repeat(v, end - start) + start;

            case WrapMode.PingPong:
                return Mathf.PingPong(v, end - start) + start;
        }
        return v;
    }
}
