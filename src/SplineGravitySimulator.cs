using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Gravity Animator")]
public class SplineGravitySimulator : MonoBehaviour
{
    /// <summary>
    /// Spline generating the gravity-field
    /// </summary>
    public Spline spline;

    /// <summary>
    /// With what constant the spline force should happen
    /// </summary>
    public float gravityConstant = 9.81f;

    /// <summary>
    /// Iterations for the closest point search on the spline
    /// </summary>
    public int iterations = 5;

    // attaches normal gravity off (needed for the sim)
    void Start()
    {
        // Built-in gravity is switched off so that only the pull toward the spline acts.
        rigidbody.useGravity = false;
    }

    // processes on a fixed update
    void FixedUpdate()
    {
        if (rigidbody == null || spline == null)
            return;
		
        // Gets the position of the body relative to the curve
        // and calculates the gravity accordingly
        //http://en.wikipedia.org/wiki/Newton's_law_of_universal_gravitation
        Vector3 closestPoint = spline.GetPositionOnSpline(spline.GetClosestPointParam(rigidbody.position, iterations, 0f, 1f, 0.01f));
        // Points from the body toward the nearest curve point, so the force attracts.
        Vector3 posDir = closestPoint - rigidbody.position;
        // d times |d|^-3 has size 1/|d|², so the pull follows an inverse square. At 2 units it is
        // a quarter of the pull at 1. Scaling by mass makes the acceleration independent of mass.
        Vector3 grav = posDir*Mathf.Pow(posDir.magnitude,-3f)*gravityConstant*rigidbody.mass;
        rigidbody.AddForce(grav);
    }
}
