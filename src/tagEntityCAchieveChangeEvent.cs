/*
 * Event payload passed through EventServer with two boolean flags.
 */
using UnityEngine;

public class tagEntityCAchieveChangeEvent : tagBaseEvent
{
    public bool bOpen;
    public bool bShowTip;
}
