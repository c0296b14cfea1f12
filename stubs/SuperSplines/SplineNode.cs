// Stand-in for SuperSplines' SplineNode: optional on a spline's node (child transform), carries its custom value.
using UnityEngine;

public class SplineNode : MonoBehaviour
{
    public float customValue;
}
