// Stand-in for NGUI's UIScrollView (NGUI 3.x): ResetPosition puts the view back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    [System.NonSerialized] Vector3 mStartPosition;
    [System.NonSerialized] bool mStarted;

    void Awake()
    {
        RecordStart();
    }

    void RecordStart()
    {
        if (!mStarted)
        {
            mStartPosition = transform.localPosition;
            mStarted = true;
        }
    }

    public void ResetPosition()
    {
        RecordStart();
        transform.localPosition = mStartPosition;
    }
}
