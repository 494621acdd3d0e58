using UnityEngine;

/// <summary>
/// 计时器 of TimerManager: every delay milliseconds of game time one of its count runs passes;
/// once all runs have passed it is disposed and TimerManager drops it.
/// </summary>
public class Timer
{
    private long m_lDelay;
    private int m_nCount;
    private float m_fLastTime;

    public Timer(long delay, int count)
    {
        m_lDelay = delay;
        m_nCount = count;
        m_fLastTime = Time.time;
    }

    public bool isDispose()
    {
        return m_nCount <= 0;
    }

    public void update()
    {
        if ((Time.time - m_fLastTime) * 1000 >= m_lDelay)
        {
            m_fLastTime = Time.time;
            m_nCount--;
        }
    }
}
