using UnityEngine;

// used to follow a point on a spline and to orient on it this point is closest to another defined by a transform
[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour
{
    public Spline spline;
    public Transform target;
    public float offset;
    public WrapMode wMode = WrapMode.Once;
    public int iterations = 5;
    public float diff = 0.5f;

    void Update()
    {
        // Does nothing until both target and spline are assigned.
        if (target == null || spline == null)
            return;
		
		// Follows the parameter of the spline point nearest the target, shifted by offset. An
		// offset of 0.1 runs a tenth of the range ahead. iterations is passed on to that search.
		float val = WrapValue(spline.GetClosestPointParam(target.position, iterations, 0f, 1f, 0.01f) + offset, 0f, 1f, wMode);
		transform.position = spline.GetPositionOnSpline(val);
		transform.rotation = spline.GetOrientationOnSpline(val);
    }

    float WrapValue (float v, float start, float end, WrapMode wMode) {
        switch (wMode) {
            case WrapMode.Once:
            case WrapMode.ClampForever:
                return Mathf.Clamp (v, start, end);

            case WrapMode.Default:
            case WrapMode.Loop:
                return Mathf.Repeat (v, end - start) + start;

            case WrapMode.PingPong:
                return Mathf.PingPong (v, end - start) + start;
        }
        return v;
    }
}
