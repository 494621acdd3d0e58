/*
 * Event payload passed through EventServer with one free flag.
 */
using UnityEngine;

public class tagEntityMallFreeGoodEvent : tagBaseEvent
{
    public bool bFree;
}
