/*
 * Holds the client state for advancing a card: the card being advanced, the target and material
 * ids sent to the server, and the panel the player came from. ShowAdvancedPanel(true, ...) stores
 * the selected card and that panel's name, opens "AdvancedAnchor" and hides the source panel.
 * ShowAdvancedPanel(false, ...) reopens the stored panel and clears that state. SendAdvanceMsg
 * posts the target and material ids. OnReceiveAdvanceMsg either shows a message box for a known
 * error atom, or on success unlocks a skill, writes the card's new max level and level, shows the
 * animation panel and closes the advance panel.
 */
using System.Collections.Generic;
using UnityEngine;   

public class AdvancedEntitySys : BaseSystem
{
    #region 变量
    //进阶主卡
    private Cards m_AdvancedCard = null;      
    /// <summary>
    /// Written from the success reply in OnReceiveAdvanceMsg, so it only holds the skill id of the
    /// last successful advance.
    /// </summary>
    public int m_nSkillId=0;
    /// <summary>
    /// Also written from the success reply, and copied onto the card's MAX_LEVEL base property.
    /// </summary>
    public int m_nMaxLevel=0;
    /// <summary>
    /// Name of the panel hidden when the advance panel opened; ShowAdvancedPanel(false, ...)
    /// reopens it and then resets this to empty.
    /// </summary>
    private string m_strOpenedPanelName = string.Empty;
    //进阶目标卡牌id
    public string m_nAdvanceCardId = "0";
    //素材id
    public string strMaterial = "0";
    //当前选择食物 用于资源加载
    public List<Cards> m_ListSelectCardsTemp = new List<Cards>();
    #endregion

    #region 具体方法

    /// <summary>
    /// Resets only the request fields and the skill id; the advanced card, the stored panel name,
    /// m_nMaxLevel and the selection list keep their values.
    /// </summary>
    public void CleanData()
    {
        m_nAdvanceCardId = "0";
        m_nSkillId = 0;
        strMaterial = "0";
    }
    //当前选择食物 用于资源加载
    public List<Cards> itfSelectCards
    {
        get
        {
            // Returns the live list rather than a copy, so callers that add or remove items change
            // this system's list directly.
            return m_ListSelectCardsTemp;
        }
    }
    //进阶卡牌对象
    public Cards itfAdvancedCard
    {
        get
        {
            return m_AdvancedCard;
        }
        set
        {
            m_AdvancedCard = value;
        }
    }
    /// <summary>
    /// The setter writes the same field that ShowAdvancedPanel uses, so setting it decides which
    /// panel a later close will reopen.
    /// </summary>
    public string itfStrOpenedPanelName
    {
        get
        {
            return m_strOpenedPanelName;
        }
        set
        {
            m_strOpenedPanelName = value;
        }
    }
    /// <summary>
    /// Adds nothing beyond the base initialisation and always reports success.
    /// </summary>
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        return true;
    }
    public override void BackInit()
    {
    }
    public override void OnTimer(float fdeltaTime)
    {
    }
    public override void Destory()
    {
    }
    //进阶
    public void SendAdvanceMsg()
    {
        // Both ids go out as strings, so if they were never set after CleanData the value "0" is
        // sent as is.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.PLAYER_ADVANCE);
        kv.addValue("mainid", new ErlString(m_nAdvanceCardId));
        kv.addValue("foodsid", new ErlString(strMaterial));
        // The reply is routed to OnReceiveAdvanceMsg.
        MsgManager.GetSingel().SendMsg(kv, OnReceiveAdvanceMsg);
    }

    public void OnReceiveAdvanceMsg(Connect c, object obj)
    {
        ErlKVMessage kv = obj as ErlKVMessage;

        if (kv == null) return;

        // The reply's "msg" is either an atom carrying an error code or an array carrying the
        // success data; an atom that matches none of the five codes below shows nothing.
        if (kv.getValue("msg") is ErlAtom)
        {
            ErlAtom type = kv.getValue("msg") as ErlAtom;
            if (type == null) return;

            string strType = type.Value;
            if (string.IsNullOrEmpty(strType) == true) return;

            // Each known error code maps to its own localized text key and is shown in a
            // one-button message box.
            if (strType.Equals("player_error"))
            {
                UIMessageBox.GetSingel().Show("@{606}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
            else if (strType.Equals("level_at_max"))
            {
                UIMessageBox.GetSingel().Show("@{732}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
            else if (strType.Equals("not_full_level"))
            {
                UIMessageBox.GetSingel().Show("@{651}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
            else if (strType.Equals("num_error"))
            {
                UIMessageBox.GetSingel().Show("@{678}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
            else if (strType.Equals("player_busy"))
            {
                UIMessageBox.GetSingel().Show("@{607}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            }
        }
        else if (Global.GetMainPlayer() != null)
        {
            // Success payload order is [skill id, max level, card guid, level], so the guid sits
            // at index 2 and the level at index 3; for example {5, 40, "g1", 1} unlocks skill 5 on
            // card "g1" and sets max level 40 and level 1.
            ErlArray array = kv.getValue("msg") as ErlArray;
            if (array != null)
            {
                m_nSkillId = StringKit.toInt(array.Value[0].getValueString());
                m_nMaxLevel = StringKit.toInt(array.Value[1].getValueString());
                int cardLevel = StringKit.toInt(array.Value[3].getValueString());
                string strGuid = array.Value[2].getValueString();

                // The guid is looked up among the main player's player cards; if no card matches,
                // no card data changes, but the panels below still switch.
                PlayerCards cardRole = Global.GetMainPlayer().GetCards(eCardsType.E_CARDS_PLAYER, strGuid) as PlayerCards;
                if (cardRole != null)
                {
                    SkillEntitySys skillEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_SKILL) as SkillEntitySys;
                    if (skillEntitySys != null)
                    {
                        // Passes false as the lock flag for the new skill on this card.
                        skillEntitySys.SetSkillLock(strGuid, m_nSkillId, false);
                    }

                    //设置新的潜力和等级
                    cardRole.SetBaseProperty<int>((uint)eCardsBaseProperty.MAX_LEVEL, m_nMaxLevel);
                    cardRole.SetBaseProperty<int>((uint)eCardsBaseProperty.LEVEL, cardLevel);
                }
            }
            // Shown whenever the reply is not an atom and the main player exists, even if the
            // array was missing.
            GuiMgr.GetSingel().ShowPanelObj("AdvanceAnimationAnchor",true);

            //关闭进阶卡牌窗口
            GuiMgr.GetSingel().ShowPanelObj("AdvancedAnchor", false,true);
        }
    }
    //显示进阶界面
    public void ShowAdvancedPanel(bool bShow, Cards cardSelected, string strOpenedPanelName)
    {
        // When showing, a null card or an empty panel name makes the call do nothing: no panel
        // changes and no state is stored.
        if (bShow)
        {
            if ((cardSelected != null) && (string.IsNullOrEmpty(strOpenedPanelName) == false))
            {
                m_AdvancedCard = cardSelected;
                //原窗体的名称
                m_strOpenedPanelName = strOpenedPanelName;

                //打开进阶窗口
                GuiMgr.GetSingel().ShowPanelObj("AdvancedAnchor", true);

                //隐藏之前的窗口
                GuiMgr.GetSingel().ShowPanelObj(strOpenedPanelName, false);
            }
        }
        else
        {
            //如果之前没有原始的窗口名字，就赋一个默认值
            if(string.IsNullOrEmpty(m_strOpenedPanelName))
            {
                // Falls back to the bag panel when the advance panel was opened without a recorded
                // source, for example after a direct close.
                m_strOpenedPanelName = "BagAnchor";
            }

            //显示原来的窗口
            GuiMgr.GetSingel().ShowPanelObj(m_strOpenedPanelName, true);

            //关闭进阶界面
            GuiMgr.GetSingel().ShowPanelObj("AdvancedAnchor", false,true);

            //清空相关的变量
            m_AdvancedCard = null;
            // Cleared so that the next open has to supply its own source panel.
            m_strOpenedPanelName = string.Empty;
        }
    }
    #endregion
}
