/*
 * Moves and turns the object along the spline over time, like the regular animator, and also tints
 * its material between red and blue by the spline's custom value at the same point.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(MeshRenderer))]
public class SplineAnimatorCustomValue : MonoBehaviour
{
    public Spline spline;
    public float offSet;
    public float passedTime;
    public WrapMode wrapMode = WrapMode.Once;
    public float speed = 1f;

    void Update()
    {
        passedTime += Time.deltaTime * speed;
        float val = WrapValue(passedTime + offSet, 0f, 1f, wrapMode);
        float customValue = spline.GetCustomValueOnSpline(val);
        transform.position = spline.GetPositionOnSpline(val);
        transform.rotation = spline.GetOrientationOnSpline(val);
        // A custom value of 0 gives red, 1 gives blue and 0.5 an even mix; values outside 0..1
        // push the colour past these ends.
        renderer.material.color = Color.red * (1f - customValue) + Color.blue * customValue;

    }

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
