/*
 * Holds a main prize and five card ids taken from the server's GOODLUCK message. InitData
 * allocates the card array and subscribes the handler, each message overwrites both values, and
 * Destory removes the subscription. Callers read the values through the getters, and
 * BoolShowGoodLuck only allows display when the prize is positive and the array exists.
 */
using UnityEngine;

public class GoodLuckEntitySys : BaseSystem
{
    private int[] cardIds;
    /// <summary>
    /// Starts at -1, and Release sets it to 0, so in both states BoolShowGoodLuck returns false
    /// until a message brings a positive prize.
    /// </summary>
    private int m_intMainPrize = -1;

    public GoodLuckEntitySys()
    {
    }

    public int GetMainPrize()
    {
        return m_intMainPrize;
    }

    /// <summary>
    /// Returns the live array, so a later message changes values a caller already holds.
    /// </summary>
    public int[] m_arrayGoodLuckResoult()
    {
        return cardIds;
    }

    public bool BoolShowGoodLuck()
    {
        if (m_intMainPrize > 0 && cardIds != null)
        {
            return true;
        }

        return false;
    }

    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        cardIds = new int[5];
        MsgManager.GetSingel().eventSrv.SubscribeEvent(S2CMsgCMD.GOODLUCK, OnGoodLuckMsg);
        return true;
    }

    void OnGoodLuckMsg(tagBaseEvent baseEvent)
    {
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if (msgEvent == null)
            return;

        ErlKVMessage msg = msgEvent.msg;
        if(msg != null)
        {
            ErlArray alldata = msg.getValue("msg") as ErlArray;
            if (alldata != null)
            {
                // Expects the payload [prize, [five card ids]]; int.Parse throws on a non-numeric
                // value.
                m_intMainPrize = int.Parse(alldata.Value[0].getValueString());
                ErlArray carddata = alldata.Value[1] as ErlArray;
                cardIds[0] = int.Parse(carddata.Value[0].getValueString());
                cardIds[1] = int.Parse(carddata.Value[1].getValueString());
                cardIds[2] = int.Parse(carddata.Value[2].getValueString());
                cardIds[3] = int.Parse(carddata.Value[3].getValueString()); 
                cardIds[4] = int.Parse(carddata.Value[4].getValueString());
            }          
        }
    }

    public override void OnTimer(float fdeltaTime) { }

    public override void Destory()
    {
        MsgManager.GetSingel().eventSrv.UnSubscribeEvent(S2CMsgCMD.GOODLUCK, OnGoodLuckMsg);
    }

    public void Release()
    {
        m_intMainPrize = 0;
    }
}
