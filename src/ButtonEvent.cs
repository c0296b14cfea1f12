/*
 * Runs the EventDelegates in Callback_OnClick when this object gets an OnClick message.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonEvent : MonoBehaviour
{
    public List<EventDelegate> Callback_OnClick = new List<EventDelegate>();

    public bool m_ClickSound = true;

    public void OnClick()
    {
        EventDelegate.Execute(this.Callback_OnClick);
    }
}
