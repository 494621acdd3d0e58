/*
 * Event payload passed through EventServer with one show flag.
 */
using UnityEngine;

public class tagEntityChatAddEvent : tagBaseEvent
{
    public bool bShow;
}
