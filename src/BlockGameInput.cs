/*
 * Holds an all-input lock while pressed, adding it on press-down and removing it on release.
 */
using UnityEngine;

public class BlockGameInput : MonoBehaviour 
{
	
	public void OnPress( object i_Pressed)
  {
    if((bool)i_Pressed)
    {
      InputLock.AddLock(InputLock.LockType.All);
    }
    else
    {
      InputLock.RemoveLock(InputLock.LockType.All);
    }  
  }
}
