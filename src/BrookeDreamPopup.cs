/*
 * Popup whose Close and Get It buttons both just close it.
 */
using UnityEngine;

public class BrookeDreamPopup : AnimWindow
{
    public void OnClick_Close()
    {
        CloseWindow(false);
    }

    public void OnClick_GetIt()
    {
        CloseWindow(false);
    }
}
