/*
 * Collects announcements pushed by the server into a list that a display panel reads. InitData
 * builds a table that maps property ids to localized strings and subscribes to AFFICHE_RECEIVE.
 * Each pushed message is parsed into a tagAfficheInfo holding its type, property id and link
 * entries. The entry is appended to the list and the panel-start callback is invoked. GetTempStr
 * resolves the property text for display, and Destory drops the subscription. Nothing in this
 * class removes entries from the list.
 */
using System.Collections.Generic;
using UnityEngine;   

/// <summary>
/// Invoked after each parsed announcement is appended, so the panel can start showing it.
/// </summary>
public delegate void StartShowAfficheinfos();

/// <summary>
/// One link segment of an announcement: its link type, the target panel value and the link address
/// and text.
/// </summary>
public class tagAfficheTemp
{
    public eAfficheHrefType hrefType;
    public string tagetPanle = "-1";//目标窗口
    public string hrefAddres = "-1";//HERF 窗口
    public string hrefContext = string.Empty;//HERF 内容
};

/// <summary>
/// One parsed announcement; its variables list holds the link segments in message order.
/// </summary>
public class tagAfficheInfo
{
    public eAfficheType afficheType;
    public List<tagAfficheTemp> variables;
    /// <summary>
    /// Not set by the parser, so received announcements keep 0.
    /// </summary>
    public int weight = 0;
    public int porpertId = -1;
    /// <summary>
    /// The default of 5 is overwritten with 30 for every announcement received from the server.
    /// </summary>
    public long showTimes = 5;
}
public class AfficheEntitySys : BaseSystem
{
    /// <summary>
    /// Stays null until InitData runs, so the list property returns null before then.
    /// </summary>
    private List<tagAfficheInfo> m_listAfficheInfos = null;
    private Dictionary<int, string> m_DicProperty = null;
    //回调 要求窗口启动
    public StartShowAfficheinfos m_callBackPanelShow = null;
    public AfficheEntitySys()
	{
	}
    public List<tagAfficheInfo> itfListAfficheInfos
    {
        get
        {
            return m_listAfficheInfos;
        }
    }
    /// <summary>
    /// Requires InitData to have run. An unknown id makes TryGetValue set str to null, so the
    /// result is null rather than an empty string.
    /// </summary>
    public string GetTempStr(int propertyId)
    {
        string str=string.Empty;
        m_DicProperty.TryGetValue(propertyId, out str);
        return str;
    }
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        m_listAfficheInfos = new List<tagAfficheInfo>();
        m_DicProperty = new Dictionary<int, string>();

        // -1 maps to an empty string, matching the default property id of tagAfficheInfo.
        m_DicProperty.Add(-1, string.Empty);
        // Each id from 15301 to 15311 maps to a language-table string that is resolved once here;
        // text loaded later is not picked up.
        m_DicProperty.Add(15301, DataManager.GetLanguage(702));
        m_DicProperty.Add(15302, DataManager.GetLanguage(696));
        m_DicProperty.Add(15303, DataManager.GetLanguage(703));
        m_DicProperty.Add(15304, DataManager.GetLanguage(704));
        m_DicProperty.Add(15305, DataManager.GetLanguage(694));
        m_DicProperty.Add(15306, DataManager.GetLanguage(695));
        m_DicProperty.Add(15307, DataManager.GetLanguage(701));
        m_DicProperty.Add(15308, DataManager.GetLanguage(697));
        m_DicProperty.Add(15309, DataManager.GetLanguage(699));
        m_DicProperty.Add(15310, DataManager.GetLanguage(700));
        m_DicProperty.Add(15311, DataManager.GetLanguage(698));
        base.InitData(uType, entity, data);
        // Pushed announcements arrive through OnReceiveAfficheMsg until Destory unsubscribes.
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.AFFICHE_RECEIVE, OnReceiveAfficheMsg);
        return true;
    }
    private void OnReceiveAfficheMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent evt = baseEvent as tagMsgEvent;
        if (evt == null) return;
        ErlKVMessage kvMsg = evt.msg;
        if (kvMsg == null) return;
        // Expected layout of the first value: [type, property id, list of [link type, target
        // panel, [address, text]]].
        ErlArray afficheArray = kvMsg.Value[0] as ErlArray;
        if (afficheArray == null) return;
        // int.Parse throws FormatException on non-numeric text instead of falling back to a
        // default.
        int afficheType = int.Parse(afficheArray.Value[0].getValueString());
        int porpertyId = int.Parse(afficheArray.Value[1].getValueString());
        tagAfficheInfo affiInfo = new tagAfficheInfo();
        // Casting through byte keeps only the low 8 bits; for example 257 becomes 1 before the
        // enum conversion.
        affiInfo.afficheType = (eAfficheType)(byte)afficheType;
        affiInfo.porpertId = porpertyId;
        affiInfo.showTimes = 30;
        ErlList arrayTemplist = afficheArray.Value[2] as ErlList;
        // Without a link list the whole announcement is dropped: nothing is appended and the
        // callback is not invoked.
        if (arrayTemplist == null)
            return;
        List<tagAfficheTemp> listAfficheTemp = new List<tagAfficheTemp>(arrayTemplist.Value.Length);
        for (int i = 0; i < arrayTemplist.Value.Length; i++)
        {
            ErlArray arrayTemp = arrayTemplist.Value[i] as ErlArray;
            if (arrayTemp != null)
            {
                int hrefType=int.Parse(arrayTemp.Value[0].getValueString());
                // A link type of -1 is normalised to 0 before the enum conversion.
                if (hrefType == -1)
                {
                    hrefType = 0;
                }
                string strGoToWindowProp = arrayTemp.Value[1].getValueString();
                ErlArray arrayHref = arrayTemp.Value[2] as ErlArray;
                // Segments whose third element is not an array are skipped, so the stored list can
                // be shorter than the received one.
                if (arrayHref != null)
                {
                    string strHref = arrayHref.Value[0].getValueString();
                    string strHrefStr = arrayHref.Value[1].getValueString();
                    tagAfficheTemp afficheTempInfo = new tagAfficheTemp();
                    afficheTempInfo.hrefType = (eAfficheHrefType)(byte)hrefType;
                    afficheTempInfo.tagetPanle = strGoToWindowProp;
                    afficheTempInfo.hrefAddres = strHref;
                    afficheTempInfo.hrefContext = strHrefStr;
                    listAfficheTemp.Add(afficheTempInfo);
                }
            }
        }
        affiInfo.variables = listAfficheTemp;
        // The announcement is appended even if all of its segments were skipped.
        m_listAfficheInfos.Add(affiInfo);
        if (m_callBackPanelShow != null)
        {
            m_callBackPanelShow();
        }

    }
    public override void OnTimer(float fdeltaTime)
    {

    }
    public override void Destory()
    {
        // Removes the same handler that InitData subscribed.
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.AFFICHE_RECEIVE, OnReceiveAfficheMsg);
    }
}
