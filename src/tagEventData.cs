/*
 * One EventServer subscription: a numeric or string id, a callback, and a dead flag awaiting
 * removal.
 */
using UnityEngine;

public class tagEventData
{
    public int nEventId = -1;
    public string strEventId = string.Empty;
    public CallBackFuntion delFunction;
    public bool bDead = false;

    public delegate void CallBackFuntion(tagBaseEvent baseEvent);
}
