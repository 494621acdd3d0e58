/*
 * Shows a page of matches from the football system and pages through them by date, with buttons
 * for the bets list and for help. Awake registers a match-data callback that rebuilds the current
 * page, and OnDestroy removes it. Each page is anchored on the date of the first row shown, so
 * paging needs at least one row on screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 世界杯Panel
/// </summary>
public class WolPanel : BasePanel
{
    public WolMatchBar GUI_MatchBarTemplate;
    public Transform GUI_MatchBarContainer;
    public GameObject GUI_PagePrevious;
    public GameObject GUI_PageNext;
    public UILabel GUI_NowDate;
    public GameObject GUI_MyBetsBtn;
    public WolMatchMyBets GUI_MyBetsPanel;
    public GameObject GUI_HelpBtn;
    public GameObject GUI_HelpPanel;
    public GameObject GUI_HelpCloseBtn;

    private FootBallWolEntitySys mWolSys;

    private List<WolMatchBar> mList;

    // Use this for initialization
    void Awake()
    {
        mWolSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALL_WOL)
            as FootBallWolEntitySys;
        // The match list's callback (My bets has its own). It is cleared again in OnDestroy.
        mWolSys.onUpdateMatchDataCallback = onUpdateDataCallback;
    }

    void Start()
    {
        mList = new List<WolMatchBar>();
        
        UIEventListener.Get(GUI_PagePrevious).onClick = OnClickPreviousPage;
        UIEventListener.Get(GUI_PageNext).onClick = OnClickNextPage;
        UIEventListener.Get(GUI_MyBetsBtn).onClick = OnClickMyBets;
        UIEventListener.Get(GUI_HelpBtn).onClick = OnClickHelp;
        UIEventListener.Get(GUI_HelpCloseBtn).onClick = OnClickHelpClose;
    }

    private void OnDestroy()
    {
        mWolSys.onUpdateMatchDataCallback = null;
    }

    /// <summary>
    /// 点击上一页
    /// </summary>
    /// <param name="go"></param>
    private void OnClickPreviousPage(GameObject go)
    {
        updateData(-1);
    }

    /// <summary>
    /// 点击下一页
    /// </summary>
    /// <param name="go"></param>
    private void OnClickNextPage(GameObject go)
    {
        updateData(1);
    }

    /// <summary>
    /// 我的投注
    /// </summary>
    /// <param name="go"></param>
    private void OnClickMyBets(GameObject go)
    {
        // The system is told first and the panel is shown after. WolMatchMyBets builds its rows
        // only from its update callback.
        mWolSys.ShowMyBetsPanel();
        GUI_MyBetsPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 帮助
    /// </summary>
    /// <param name="go"></param>
    void OnClickHelp(GameObject go)
    {
        GUI_HelpPanel.SetActive(true);
    }

    /// <summary>
    /// 点击帮助关闭按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickHelpClose(GameObject go)
    {
        GUI_HelpPanel.SetActive(false);
    }

    /// <summary>
    /// 数据更新回调
    /// </summary>
    private void onUpdateDataCallback()
    {
        updateData(0);
    }

    /// <summary>
    /// 更新数据，参数：0当前  -1上一页  1下一页
    /// </summary>
    /// <param name="type"></param>
    private void updateData(int type)
    {
        List<WolMatchInfo> data; 
        // 0 loads the matches nearest the current time. ±1 pages from the first row's date,
        // passing true for the next page and false for the previous one.
        if (type == 0)
        {
            data = mWolSys.getNearestMatchInfoList(DateTime.Now);
        }
        else
        {
            // With no rows there is no date to page from, so paging does nothing.
            if (mList.Count == 0)
            {
                return;
            }
            data = mWolSys.getNearestMatchInfoList(Utils.GetTime(mList[0].data.dateTime), type == 1);
        }

        // A null result leaves the current rows and date untouched.
        if (data == null)
        {
            return;
        }
        // Old rows are destroyed before new ones are added, so mList holds only the rows on
        // screen.
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].Dispose();
        }
        mList.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            WolMatchInfo info = data[i];
            WolMatchBar bar = (WolMatchBar)Instantiate(GUI_MatchBarTemplate);
            bar.transform.parent = GUI_MatchBarContainer;
            bar.gameObject.SetActive(true);
            bar.transform.localScale = Vector3.one;
            // Rows step down 117 units, so the fourth match sits at y = -351.
            bar.transform.localPosition = new Vector3(0, i * -117, 0);

            bar.SetData(info, i);

            mList.Add(bar);
        }

        // The date label follows the first row, the same row that paging uses as its anchor.
        GUI_NowDate.text = Utils.GetTime(mList[0].data.dateTime).ToString("yyyy/MM/dd");
    }
}
