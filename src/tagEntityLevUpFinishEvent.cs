/*
 * Event payload passed through EventServer carrying the integer curentLVL.
 */
using UnityEngine;

public class tagEntityLevUpFinishEvent : tagBaseEvent
{
    public int curentLVL;
}
