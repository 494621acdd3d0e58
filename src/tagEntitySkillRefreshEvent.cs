/*
 * Event payload with a player guid string and old and new skill ids.
 */
using UnityEngine;

public class tagEntitySkillRefreshEvent : tagBaseEvent
{
    public string nPlayerGuid;
    public int nOldSkillId;
    public int nNewSkillId;
}
