/*
 * Event payload with a player guid string, a skill id and a lock flag.
 */
using UnityEngine;

public class tagEntitySkillLockChangeEvent : tagBaseEvent
{
    public string nPlayerGuid;
    public int nSkillId;
    public bool bLock;
}
