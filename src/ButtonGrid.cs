using UnityEngine;

/// <summary>
/// Grid the scroll view's items are parented to.
/// </summary>
public class ButtonGrid : MonoBehaviour
{
}
