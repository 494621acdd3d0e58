/*
 * Runs periodic callbacks. Objects derived from ITimer subscribe to a lazily created shared
 * TimerMgr with an interval. Each UpdateTime first purges entries flagged dead, then calls OnTimer
 * on every entry whose interval has elapsed on Unity's game clock. Unsubscribing only flags an
 * entry, so it is removed at the next update. Utils converts Unix seconds to local time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ITimer函数调用基类
/// </summary>
public class ITimer
{
    /// <summary>
    /// Set by UnSubscribeTimer. The entry stays in the list until UpdateDeadPool removes it.
    /// </summary>
    public bool m_bTimerDead;
    public float m_fLastUpdateTime;
    /// <summary>
    /// Interval in game-time seconds; 0 fires on every UpdateTime.
    /// </summary>
    public float m_fTimer;

    public ITimer()
    {
    }

    public virtual void OnTimer(float fdeltaTime)
    {
    }
}


/// <summary>
/// 计时器
/// </summary>
public class TimerMgr
{
    private List<ITimer> m_listTimer;

    private static TimerMgr g_Mgr = null;

    public static TimerMgr GetSingel()
    {
        if (g_Mgr == null)
        {
            g_Mgr = new TimerMgr();
            // Init creates the list, which every other member dereferences.
            g_Mgr.Init();
        }
        return g_Mgr;
    }

    public TimerMgr()
    {
    }

    /// <summary>
    /// 初始化计时器
    /// </summary>
    private void Init()
    {
        if (m_listTimer == null)
        {
            m_listTimer = new List<ITimer>();
        }
    }

    public void UpdateTime(float fdeltaTime)
    {
        //检测死亡
        UpdateDeadPool();

        // Iterates a copy so OnTimer callbacks can subscribe without breaking the enumeration.
        foreach (ITimer entry in m_listTimer.ToArray())
        {
            // With interval 2 and last fire at 10.0, it fires once Time.time reaches 12.0. The new
            // base is the actual current time, so lateness is not carried forward.
            if (UnityEngine.Time.time - entry.m_fLastUpdateTime >= entry.m_fTimer)
            {
                entry.m_fLastUpdateTime = UnityEngine.Time.time;
                entry.OnTimer(fdeltaTime);
            }
        }
    }

    /// <summary>
    /// 订阅计时器
    /// </summary>
    public void SubscribeTimer(ITimer timer, float fTimer)
    {
        // A timer still in the list counts as present even if it is flagged dead. Subscribing it
        // again is then ignored, and it is still purged at the next update.
        if (timer != null && !IsExit(timer))
        {
            timer.m_bTimerDead = false;
            timer.m_fTimer = fTimer;
            timer.m_fLastUpdateTime = UnityEngine.Time.time;
            m_listTimer.Add( timer );
        }
    }

    /// <summary>
    /// 取消订阅
    /// </summary>
    public void UnSubscribeTimer(ITimer timer)
    {
        if (m_listTimer.Count == 0)
        {
            return;
        }

        foreach (ITimer entry in m_listTimer)
        {
            if(entry == timer)
            {
                entry.m_bTimerDead = true;
            }
        }
    }

    /// <summary>
    /// 取消所有订阅
    /// </summary>
    public void UnSubscribeAllTimer()
    {
        if (m_listTimer.Count == 0)
        {
            return;
        }

        m_listTimer.Clear();
    }


    #region - 内部函数

    private bool IsExit(ITimer timer)
    {
        if (m_listTimer.Count == 0)
        {
            return false;
        }

        foreach (ITimer entry in m_listTimer)
        {
            if (entry == timer)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 更新死亡列表
    /// </summary>
    public void UpdateDeadPool()
    {
        //跳出
        if (m_listTimer.Count == 0)
        {
            return;
        }

        RemoveDeadData(m_listTimer);
    }

    /// <summary>
    /// 移除死亡列表
    /// </summary>
    private List<ITimer> RemoveDeadData(List<ITimer> list)
    {
        foreach (ITimer entry in list)
        {
            if (entry.m_bTimerDead)
            {
                // Removing ends this enumeration, so the method recurses to rescan. Each call
                // removes one dead entry.
                list.Remove(entry);
                return RemoveDeadData(list);
            }
        }

        return null;
    }

    /// <summary>
    /// 毁灭
    /// </summary>
    public void Destory()
    {
        if (g_Mgr != null)
        {
            g_Mgr.UnSubscribeAllTimer();
            // Clearing the static makes the next GetSingel build a fresh manager.
            g_Mgr = null;
        }
    }

    #endregion
}


public static class Utils
{
    //时间戳转时间
    public static DateTime GetTime(int timeStamp)
    {

        // The offset is added to the UTC epoch and the result is converted to local time.
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Appending seven zeros turns seconds into 100-nanosecond ticks. For example, 60 becomes
        // 600000000 ticks, one minute.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow).ToLocalTime();
    }


}
