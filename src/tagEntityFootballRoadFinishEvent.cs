/*
 * Event payload passed through EventServer carrying one integer id.
 */
using UnityEngine;

public class tagEntityFootballRoadFinishEvent : tagBaseEvent
{
    public int nRunSid;
}
