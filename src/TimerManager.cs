/*
 * Keeps a list of Timer objects made through getTimer and advances each one whenever update is
 * called, dropping timers that report disposal. A static instance is created eagerly; manager()
 * returns it and re-creates it only if it was set to null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager
{
    List<Timer> timerList = new List<Timer>();
    public static TimerManager timerManager = new TimerManager();

    public TimerManager() { }

    public static TimerManager manager()
    {
        if (timerManager == null)
        {
            timerManager = new TimerManager();
        }
        return timerManager;
    }

    public void update()
    {
        for (int i = 0; i < timerList.Count; i++)
        {
            if (timerList[i].isDispose())
            {
                timerList.RemoveAt(i);
                // Stepping back keeps the element that shifted into slot i from being skipped.
                i--;
                continue;
            }
            timerList[i].update();
        }
    }

    public Timer getTimer(long delay, int count)
    {
        Timer tempTimer = new Timer(delay, count);
        timerList.Add(tempTimer);

        return tempTimer;
    }
}
