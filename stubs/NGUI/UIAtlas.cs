// Stand-in for NGUI's UIAtlas (NGUI 3.x): only referenced as a type.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
