/*
 * Holds the client's shop catalogue. Recharge entries are parsed from a JSON string handed over by
 * the mobile SDK. Draw, chest, package, prop, honor and achievement entries are built once in
 * InitData from DataManager tables. Requests go out through MsgManager.SendMsg with a reply
 * handler from this class; the replies update VIP info, the per-draw timer properties and the
 * shared static draw-count table, or queue cards into AnimationGetCardPanel. The draw-info reply,
 * OnTimer and SetFreeGoodLuck together keep a free-draw flag and broadcast it as a main-player
 * event. InitData must run before the lookup methods, which iterate the lists without null checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//商城entity管理
public class MallEntitySys : BaseSystem
{
    // 充值购买列表
    private List<tagMallElement> m_listRechage;

    // 抽卡购买列表
    private List<tagMallElement> m_listLuckDraw;

    // 宝箱购买列表
    private List<tagMallElement> m_listChest;

    // 礼包购买列表
    private List<tagMallElement> m_listPackage;

    // 道具购买列表
    private List<tagMallElement> m_listProp;

    // 荣誉商城
    private List<tagMallElement> m_listHonor;

    // 成就商城
    private List<tagMallElement> m_listAchieve;

    // VIP信息
    private tagVipInfo m_vipInfo;

    /// <summary>
    /// 抽卡计数表
    /// </summary>
    private static long[][] m_arrayCount = null;

    /// <summary>
    /// 记录钻石抽卡，银币抽卡的最大数量
    /// </summary>
    private long[] m_arrayCurNum = new long[3];
    /// <summary>
    /// Like m_arrayCurNum above, this is a three-slot array that its getter returns by reference,
    /// so writes made by callers land in this system's array.
    /// </summary>
    private long[] m_arrayMaxNum = new long[3];
    /// <summary>
    /// Per-draw countdown values. OnGetLuckDrawInfoCallBack fills a slot at the index of the
    /// matching entry in m_listLuckDraw, and GetLuckDataTime returns the live array.
    /// </summary>
    private long[] m_lCurSencends = new long[3];
   // 重置vip状态
    private RestVipInfoPanel restVipInfoPanel;

    // 是否免费抽卡
    private bool m_bFreeGoodLuck = false;
    /// <summary>
    /// Reads the flag that the draw-info reply and OnTimer set through SetFreeGoodLuck.
    /// </summary>
    public bool GetFreeGoodLuck()
    {
        return m_bFreeGoodLuck;
    }
    private void SetFreeGoodLuck(bool bFree)
    {
        // Without a main player the call does nothing: the flag keeps its old value and no event
        // fires.
        if (Global.GetMainPlayer() == null)
            return;

        m_bFreeGoodLuck = bFree;

        //广播免费抽卡
        tagEntityMallFreeGoodEvent tees = new tagEntityMallFreeGoodEvent();
        tees.bFree = bFree;
        Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_MALL_FREEGOOD, tees);
    }

    /// <summary>
    /// 获得成就商城元素信息
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itfAchieveList
    {
        get
        {
            // Null until InitData builds the achievement list.
            return m_listAchieve;
        }
    }

    /// <summary>
    /// 获得当前VIP等级信息
    /// </summary>
    /// <returns></returns>
    public tagVipInfo getCurVipInfo()
    {
        return m_vipInfo;
    }

    /// <summary>
    /// Set by SubimtLuck or SetLuckDrawBack. OnGetLuckDrawInfoCallBack invokes it on every
    /// draw-info reply without clearing it, and OnPanelClose invokes it once more and then clears
    /// it.
    /// </summary>
    SubimtLuckFinish luckDrawBack;
    // 接口抽卡后的回调
    public SubimtLuckFinish GetLuckDrawBack()
    {
        return luckDrawBack;
    }

    public void SetLuckDrawBack(SubimtLuckFinish valueBack)
    {
        luckDrawBack = valueBack;
    }

    /// <summary>
    /// Other code fetches this through GetShowShopPrompt; this class only stores it and returns it.
    /// </summary>
    ShowShopPrompt showShopPrompt;
    public void SetShowShopPrompt(ShowShopPrompt setValue)
    {
        showShopPrompt = setValue;
    }

    public ShowShopPrompt GetShowShopPrompt()
    {
        return showShopPrompt;
    }
	
	
	//获得一个恒久值，为了子模块共享数据
	public static long[][] GetCount()
	{
		// Returns the static table itself, so callers see the updates made by SetCountItem and by
		// the draw-info reply. Each row is {sid, value}, and the table is null until InitData
		// builds the draw list.
		return m_arrayCount;
	}
	
	public void SetCountItem(int sid, long lValue)
	{
		// Does nothing before InitData creates the table. Every row whose first slot equals sid
		// has its second slot overwritten, and no row is added for an unknown sid.
		if(m_arrayCount == null) return;
         int count = m_arrayCount.Length;
		for(int i = 0; i < count; ++i)
		{
			if(m_arrayCount[i][0] == sid) 
				m_arrayCount[i][1] = lValue;
		}
	}
	
	//获得抽卡剩余时间
	public long GetCountItem(int sid)
	{
		// The result is base slot 1 minus the current server time, so an end time of 1000 at
		// server time 940 gives 60, and the result goes negative once that time has passed.
		// Returns 0 when the table is null or when no draw entry's base slot 0 matches the sid.
		if(m_arrayCount == null) return 0;
		foreach (tagMallElement mall in m_listLuckDraw)
		{
			if (mall.itfBaseProperty.ToInt(0) == sid)
			{
				int nSrvTime = Global.GetSingel().GetSrvTime();
				int nEndTime = mall.itfBaseProperty.ToInt(1);
				return nEndTime - nSrvTime;
			}
		}
		
		return 0;
	}

   /// <summary>
   ///  商城弹出面板计数
   /// </summary>
   /// <returns></returns>
    public long[] GetCurNum()
    {
        return m_arrayCurNum;
    }

    public eMALLType GetElementTypeBySid(int sid)
    {

        // Matches on data slot 1. Packages are searched before props, so a sid found in both lists
        // resolves to E_MALL_PACKAGE. Chests, draws, honor and recharge entries are not searched
        // and give E_MALL_NONE.
        eMALLType etype = eMALLType.E_MALL_NONE;

        foreach (tagMallElement mall in m_listPackage)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                etype = eMALLType.E_MALL_PACKAGE;
                return etype;
            }
        }

        foreach (tagMallElement mall in m_listProp)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                etype = eMALLType.E_MALL_PROP;
                return etype;
            }
        }
        return etype;
    }

    /// <summary>
    /// 获得最大可花费的量
    /// </summary>
    /// <returns></returns>
    public long[] GetMaxNum()
    {
        return m_arrayMaxNum;
    }

    /// <summary>
    /// 获得抽奖倒计时信息
    /// </summary>
    /// <returns></returns>
    public long[] GetLuckDataTime()
    {
        return m_lCurSencends;
    }
	
    /// <summary>
    /// 获得充值购买列表
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itflistRechageElements
    {
        get
        {
            return m_listRechage;
        }
    }

    /// <summary>
    /// 获得抽卡购买列表
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itflistLuckDrawElements
    {
        get
        {
            return m_listLuckDraw;
        }
    }

    /// <summary>
    /// 获得宝箱列表
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itflistChestElements
    {
        get
        {
            return m_listChest;
        }
    }

    /// <summary>
    /// 获得礼包列表
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itflistPackageElements
    {
        get
        {
            return m_listPackage;
        }
    }

    /// <summary>
    /// 获得道具项列表
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itflistPropElements
    {
        get
        {
            return m_listProp;
        }
    }


    /// <summary>
    /// 荣誉商城
    /// </summary>
    public System.Collections.Generic.List<tagMallElement> itflistHonorElements
    {
        get
        {
            return m_listHonor;
        }
    }

    /// <summary>
    /// 足够支付的货币
    /// </summary>
    /// <returns></returns>
    public bool IsSufficeCurrency(int sid)
    {
        // Defaults to true. A sid that matches no element, or matches only elements whose currency
        // type is outside 1 to 3, therefore passes the check.
        bool isNum = true;
        // Lists are searched in the order packages, chests, props, honor. The first matching
        // element with currency type 1, 2 or 3 decides the result and returns at once.
        foreach (tagMallElement mall in m_listPackage)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                // Package entries keep their currency type in data slot 7, while chest, prop and
                // honor entries use slot 6. All four lists use slot 5 as the price.
                int nType = mall.itfDataProperty.ToInt(7);

                switch (nType)
                {
                    case 1:
                        {
                            // Type 1 is checked against MONEY, type 2 against RMB and type 3
                            // against HONOR. With MONEY 80 and a price of 100, a one-button
                            // message box is shown and the method returns false. With MONEY 100 it
                            // returns true, because the test is strictly less than.
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{632}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                    case 2:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{634}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }

                    case 3:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.HONOR) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{633}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                }
            }
        }

        // Reached only when no package entry returned first.
        foreach (tagMallElement mall in m_listChest)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                int nType = mall.itfDataProperty.ToInt(6);

                switch (nType)
                {
                    case 1:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{632}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                    case 2:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{634}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }

                    case 3:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.HONOR) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{633}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                }
            }
        }

        // Reached only when neither packages nor chests decided the result.
        foreach (tagMallElement mall in m_listProp)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                int nType = mall.itfDataProperty.ToInt(6);

                switch (nType)
                {
                    case 1:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{632}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                    case 2:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{634}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }

                    case 3:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.HONOR) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{633}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                }
            }
        }


        // Honor entries are checked last, with the same type, price and message rules.
        foreach (tagMallElement mall in m_listHonor)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                int nType = mall.itfDataProperty.ToInt(6);

                switch (nType)
                {
                    case 1:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{632}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                    case 2:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{634}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }

                    case 3:
                        {
                            if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.HONOR) < mall.itfDataProperty.ToInt(5))
                            {
                                isNum = false;
                                UIMessageBox.GetSingel().Show("@{633}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                            }
                            return isNum;
                        }
                }
            }
        }

        return isNum;
    }

    /// <summary>
    ///抽卡判断
    /// </summary>
    /// <returns></returns>
    public bool IsSufficeCurrencyGoodLuck(int sid, int useType)
    {
        // Searches only the draw entries. useType selects the price column: 2 compares against
        // data slot 4 and 3 compares against slot 5.
        bool isNum = true;
        foreach (tagMallElement mall in m_listLuckDraw)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                int nType = mall.itfDataProperty.ToInt(6);

                switch (nType)
                {
                    // Currency type 1 is checked against MONEY and type 2 against RMB. Type 3, or
                    // any useType other than 2 or 3, breaks out of the switch and the loop
                    // continues, so those cases end in the default true.
                    case 1:
                        {
                            if (useType == 2)
                            {
                                if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY) < mall.itfDataProperty.ToInt(4))
                                {
                                    isNum = false;
                                    UIMessageBox.GetSingel().Show("@{632}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                                }

                                return isNum;
                            }
                            else if (useType == 3)
                            {
                                if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY) < mall.itfDataProperty.ToInt(5))
                                {
                                    isNum = false;
                                    UIMessageBox.GetSingel().Show("@{632}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                                }

                                return isNum;
                            }

                            break;
                        }
                    case 2:
                        {
                            if (useType == 2)
                            {
                                if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) < mall.itfDataProperty.ToInt(4))
                                {
                                    isNum = false;
                                    UIMessageBox.GetSingel().Show("@{634}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                                }
                                return isNum;
                            }
                            else if (useType == 3)
                            {
                                if ((long)Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.RMB) < mall.itfDataProperty.ToInt(5))
                                {
                                    isNum = false;
                                    UIMessageBox.GetSingel().Show("@{634}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                                }
                                return isNum;
                            }

                            break;
                        }

                    case 3:
                        {
                            break;
                        }
                }
            }
        }

        return isNum;
    }

    /// <summary>
    /// 获得抽卡元素
    /// </summary>
    /// <returns></returns>
    public tagMallElement GetLuckElement(int sid)
    {
        // The loop does not stop at a match, so when several draw entries share a sid the last one
        // is returned. Returns null when none match.
        tagMallElement returnMallElement = null;
        foreach (tagMallElement mall in m_listLuckDraw)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                returnMallElement = mall;
            }
        }

        return returnMallElement;
    }

    /// <summary>
    /// 由Guid获得主背包商品元素
    /// </summary>
    /// <returns></returns>
    public tagMallElement GetPropElementByGuid(int sid)
    {
        // Matches data slot 1, searching props before packages, and returns the first hit or null.
        // OnBuyPropAndPackageCallBack uses it to name purchased items.
        foreach (tagMallElement mall in m_listProp)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                return mall;
            }
        }

        foreach (tagMallElement mall in m_listPackage)
        {
            if (mall.itfDataProperty.ToInt(1) == sid)
            {
                return mall;
            }
        }

        return null;
    }
	
	 /// <summary>
    /// 获取VIP信息
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.List<tagMallElement> GetVipInfos()
    {
        // Builds a new list on each call, so callers can keep or change it without touching
        // m_listRechage. Returns an empty list while no recharge data has arrived.
        System.Collections.Generic.List<tagMallElement> list = new System.Collections.Generic.List<tagMallElement>();
        if (m_listRechage != null)
        {
            foreach (tagMallElement mall in m_listRechage)
            {
                // Keeps recharge entries whose slot 4, which ParseData fills from desc1, compares
                // equal to "vip".
                if (mall.itfDataProperty.ToString(4).CompareTo("vip") == 0)
                {
                    list.Add(mall);
                }
            }
        }
        return list;
    }

    public void ParseData(string strData)
    {
        // Expects a JSON array of objects. An empty string or any other JSON shape leaves the
        // recharge list as it was.
        if (!string.IsNullOrEmpty(strData))
        {
            List<object> objects = MiniJSON.Json.Deserialize(strData) as List<object>;
            if (objects != null)
            {
                // Each successful parse replaces the whole recharge list instead of appending to
                // it.
                m_listRechage = new List<tagMallElement>();
                foreach (object item in objects)
                {
                    if (item != null)
                    {
                        // Array items that are not objects are skipped.
                        Dictionary<string, object> adata = item as Dictionary<string, object>;
                        if (adata != null)
                        {
                            Property proper = new Property();
                            // Seven slots are allocated but only 0 to 5 are filled, all as
                            // strings: id, name, amount, rate, desc1, desc2. Every object must
                            // carry all six keys, because a missing key makes the dictionary
                            // indexer throw and ends the parse partway, after earlier items were
                            // added.
                            proper.Init(7);
                            proper.SetProperty<string>(0, adata["id"].ToString());
                            proper.SetProperty<string>(1, adata["name"].ToString());
                            proper.SetProperty<string>(2, adata["amount"].ToString());
                            proper.SetProperty<string>(3, adata["rate"].ToString());
                            proper.SetProperty<string>(4, adata["desc1"].ToString());
                            proper.SetProperty<string>(5, adata["desc2"].ToString());
                            tagMallElement mallElement = new tagMallElement();
                            mallElement.itfDataProperty = proper;
                            mallElement.m_elementType = eMALLType.E_MALL_RECHARGE;

                            // The property returns the list assigned just above, so this adds to
                            // the new list.
                            itflistRechageElements.Add(mallElement);
                           

                        }
                    }
                }
            }
        }
    }

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        // Recharge data is requested only on Android or iPhone with the SDK enabled, and ParseData
        // is passed to the SDK as the handler for the shop data. On other platforms the list stays
        // null.
        if (m_listRechage == null)
        {
            //载入充值列表
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (AndroidSDKManager.GetSingel().isEnabledSdk)
                {
                    AndroidSDKManager.GetSingel().GetShopMallData(ParseData);
                    AndroidSDKManager.GetSingel().InitGameMallData();
                }
               
            }
        }

        if (m_listLuckDraw == null)
        {
            // Each list is built only while it is null, so later InitData calls do not rebuild it.
            // The VIP and draw-info requests at the end are still sent on every call.
            m_listLuckDraw = new List<tagMallElement>();

            Dictionary<int, Property> MallLuckDrawPropertList = DataManager.GetSingel().itfMallLuckDrawPropertLoader.GetDictionary();

            //抽卡数量统计表
            m_arrayCount = new long[MallLuckDrawPropertList.Count][];
            // The static count table gets one row per draw-table entry, in dictionary enumeration
            // order. Each row starts as {sid from data slot 1, 0}, and iCount is the row index.
            int iCount = 0;
            foreach (KeyValuePair<int, Property> kvmsg in MallLuckDrawPropertList)
            {
                Property itflProperty = (Property)kvmsg.Value;

                tagMallElement mallElement = new tagMallElement();
                mallElement.itfDataProperty = itflProperty;
                mallElement.m_elementType = eMALLType.E_MALL_LUCKDRAW;
                m_listLuckDraw.Add(mallElement);

                long[] arrItem = new long[2] { mallElement.itfDataProperty.ToInt(1), 0 };
				m_arrayCount[iCount] = arrItem;

                iCount++;
            }
        }


        if (m_listChest == null)
        {
            m_listChest = new List<tagMallElement>();

            // Chest, package, prop, honor and achievement lists are filled the same way, one
            // element per table entry, each tagged with its list's element type.
            Dictionary<int, Property> MallChestPropertList = DataManager.GetSingel().itfMallChestPropertLoader.GetDictionary();

            foreach (KeyValuePair<int, Property> kvmsg in MallChestPropertList)
            {
                Property itflProperty = (Property)kvmsg.Value;

                tagMallElement mallElement = new tagMallElement();
                mallElement.itfDataProperty = itflProperty;
                mallElement.m_elementType = eMALLType.E_MALL_CHEST;
                m_listChest.Add(mallElement);
            }
        }


        if (m_listPackage == null)
        {
            m_listPackage = new List<tagMallElement>();

            Dictionary<int, Property> MallPackagePropertList = DataManager.GetSingel().itfMallPackagePropertLoader.GetDictionary();

            foreach (KeyValuePair<int, Property> kvmsg in MallPackagePropertList)
            {
                Property itflProperty = (Property)kvmsg.Value;

                tagMallElement mallElement = new tagMallElement();
                mallElement.itfDataProperty = itflProperty;
                mallElement.m_elementType = eMALLType.E_MALL_PACKAGE;
                m_listPackage.Add(mallElement);
            }
        }

        if (m_listProp == null)
        {
            m_listProp = new List<tagMallElement>();

            Dictionary<int, Property> MallPropPropertList = DataManager.GetSingel().itfMallPropPropertLoader.GetDictionary();

            foreach (KeyValuePair<int, Property> kvmsg in MallPropPropertList)
            {
                Property itflProperty = (Property)kvmsg.Value;

                tagMallElement mallElement = new tagMallElement();
                mallElement.itfDataProperty = itflProperty;
                mallElement.m_elementType = eMALLType.E_MALL_PROP;
                m_listProp.Add(mallElement);
            }
        }

        if (m_listHonor == null)
        {
            m_listHonor = new List<tagMallElement>();

            Dictionary<int, Property> MallHonorPropertList = DataManager.GetSingel().itfMallHonorPropertLoader.GetDictionary();

            foreach (KeyValuePair<int, Property> kvmsg in MallHonorPropertList)
            {
                Property itflProperty = (Property)kvmsg.Value;

                tagMallElement mallElement = new tagMallElement();
                mallElement.itfDataProperty = itflProperty;
                mallElement.m_elementType = eMALLType.E_MALL_HONOR;
                m_listHonor.Add(mallElement);
            }
        }

        if (m_listAchieve == null)
        {
            m_listAchieve = new List<tagMallElement>();
            Dictionary<int, Property> listAchieveePropertList = DataManager.GetSingel().itfMallAchievePropertLoader.GetDictionary();
            foreach (KeyValuePair<int, Property> kvmsg in listAchieveePropertList)
            {
                Property itflProperty = (Property)kvmsg.Value;

                tagMallElement mallElement = new tagMallElement();
                mallElement.itfDataProperty = itflProperty;
                mallElement.m_elementType = eMALLType.E_MALL_HONOR;
                m_listAchieve.Add(mallElement);
            }  
        }

        // This VIP request does not go through SendGetCurVipInfo, so restVipInfoPanel is left
        // unchanged and the reply calls it only if a panel registered earlier.
        ErlKVMessage kvmsg1 = new ErlKVMessage(SMutual2CMsgCMD.MALL_VIP_INIT);
        MsgManager.GetSingel().SendMsg(kvmsg1, OnGetCurVipInfoCallBack);

        // base.InitData runs once every list exists. The lists and count table that the draw-info
        // reply handler walks are already built when that request goes out.
        base.InitData(uType, entity, data);

        GetLuckDrawInfos(); 
        return true;
    }

    public void SubimtLuck(int sid, SubimtLuckFinish callbackSubt, int goodLuckType)
    {
        // Sends the sid, plus goodLuckType as the "choose" field; GetOnceLuckDrawCallBack handles
        // the reply. callbackSubt replaces any stored draw callback, and the draw-info reply and
        // OnPanelClose run it later.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_LUCKDRAW_EXECUTE);
        kvmsg.addValue("sid", new ErlInt(sid));
        kvmsg.addValue("choose", new ErlInt(goodLuckType));

        MsgManager.GetSingel().SendMsg(kvmsg, this.GetOnceLuckDrawCallBack);
        this.luckDrawBack = callbackSubt;
    }

    public void SubimtChest(int sid, int subType)
    {
        // subType is sent as the "num" field next to "goods_id", and OnGetChestCallBack handles
        // the reply.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_CHEST_EXECUTE);
        kvmsg.addValue("goods_id", new ErlInt(sid));
        kvmsg.addValue("num", new ErlInt(subType));
        MsgManager.GetSingel().SendMsg(kvmsg, this.OnGetChestCallBack);
    }
    #region 领取VIP信息
    //获取当前VIP信息
    public void SendGetCurVipInfo(RestVipInfoPanel callBack)
    {
        // The callback is stored before the null test, so passing null clears an earlier panel
        // callback and sends no request.
        restVipInfoPanel = callBack;
        if (restVipInfoPanel == null)
        {
            return;
        }

        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_VIP_INIT);
        MsgManager.GetSingel().SendMsg(kvmsg, OnGetCurVipInfoCallBack);
    }

    private void OnGetCurVipInfoCallBack(Connect c, object obj)
    {
        // Reply value 1 must be an array of four values, read in order as level, overDay,
        // accumulated spend and next VIP package time. Any other shape leaves m_vipInfo unchanged
        // and no panel callback runs.
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlArray arr1 = kvmsg.Value[1] as ErlArray;
            if (arr1 != null)
            {
                tagVipInfo vipInfo = new tagVipInfo();
                vipInfo.vipLevl = StringKit.toInt(arr1.Value[0].getValueString());
                vipInfo.overDay = StringKit.toInt(arr1.Value[1].getValueString());
                vipInfo.sumeReturn = StringKit.toInt(arr1.Value[2].getValueString());//vip累计消费
                vipInfo.nextPackageTime = StringKit.toInt(arr1.Value[3].getValueString());//可领取VIP特权包时间
                // A new tagVipInfo replaces the stored one as a whole, and the registered panel is
                // then told to refresh.
                m_vipInfo = vipInfo;
                if (restVipInfoPanel != null)
                {
                    restVipInfoPanel();
                }
            }
        }
    }

    public void SendGetVipackage()
    {
        // OnGetVipackageCallBack handles the reply.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_VIP_AWARD);
        MsgManager.GetSingel().SendMsg(kvmsg, OnGetVipackageCallBack);
    }

    private void OnGetVipackageCallBack(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlAtom value = kvmsg.Value[1] as ErlAtom;
            if (value != null)
            {
                // Only the atom "ok" triggers anything: it shows a prompt and requests VIP info
                // again, so the stored info and any registered panel refresh. Other atoms and
                // other reply shapes are ignored.
                if ("ok".CompareTo(value.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{623}@");
                    //重新初始化自己的VIP风格界面												
                    ErlKVMessage ekvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_VIP_INIT);
                    MsgManager.GetSingel().SendMsg(ekvmsg, OnGetCurVipInfoCallBack);
                }
            }
        }
    }
    #endregion
    #region 购买

    /// <summary>
    /// 购买背包或道具
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="num"></param>
    public void SubimtPackageOrProp(int sid, int num)
    {
        // OnBuyPropAndPackageCallBack handles the reply and turns it into either an error prompt
        // or a purchase prompt.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_PACKAGEORPROP_EXECUTE);
        kvmsg.addValue("goods_id", new ErlInt(sid));
        kvmsg.addValue("num", new ErlInt(num));
        MsgManager.GetSingel().SendMsg(kvmsg, this.OnBuyPropAndPackageCallBack);
    }

    /// <summary>
    /// 荣誉商城购买
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="num"></param>
    public void SubmitHonor(int sid, int num)
    {
        // Uses the same command and fields as SubimtPackageOrProp. Only the reply handler differs:
        // it reads the reply as a list of cards to animate.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_PACKAGEORPROP_EXECUTE);
        kvmsg.addValue("goods_id", new ErlInt(sid));
        kvmsg.addValue("num", new ErlInt(num));
        MsgManager.GetSingel().SendMsg(kvmsg, OnBuyHonorCallBack);
    }

    /// <summary>
    /// 荣誉商城购买回调
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    private void OnBuyHonorCallBack(Connect c, object obj)
    {
        // Reply value 1 is a list of arrays, each holding a card sid as its first element. Each
        // sid is resolved to a card type through GuiMgr and queued into AnimationGetCardPanel.
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            eCardsType tempType = eCardsType.E_CARDS_NONE;
            int tempSid = -1;
            ErlList erlCards = kvmsg.Value[1] as ErlList;
            if (erlCards != null)
            {
                BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                for (int i = 0; i < erlCards.Value.Length; ++i)
                {
                    ErlArray arrCard = erlCards.Value[i] as ErlArray;
                    tempSid = StringKit.toInt(arrCard.Value[0].getValueString());
                    if (tempSid != -1)
                        GuiMgr.GetSingel().GetCardsDataProperty(tempSid, ref tempType);

                    // An entry with sid -1 or no card type, or a missing bag system, returns at
                    // once. The mall is then not hidden and the animation is not shown, although
                    // earlier entries were already passed to AddData.
                    if (tempSid == -1 || tempType == eCardsType.E_CARDS_NONE || bagSys == null)
                        return;

                    AnimationGetCardPanel.GetSingel().AddData((uint)tempSid, tempType);
                }
            }
            // When value 1 is not a list, no cards are queued, but the mall is still hidden and
            // the animation panel shown. OnPanelClose brings the mall back.
            GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", false);
            AnimationGetCardPanel.GetSingel().Show(OnPanelClose);
        }
    }

    private void OnBuyPropAndPackageCallBack(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            // On failure value 1 is an atom. Each of the three known error atoms shows its own
            // prompt, and any other atom is silent.
            ErlAtom value = kvmsg.Value[1] as ErlAtom;
            if (value != null)
            {
                if ("num_error".CompareTo(value.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{567}@");
                }
                else if ("goods_id_error".CompareTo(value.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{534}@");
                }
                else if ("condition_limit".CompareTo(value.Value) == 0)
                {
                    UIMessageBox.GetSingel().ShowPrompT("@{705}@");
                }
            }
            else
            {
                // On success value 1 is an item list and value 2 an int. Only the first item is
                // read, as {value 0, value 1}.
                ErlList itemList = kvmsg.Value[1] as ErlList;
                ErlInt erlItemtype = kvmsg.Value[2] as ErlInt;

                if (itemList != null && erlItemtype != null)
                {
                    ErlArray item = itemList.Value[0] as ErlArray;
                    if (item == null)
                        return;

                    int itemType = StringKit.toInt(erlItemtype.getValueString());
                    int itemCount = StringKit.toInt(item.Value[0].getValueString());
                    string itemHelink = item.Value[1].getValueString();

                    tagMallElement mall = null;
                    string isFracture = string.Empty;
                    // When the int equals the item's first value, that value is the sid and " *"
                    // plus the item's second value is appended to the name. Otherwise the int is
                    // the sid and nothing is appended. For example, int 5012 with item {5012, "3"}
                    // looks up 5012 and appends " *3", while int 5012 with item {7, "3"} looks up
                    // 5012 with no suffix.
                    if (itemType == itemCount)
                    {
                        mall = GetPropElementByGuid(itemCount);
                        isFracture = " *" + itemHelink;
                    }
                    else
                    {
                        mall = GetPropElementByGuid(itemType);
                        isFracture = string.Empty;
                    }

                    if (mall != null)
                    {
                        // Props and packages get the same prompt: a fixed prefix, data slot 3, the
                        // optional suffix and language text 524. A sid found in neither list shows
                        // nothing.
                        if (mall.m_elementType == eMALLType.E_MALL_PROP)
                        {
                            UIMessageBox.GetSingel().ShowPrompT("@{793}@" + mall.itfDataProperty.ToString(3) + isFracture + DataManager.GetLanguage(524));
                        }
                        else if (mall.m_elementType == eMALLType.E_MALL_PACKAGE)
                        {
                            UIMessageBox.GetSingel().ShowPrompT("@{793}@" + mall.itfDataProperty.ToString(3) + isFracture + DataManager.GetLanguage(524));
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region 回调函数
    /// <summary>
    /// 抽卡回调
    /// </summary>
    /// <param name="c"></param>
    /// <param name="obj"></param>
    private void GetOnceLuckDrawCallBack(Connect c, object obj)
    {
        // The reply's "msg" value is an array of at least three entries. Entries 0 and 1 must be
        // arrays and are only checked for null here; their contents are not read.
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlArray listInfo = kvmsg.getValue("msg") as ErlArray;
            if (listInfo != null)
            {
                ErlArray pInfo = (ErlArray)listInfo.Value[0];
                ErlArray array = (ErlArray)listInfo.Value[1];

                if (pInfo == null || array == null)
                {
                    return;
                }

                // Fresh draw info is requested as soon as a draw succeeds, before the animation,
                // so timers and the free flag can update while the cards play.
                GetLuckDrawInfos(); //响应之后，重新请求

                //抽卡成功
                eCardsType type = eCardsType.E_CARDS_NONE;
                int sid = -1;

                ErlArray arrayGoods = listInfo.Value[2] as ErlArray;
                if (arrayGoods != null)
                {
                    //卡牌动画
                    ErlArray arrayAdd = arrayGoods.Value[1] as ErlArray;
                    if (arrayAdd == null)
                    {
                        return;
                    }

                    BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                    for (int i = 0; i < arrayAdd.Value.Length; ++i)
                    {
                        ErlArray arr = arrayAdd.Value[i] as ErlArray;
                        sid = StringKit.toInt(arr.Value[0].getValueString());
                        if (sid != -1)
                            GuiMgr.GetSingel().GetCardsDataProperty(sid, ref type);

                        // Same rule as in the honor reply: a bad sid, an unknown card type or a
                        // missing bag system returns without hiding the mall or showing the
                        // animation.
                        if (sid == -1 || type == eCardsType.E_CARDS_NONE || bagSys == null)
                            return;

                        AnimationGetCardPanel.GetSingel().AddData((uint)sid, type);
                    }
                }

                // If entry 2 is not an array, no cards are queued, but the mall is still hidden
                // and the animation panel shown.
                GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", false);
                AnimationGetCardPanel.GetSingel().Show(OnPanelClose);
            }
        }
    }

    /// <summary>
    /// 动画面板关闭回调
    /// </summary>
    private void OnPanelClose()
    {
        // Draw, chest and honor animations share this close handler. It shows the mall again, then
        // runs the stored draw callback once and clears it, so a later chest or honor animation
        // does not run it again.
        GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", true);

        if (luckDrawBack != null)
        {
            luckDrawBack();
            luckDrawBack = null;
        }
    }

    /// <summary>
    /// 请求抽卡信息
    /// </summary>
    public void GetLuckDrawInfos()
    {
        // Called from InitData, after each successful draw and on reconnection. The reply
        // refreshes draw and chest base properties and the free flag.
        ErlKVMessage kvmsg = new ErlKVMessage(SMutual2CMsgCMD.MALL_LUCKDRAW_INFO);
        MsgManager.GetSingel().SendMsg(kvmsg, this.OnGetLuckDrawInfoCallBack);
    }

    /// <summary>
    /// 请求免费商城时间回调，回调的是一个数组
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetLuckDrawInfoCallBack(Connect c, object obj)
    {
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            //取出时间数值
            ErlArray list = kvmsg.getValue("msg") as ErlArray;

            if (list != null)
            {
                // The free flag is cleared first and set again only if an entry in this reply
                // qualifies, so after this handler it reflects the latest reply until OnTimer
                // changes it.
                SetFreeGoodLuck(false);

                //更新数值
                int n = list.Value.Length;
                for (int i = 0; i < n; ++i)
                {
                    // Each reply entry is an array [sid, a, b, c, d], and values 0 to 4 are all
                    // read.
                    ErlArray kvmsg1 = (ErlArray)(list.Value[i]);
                    int nSid = StringKit.toInt(kvmsg1.Value[0].getValueString());

                    foreach (tagMallElement mall in m_listLuckDraw)
                    {
                        if (nSid == mall.itfDataProperty.ToInt(1))
                        {
                            if (mall.itfBaseProperty == null)
                            {
                                Property baseProperty = new Property();
                                baseProperty.Init(5);
                                mall.itfBaseProperty = baseProperty;
                            }
                            // Base layout of a draw entry: slot 0 holds the sid, slot 1 reply
                            // value 3, slot 2 reply value 1, slot 3 reply value 2 and slot 4 reply
                            // value 4. GetCountItem and OnTimer treat slot 1 as an end time
                            // compared against server time.
                            mall.itfBaseProperty.SetProperty<int>(0, nSid);
                            mall.itfBaseProperty.SetProperty<int>(1, StringKit.toInt(kvmsg1.Value[3].getValueString()));
                            mall.itfBaseProperty.SetProperty<int>(2, StringKit.toInt(kvmsg1.Value[1].getValueString()));
                            mall.itfBaseProperty.SetProperty<int>(3, StringKit.toInt(kvmsg1.Value[2].getValueString()));
                            mall.itfBaseProperty.SetProperty<int>(4, StringKit.toInt(kvmsg1.Value[4].getValueString()));

                            // An entry counts as free when reply value 1 is zero or less and reply
                            // value 2 is positive. For example, [sid, 0, 2, …] sets the flag and
                            // [sid, 1, 2, …] does not.
                            if (StringKit.toInt(kvmsg1.Value[1].getValueString()) <= 0 && StringKit.toInt(kvmsg1.Value[2].getValueString()) > 0)
                            {
                                SetFreeGoodLuck(true);
                            }

                            // Indexed by the matching catalogue entry's position in the draw
                            // list, not by the reply position. The array has three slots.
                            m_lCurSencends[m_listLuckDraw.IndexOf(mall)] = StringKit.toInt(kvmsg1.Value[3].getValueString());
                        }
                    }

                    // Rows whose sid matches are replaced with {sid, reply value 3}, and null rows
                    // are skipped.
                    for (int k = 0; k < m_arrayCount.Length; ++k)
                    {
                        if (m_arrayCount[k] == null)
                            continue;

                        if (m_arrayCount[k][0] == nSid)
                        {
                            m_arrayCount[k] = new long[] { nSid, StringKit.toInt(kvmsg1.Value[3].getValueString()) };
                        }
                    }

                    // The same reply entries also update chests whose data slot 1 matches: slot 0
                    // gets the sid, slot 1 reply value 1 and slot 2 reply value 2.
                    foreach (tagMallElement chest in m_listChest)
                    {
                        if (nSid == chest.itfDataProperty.ToInt(1))
                        {
                            if (chest.itfBaseProperty == null)
                            {
                                Property baseProperty = new Property();
                                baseProperty.Init(3);
                                chest.itfBaseProperty = baseProperty;
                            }
                            chest.itfBaseProperty.SetProperty<int>(0, nSid);
                            chest.itfBaseProperty.SetProperty<int>(1, StringKit.toInt(kvmsg1.Value[1].getValueString()));
                            chest.itfBaseProperty.SetProperty<int>(2, StringKit.toInt(kvmsg1.Value[2].getValueString()));
                        }
                    }
                }

                //发送回调
                if (luckDrawBack != null)
                {
                    // The stored draw callback runs on every info reply, including those started
                    // by InitData and by reconnection, and it is not cleared here.
                    luckDrawBack();
                }

                // If the mall panel is registered, it is told to refresh the same way it does
                // after a reconnection.
                BasePanel basePanel = GuiMgr.GetSingel().GetBasePanelOnList("GameMallAnchor");
                if (basePanel != null)
                    basePanel.OnReConnection();
            }
        }
    }

    /// <summary>
    /// 回调获得宝箱
    /// </summary>
    /// <param name="obj"></param>
    private void OnGetChestCallBack(Connect c, object obj)
    {
        // Only the first array in the "msg" list is read. An int first value is the card sid. The
        // atom "money" instead shows language text 598 followed by the amount from the second
        // value, then returns. Any other first value ends with nothing animated.
        ErlKVMessage kvmsg = obj as ErlKVMessage;
        if (kvmsg != null)
        {
            ErlList list = kvmsg.getValue("msg") as ErlList;
            if (list != null)
            {
                eCardsType type = eCardsType.E_CARDS_NONE;
                int sid = -1;
                ErlArray arr1 = list.Value[0] as ErlArray;

                if (arr1 != null)
                {
                    ErlInt erlint = arr1.Value[0] as ErlInt;
                    if (erlint != null)
                    {
                        sid = StringKit.toInt(erlint.Value.ToString());
                    }
                    else
                    {
                        ErlAtom atom = arr1.Value[0] as ErlAtom;
                        if (atom != null)
                        {
                            if (atom.Value.CompareTo("money") == 0)
                            {
                                int num = StringKit.toInt(arr1.Value[1].getValueString());
                                UIMessageBox.GetSingel().ShowPrompT(DataManager.GetLanguage(598) + num.ToString());
                                return;
                            }
                        }
                        else
                        { return; }
                    }
                }

                if (sid != -1)
                    GuiMgr.GetSingel().GetCardsDataProperty(sid, ref type);

                BagEntitySys bagSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;

                //检查，没有动作播放
                if (sid == -1 || type == eCardsType.E_CARDS_NONE || bagSys == null)
                    return;

                GuiMgr.GetSingel().ShowPanelObj("GameMallAnchor", false);

                AnimationGetCardPanel.GetSingel().AddData((uint)sid, type);

                AnimationGetCardPanel.GetSingel().Show(OnPanelClose);
            }
        }
    }
    #endregion

    /// <summary>
    /// Runs on every timer tick. It waits until the first draw entry has base data from an info
    /// reply, then reads entries 0 to 2 directly, so the draw list needs at least three entries
    /// with base data.
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {
        //再BEGIN之前，不处理
        //显式免费
        if (m_listLuckDraw == null || m_listLuckDraw[0].itfBaseProperty == null)
            return;

        // The flag is cleared when each of the first three entries is either still counting down
        // (slot 1 ahead of server time) or has slot 2 at zero or less. At server time 1000, slot 1
        // values of 1200, 1500 and 900, with the third entry's slot 2 at 0, all qualify, so the
        // flag clears.
        if ((m_listLuckDraw[0].itfBaseProperty.ToInt(1) - Global.GetSingel().GetSrvTime() > 0 || m_listLuckDraw[0].itfBaseProperty.ToInt(2) <= 0)
            && (m_listLuckDraw[1].itfBaseProperty.ToInt(1) - Global.GetSingel().GetSrvTime() > 0 || m_listLuckDraw[1].itfBaseProperty.ToInt(2) <= 0)
            && (m_listLuckDraw[2].itfBaseProperty.ToInt(1) - Global.GetSingel().GetSrvTime() > 0 || m_listLuckDraw[2].itfBaseProperty.ToInt(2) <= 0))
        {
            SetFreeGoodLuck(false);
            return;
        }
        else
        {
            // Otherwise every entry whose positive slot 1 is at or before server time sets the
            // flag. Slot 1 of 900 at server time 1000 gives -100 and sets it, while slot 1 of 0
            // never sets it here.
            foreach (tagMallElement mall in m_listLuckDraw)
            {
                if (mall.itfBaseProperty == null)
                    continue;
                int nCurSencends = mall.itfBaseProperty.ToInt(1) - Global.GetSingel().GetSrvTime();

                if (nCurSencends <= 0 && mall.itfBaseProperty.ToInt(1) > 0 )
                {
                    SetFreeGoodLuck(true);
                }
            }
        }

        
    }

    /// <summary>
    /// Leaves the lists, VIP info and static count table in place.
    /// </summary>
    public override void Destory()
    {
    }

    //重新连接
    public override void OnReConnection()
    {
        // After a reconnection only draw info is requested again; VIP info is not re-sent from
        // here.
        GetLuckDrawInfos();
    }

}
