/*
 * Event payload passed through EventServer, holding one activity count.
 */
using UnityEngine;

public class tagEntityActivityActiveEvent : tagBaseEvent
{
    public int nActiveActivityNum;
}
