/*
 * Keeps one owner's systems in registration order and fans each lifecycle call (tick, BackInit,
 * reconnection, Destory) out to all of them in that order. m_uType is the key: AddSystem refuses
 * null and any type already present, and GetSystem finds a match by linear search or returns null.
 * No system may add or remove entries during these loops, since List enumeration then throws
 * InvalidOperationException.
 */
using System.Collections.Generic;

// 系统服务
public class SystemMgr
{
    private List<BaseSystem> m_listSystem = new List<BaseSystem>();

    public SystemMgr()
    {
    }


    // 根据类型获取实体系统
    public BaseSystem GetSystem(uint uType)
    {
        if (m_listSystem.Count != 0)
        {
            foreach (BaseSystem pSystem in m_listSystem)
            {
				if (pSystem.m_uType == uType)
                {
                    return pSystem;
                }
            }
        }
        return null;
    }

    // 是否存在系统
    private bool IsExitSystem(uint uType)
    {
        if (m_listSystem.Count != 0)
        {
            foreach (BaseSystem pSystem in m_listSystem)
            {
				if (pSystem.m_uType == uType)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 添加系统
    public bool AddSystem(BaseSystem baseSystem)
    {
        if (baseSystem != null && !IsExitSystem(baseSystem.m_uType))
        {
            m_listSystem.Add(baseSystem);
            return true;
        }
        return false;
    }

    // 定时器
    public void UpdateTimer(float fdeltaTime)
    {
        if (m_listSystem.Count != 0)
        {
            foreach (BaseSystem pSystem in m_listSystem)
            {
                pSystem.OnTimer(fdeltaTime);
            }
        }
    }

    // 销毁 清理
    public void Destory()
    {
        if (m_listSystem.Count != 0)
        {
            foreach (BaseSystem pSystem in m_listSystem)
            {
                pSystem.Destory();
            }
            // Destory runs on every system before the list is emptied, so GetSystem returns null
            // afterwards.
            m_listSystem.Clear();
        }
    }

    // 归位
    public void BackInit()
    {
        if (m_listSystem.Count != 0)
        {
            foreach (BaseSystem pSystem in m_listSystem)
            {
                pSystem.BackInit();
            }
        }
    }

    /// <summary>
    /// An empty list counts as entered; a single system with m_bEnterGame false makes the result
    /// false.
    /// </summary>
    public bool CheckSysEnterGame()
    {
        foreach (BaseSystem pSystem in m_listSystem)
        {
            if (!pSystem.m_bEnterGame)
            {
                return false;
            }
        }
        return true;
    }

    public void OnReConnection()
    {
        foreach (BaseSystem pSystem in m_listSystem)
        {
            pSystem.OnReConnection();
        }
    }
}
