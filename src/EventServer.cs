/*
 * Keeps a list of event subscriptions, each pairing a numeric or string event id with a callback,
 * and calls the matching live callbacks when an event is fired. Unsubscribing only marks an entry
 * dead. FireEvent skips dead entries, and they are removed only when UpdateDeadPool runs, so list
 * indices stay stable during a fire. Init records an enum type that is stamped on every fired
 * event object, and the same event object is passed to each matching callback in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EventServer
{
    /// <summary>
    /// Copied into each fired event's enumType; it stays null until Init receives a non-null type.
    /// </summary>
    private System.Type m_enumType;
    private List<tagEventData> m_listEvent = new List<tagEventData>();
    public EventServer()
    {
    }
    ~EventServer()
    {
        UnSubscribeEventAll();
    }
    public void Init(Type enumType)
    {
        if (enumType != null)
        {
            m_enumType = enumType;
        }
    }
    public void SubscribeEvent(int nEventId, tagEventData.CallBackFuntion callbackFuction)
    {
        // Negative ids, null callbacks and an id-callback pair already in the list are ignored.
        // The pair check also counts entries marked dead, so re-subscribing after UnSubscribeEvent
        // has no effect until UpdateDeadPool removes the old entry.
        if (nEventId < 0)
        {
            return;
        }
        if (callbackFuction == null)
        {
            return;
        }
        if (IsExit(nEventId, callbackFuction))
        {
            return;
        }
        tagEventData data = new tagEventData();
        data.nEventId = nEventId;
        data.delFunction = callbackFuction;
        m_listEvent.Add(data);
    }

    /// <summary>
    /// String-id version, which ignores a null or empty id. Entries made here keep nEventId at -1,
    /// so the numeric overloads never match them.
    /// </summary>
    public void SubscribeEvent(string strEventId, tagEventData.CallBackFuntion callbackFuction)
    {
        if (string.IsNullOrEmpty(strEventId))
        {
            return;
        }
        if (callbackFuction == null)
        {
            return;
        }
        if (IsExit(strEventId, callbackFuction))
        {
            return;
        }
        tagEventData data = new tagEventData();
        data.strEventId = strEventId;
        data.delFunction = callbackFuction;
        m_listEvent.Add(data);
    }
    public void FireEvent(int nEventId, tagBaseEvent baseEvent)
    {
        if (m_listEvent.Count == 0)
        {
            return;
        }
        // The count is taken before the loop, so callbacks subscribed while firing are not called
        // in this pass. Unsubscribing during the pass only marks entries dead, which keeps the
        // indices valid.
        int nCount = m_listEvent.Count;
        for (int i = 0; i != nCount; i++)
        {
            tagEventData data = m_listEvent[i];
            if (data == null)
            {
                continue;
            }
            if (data.nEventId != nEventId)
            {
                continue;
            }
            if (data.bDead)
            {
                continue;
            }
            if (baseEvent != null)
            {
                // Only the numeric overload stamps nEventId on the event.
                baseEvent.nEventId = nEventId;
                baseEvent.enumType = m_enumType;
            }
            // A callback whose Target is null, as for a static method, is marked dead instead of
            // being called.
            if (data.delFunction != null && data.delFunction.Target != null)
            {
                data.delFunction(baseEvent);
            }
            else
            {
                data.bDead = true;
            }
        }
    }
    public void FireEvent(string strEventId, tagBaseEvent baseEvent)
    {
        if (m_listEvent.Count == 0)
        {
            return;
        }
        int nCount = m_listEvent.Count;
        for (int i = 0; i != nCount; i++)
        {
            tagEventData data = m_listEvent[i];
            if (data == null)
            {
                continue;
            }
            // Entries from the numeric overload keep an empty strEventId, so firing with an empty
            // string reaches them.
            if (data.strEventId != strEventId)
            {
                continue;
            }
            if (data.bDead)
            {
                continue;
            }
            if (baseEvent != null)
            {
                baseEvent.enumType = m_enumType;
            }
            if (data.delFunction != null && data.delFunction.Target != null)
            {
                data.delFunction(baseEvent);
            }
            else
            {
                data.bDead = true;
            }
        }
    }
    /// <summary>
    /// Marks only the first live entry matching both the id and the callback, then stops; nothing
    /// is removed from the list here.
    /// </summary>
    public void UnSubscribeEvent(int nEventId, tagEventData.CallBackFuntion callbackFuction)
    {
        if (m_listEvent.Count == 0)
        {
            return;
        }
        foreach (tagEventData data in m_listEvent)
        {
            if (data.nEventId == nEventId)
            {
                if (data.delFunction == callbackFuction)
                {
                    if (data.bDead == false)
                    {
                        data.bDead = true;
                        return;
                    }
                }
            }
        }
    }

    public void UnSubscribeEvent(string strEventId, tagEventData.CallBackFuntion callbackFuction)
    {
        if (m_listEvent.Count == 0)
        {
            return;
        }
        foreach (tagEventData data in m_listEvent)
        {
            if (data.strEventId == strEventId)
            {
                if (data.delFunction == callbackFuction)
                {
                    if (data.bDead == false)
                    {
                        data.bDead = true;
                        return;
                    }
                }
            }
        }
    }
    public void UpdateDeadPool()
    {
        if (m_listEvent.Count == 0)
        {
            return;
        }
        RemoveDeadData(m_listEvent);
    }
    /// <summary>
    /// Removes one dead entry, then restarts the scan from the beginning, because removing inside
    /// foreach would break the enumerator. This repeats until a pass finds no dead entry, and the
    /// return value is always null.
    /// </summary>
    private List<tagEventData> RemoveDeadData(List<tagEventData> list)
    {
        foreach (tagEventData child in list)
        {
            if (child.bDead)
            {
                list.Remove(child);
                return RemoveDeadData(list);
            }
        }
        return null;
    }
    private bool IsExit(int nEventId, tagEventData.CallBackFuntion callbackFuction)
    {
        if (m_listEvent.Count == 0)
        {
            return false;
        }
        foreach (tagEventData data in m_listEvent)
        {
            if (data.nEventId == nEventId)
            {
                if (data.delFunction == callbackFuction)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsExit(string strEventId, tagEventData.CallBackFuntion callbackFuction)
    {
        if (m_listEvent.Count == 0)
        {
            return false;
        }
        foreach (tagEventData data in m_listEvent)
        {
            if (data.strEventId == strEventId)
            {
                if (data.delFunction == callbackFuction)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Clears live and dead entries alike.
    /// </summary>
    public void UnSubscribeEventAll()
    {
        m_listEvent.Clear();
    }
}
