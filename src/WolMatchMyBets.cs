/*
 * Lists the player's bets. On each bets-data update from the football system, it destroys the old
 * rows and builds one WolMatchMyBetsBar per entry. Awake registers the update callback and Start
 * creates the row list. The close button only hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 显示该界面时显示玩家的投注信息
/// </summary>
public class WolMatchMyBets : BasePanel
{
    public GameObject GUI_Close;
    public WolMatchMyBetsBar GUI_Template;
    public GameObject GUI_Container;
    //===========================================

    private FootBallWolEntitySys mWolSys;
    private List<WolMatchMyBetsBar> mList;

	// Use this for initialization
	void Awake () 
    {
        mWolSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALL_WOL)
            as FootBallWolEntitySys;
        // The bets list has its own callback, so WolPanel keeps the match list's.
        mWolSys.onUpdateBetsDataCallback = OnUpdateDataCallback;
	}

    void Start()
    {
        mList = new List<WolMatchMyBetsBar>();
        UIEventListener.Get(GUI_Close).onClick = OnClickClose;
    }

    private void OnUpdateDataCallback()
    {
        // Old rows are disposed before rebuilding, so repeated updates do not stack duplicate
        // rows.
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].Dispose();
        }
        mList.Clear();
        List<WolMyBetsInfo> data = (Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALL_WOL) 
            as FootBallWolEntitySys).getMyBetsInfoList();
        for (int i = 0; i < data.Count;i++)
        {
            WolMyBetsInfo info = data[i];
            WolMatchMyBetsBar bar = (WolMatchMyBetsBar)Instantiate(GUI_Template);
            bar.transform.parent = GUI_Container.transform;
            bar.gameObject.SetActive(true);
            bar.transform.localScale = Vector3.one;
            // Rows step down 77 units, so the third entry sits at y = -154.
            bar.transform.localPosition = new Vector3(0, i * -77, 0);

            bar.SetData(info);

            mList.Add(bar);
        }
    }

    private void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
