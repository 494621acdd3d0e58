/*
 * Event payload passed through EventServer with one refresh flag.
 */
using UnityEngine;

public class tagEntityGetAchieveMsgEvent : tagBaseEvent
{
    public bool bRefresh;
}
