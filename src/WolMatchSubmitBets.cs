/*
 * Lets the player pick an outcome and a currency for one match, set the stake, and submit it to
 * the football system. WolMatchBar opens the panel through Show, which fills in teams, handicap
 * and odds, then calls updateMoney to load the stake limits. The stake lives only in the
 * GUI_NowMoney label: every button parses it, changes it and writes it back, and onClickSure sends
 * the parsed value. Show does not reset the selection fields, so the outcome and currency picked
 * last carry over to the next match opened.
 */
using UnityEngine;
using System;

/// <summary>
/// 世界杯的提交投注面板
/// </summary>
public class WolMatchSubmitBets : BasePanel
{
    public GameObject GUI_Close;
    public UILabel GUI_Humility;
    public UILabel GUI_StateName1;
    public UISprite GUI_StateIcon1;
    public UILabel GUI_StateName2;
    public UISprite GUI_StateIcon2;
    public GameObject[] GUI_BetsBtn;
    public GameObject[] GUI_BetsSelected;
    public UILabel[] GUI_OddsLabel;
    public GameObject[] GUI_BetsTypeBtn;
    public UISprite[] GUI_BetsTypeSelected;
    public GameObject GUI_PlusMoneyBtn;
    public GameObject GUI_ReduceMoneyBtn;
    public GameObject GUI_MaxMoneyBtn;
    public UILabel GUI_NowMoney;
    public UISprite GUI_MoneyType;
    public GameObject GUI_SureBtn;
    //===========================================

    private WolMatchInfo mData;

    /// <summary>
    ///  0主队胜利，1和局，2客队胜利
    /// </summary>
    private int mSelectedStateId;
    /// <summary>
    /// 下注的货币类型 ，0金币，1钻币
    /// </summary>
    private int mSelectedBetsType = 1;

    /// <summary>
    /// Cap for the stake, set by updateMoney from the currency and the match type.
    /// </summary>
    private int mMaxBetsMoney;

    /// <summary>
    /// Step added or removed by the plus and minus buttons.
    /// </summary>
    private int mPlusBetsMoney;

    /// <summary>
    /// Floor for the stake, and the value the label is reset to.
    /// </summary>
    private int mLeastBetsMoney;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(GUI_Close).onClick = onClickClose;

        // All three outcome buttons share one handler, which reads the index from the button's
        // name.
        UIEventListener.Get(GUI_BetsBtn[0]).onClick = onClickBetsSelecte;
        UIEventListener.Get(GUI_BetsBtn[1]).onClick = onClickBetsSelecte;
        UIEventListener.Get(GUI_BetsBtn[2]).onClick = onClickBetsSelecte;

        UIEventListener.Get(GUI_BetsTypeBtn[0]).onClick = onClickBetsTypeSelecte;
        UIEventListener.Get(GUI_BetsTypeBtn[1]).onClick = onClickBetsTypeSelecte;

        UIEventListener.Get(GUI_PlusMoneyBtn).onClick = onClickPlusMoney;
        UIEventListener.Get(GUI_ReduceMoneyBtn).onClick = onClickReduceMoney;
        UIEventListener.Get(GUI_MaxMoneyBtn).onClick = onClickMaxMoney;

        UIEventListener.Get(GUI_SureBtn).onClick = onClickSure;
    }

    /// <summary>
    /// 确认投注
    /// </summary>
    /// <param name="go"></param>
    private void onClickSure(GameObject go)
    {
        int nowMoney = int.Parse(GUI_NowMoney.text);

        // Choice 0 checks the MONEY property; any other choice checks RMB.
        int haveMoney = Global.GetMainPlayer().itfBaseProperty.ToInt(mSelectedBetsType == 0 ? (uint)eRoleBaseProperty.MONEY : (uint)eRoleBaseProperty.RMB);
        if (nowMoney > haveMoney)
        {
            // Only the balance is checked here; the stake limits are kept by the buttons that
            // change the label.
            UIMessageBox.GetSingel().Show("您的金币/钻币不足", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }
        // Currency choice 0 is sent as -1, which is the form WolMatchMyBetsBar reads back.
        int moneyType = mSelectedBetsType == 0 ? -1 : 1;
        // Outcome index 1 is sent as id 0, a draw. Indexes 0 and 2 send that slot's team id.
        int betsId = 0;
        if (mSelectedStateId != 1)
        {
            betsId = mData.stateInfo[mSelectedStateId].id;
        }
        (Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALL_WOL) as FootBallWolEntitySys)
            .submitBets(mData.id, betsId, nowMoney, moneyType);
        // The panel closes right after sending, without waiting for a reply.
        onClickClose(null);

    }

    /// <summary>
    /// 选择投注对象（三个选择按钮）
    /// </summary>
    /// <param name="go"></param>
    private void onClickBetsSelecte(GameObject go)
    {
        // The name must hold an integer after its first underscore, so "Btn_2" gives 2. A name
        // with no underscore throws.
        int index = int.Parse(go.name.Split('_')[1]);
        mSelectedStateId = index;
        for (int i = 0; i < 3; i++)
        {
            GUI_BetsSelected[i].gameObject.SetActive(i == index);
        }
    }

    /// <summary>
    /// 点击投注类型（金币或者钻币）
    /// </summary>
    /// <param name="go"></param>
    private void onClickBetsTypeSelecte(GameObject go)
    {
        int index = int.Parse(go.name.Split('_')[1]);
        mSelectedBetsType = index;
        for (int i = 0; i < 2; i++)
        {
            GUI_BetsTypeSelected[i].spriteName = i == mSelectedBetsType ?
                "shengf_RSelect" : "shengf_RUnSelect";
        }
        // Switching currency reloads the limits and resets the stake to the new minimum.
        updateMoney();
    }

    /// <summary>
    /// 点击下注数量增加
    /// </summary>
    /// <param name="go"></param>
    private void onClickPlusMoney(GameObject go)
    {
        int nowMoney = int.Parse(GUI_NowMoney.text);
        if (nowMoney >= mMaxBetsMoney)
        {
            UIMessageBox.GetSingel().Show("投注金额已达上限", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }
        // The step is capped, so 39500 plus 1000 gives 40000 when the cap is 40000.
        GUI_NowMoney.text = Math.Min(nowMoney + mPlusBetsMoney, mMaxBetsMoney).ToString();

    }

    /// <summary>
    /// 点击下注数量减少
    /// </summary>
    /// <param name="go"></param>
    private void onClickReduceMoney(GameObject go)
    {
        int nowMoney = int.Parse(GUI_NowMoney.text);
        // Subtracts only while the stake is above the floor. With a floor and step of 100, 300
        // goes to 200, then to 100, and stops there.
        if (nowMoney > mLeastBetsMoney)
        {
            GUI_NowMoney.text = (nowMoney - mPlusBetsMoney).ToString();
        }
    }

    /// <summary>
    /// 点击下注最大数
    /// </summary>
    /// <param name="go"></param>
    private void onClickMaxMoney(GameObject go)
    {
        int haveMoney = Global.GetMainPlayer().itfBaseProperty.ToInt(mSelectedBetsType == 0 ? (uint)eRoleBaseProperty.MONEY : (uint)eRoleBaseProperty.RMB);

        // The stake becomes the smaller of balance and cap, so a balance of 730 against a cap of
        // 800 gives 730.
        if (haveMoney >= mMaxBetsMoney)
        {
            haveMoney = mMaxBetsMoney;
        }
       
        GUI_NowMoney.text = haveMoney.ToString();
    }

    /// <summary>
    /// 关闭下注面板
    /// </summary>
    /// <param name="go"></param>
    private void onClickClose(GameObject go)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 当场次改变时，初始化一些信息
    /// </summary>
    private void updateMoney()
    {
        
        if (mSelectedBetsType == 0)
        {
            // Limits depend on the currency and mData.type. A type outside 1 to 6 leaves the
            // previous limits in place.
            switch (mData.type)
            {
                case 5:
                case 6:
                    mLeastBetsMoney = 2000;
                    mPlusBetsMoney = 1000;
                    mMaxBetsMoney = 100000;
                    break;
                case 4: 
                    mLeastBetsMoney = 1500;
                    mPlusBetsMoney = 1000;
                    mMaxBetsMoney = 60000;
                    break;
                case 3:
                    mLeastBetsMoney = 1000;
                    mPlusBetsMoney = 1000;
                    mMaxBetsMoney = 40000;
                    break;
                case 2:
                    mLeastBetsMoney = 1000;
                    mPlusBetsMoney = 1000;
                    mMaxBetsMoney = 20000;
                    break;
                case 1 :
                    mLeastBetsMoney = 1000;
                    mPlusBetsMoney = 1000;
                    mMaxBetsMoney = 10000;
                    break;
            }
        }
        else
        {
            switch (mData.type)
            {
                case 5:
                case 6:
                    mLeastBetsMoney = 1000;
                    mPlusBetsMoney = 1000;
                    mMaxBetsMoney = 5000;
                    break;
                case 4:
                    mLeastBetsMoney = 100;
                    mPlusBetsMoney = 100;
                    mMaxBetsMoney = 2000;
                    break;
                case 3:
                    mLeastBetsMoney = 10;
                    mPlusBetsMoney = 10;
                    mMaxBetsMoney = 800;
                    break;
                case 2:
                    mLeastBetsMoney = 10;
                    mPlusBetsMoney = 10;
                    mMaxBetsMoney = 400;
                    break;
                case 1:
                    mLeastBetsMoney = 10;
                    mPlusBetsMoney = 10;
                    mMaxBetsMoney = 200;
                    break;
            }
        }

        // Each call resets the stake to the floor. For example, currency 1 with type 4 shows 100,
        // stepping by 100 up to 2000.
        GUI_NowMoney.text = mLeastBetsMoney.ToString();

        GUI_MoneyType.spriteName = mSelectedBetsType == 0 ? "zhu_jinqian" : "zhu_daibi";

    }


    public void Show(ref WolMatchInfo data)
    {
        ChampionEntitySys sysChampion = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_WORLCUP_CHAMPION)
            as ChampionEntitySys;

        gameObject.SetActive(true);
        mData = data;
        float count = data.humilityCount;
        string countStr = count == .5f ? "半" : "" + count;
        GUI_Humility.text = "@{" + sysChampion.GetSidOddsByIndex(data.humilityState)[0] + "}@让" + countStr + "球";
        // The handicap box is hidden when the count is 0 or below, though its text is built either
        // way.
        if (data.humilityCount <= 0)
        {
            GUI_Humility.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            GUI_Humility.transform.parent.gameObject.SetActive(true);
        }
        GUI_StateIcon1.spriteName = sysChampion.GetSidOddsByIndex(data.stateInfo[0].id)[0];
        GUI_StateName1.text = "@{" + sysChampion.GetSidOddsByIndex(data.stateInfo[0].id)[0] + "}@" ;

        GUI_StateIcon2.spriteName = sysChampion.GetSidOddsByIndex(data.stateInfo[2].id)[0];
        GUI_StateName2.text = "@{" + sysChampion.GetSidOddsByIndex(data.stateInfo[2].id)[0] + "}@" ;

        // F2 rounds to two decimals, so 1.856 shows "1.86".
        GUI_OddsLabel[0].text = data.stateInfo[0].odds.ToString("F2");
        GUI_OddsLabel[1].text = data.stateInfo[1].odds.ToString("F2");
        GUI_OddsLabel[2].text = data.stateInfo[2].odds.ToString("F2");

        // Runs last because it reads mData, which is set above.
        updateMoney();
    }
}
