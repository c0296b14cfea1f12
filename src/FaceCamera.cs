/*
 * Sets the listed objects' rotation, or this object's when the list is empty, to the camera's
 * rotation whenever LookAtCamera is called.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    public Camera m_Camera;
    public GameObject[] m_GameObjects;

	public void LookAtCamera()
    {
        if(m_GameObjects.Length > 0)
        {
            foreach(var l_GameObject in m_GameObjects)
            {
                l_GameObject.transform.rotation = m_Camera.transform.rotation;
            }
        }
        else
        {
            transform.rotation = m_Camera.transform.rotation;
        }
    }
}
