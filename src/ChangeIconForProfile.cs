/*
 * At Start, sets this object's UISprite to the current profile's button icon.
 */
using UnityEngine;

public class ChangeIconForProfile : MonoBehaviour
{
    private void Start()
    {
        GetComponent<UISprite>().spriteName = Singleton<ProfileManager>.Instance.IconButtonProfile;
    }
}
