/*
 * Event payload passed through EventServer with one started flag.
 */
using UnityEngine;

public class tagEntityCAuctionChangeEvent : tagBaseEvent
{
    public bool bStarted;
}
