/*
 * Plain data holders for one mail entry and the items attached to it, with no behaviour of their
 * own.
 */
using System.Collections.Generic;

public class tagMailItemData
{
    public int nItemId;
    public int nItemNum;
    public eMailItemType itemType = eMailItemType.E_MIT_MAX;
}

public class tagMailData
{
    public int nTime;
    public int nEventId;
    public eMailType mailType = eMailType.E_MT_MAX;
    public string nGUID = "0";
    /// <summary>
    /// Both lists start null until assigned, unlike curBtnTypes, which starts as an empty array.
    /// </summary>
    public List<string> listVal;
    public List<tagMailItemData> listMailData;
    public eMailItemBtnType[] curBtnTypes = new eMailItemBtnType[0];
    public bool bReceive;
    public string strInfoVal;
}
