/*
 * Shows the main player's achievements as a scroll list of rows cloned from a template. The panel
 * starts shrunk and waits for the global title-opened event. One frame after that event, a
 * coroutine finds the widgets, subscribes to the player's achievement messages, builds the list
 * and restores full size. Each rebuild clears the view and adds one row per entry of the
 * achievement system's list. Claiming an award reads the achievement id back from the row's sid
 * label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region 成就主界面Panel
public class AchievementPanel : BasePanel
{
    /// <summary>
    /// 成就列表滚动视图
    /// </summary>
    private UIScorllViewEx m_uiScorllView = null;
    /// <summary>
    /// 成就条子模板
    /// </summary>
    private GameObject m_objItemTemp = null;
    /// <summary>
    /// Set on the first run of Initialization so InitPanel and the scale reset happen once.
    /// </summary>
    private bool m_bInit = false;

    // Use this for initialization
    void Start()
    {
        // Near-zero scale keeps the empty panel out of sight until Initialization sets it back to
        // 1.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }

    /// <summary>
    /// 标题栏打开后再加载UI数据
    /// </summary>
    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribing first means only the first title event starts loading.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine runs on GameMainObj, not on this panel, so the check in Initialization
        // covers the panel being destroyed during the frame it waits.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    private IEnumerator Initialization()
    {
        yield return null;
        // Unity's overloaded comparison makes this false once the panel has been destroyed.
        if (this != null && !m_bInit)
        {
            m_bInit = true;
            InitPanel();
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitPanel()
    {
        m_uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ScorllViewPanel");
        m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ItemTemp");
        // Without a main player here there is no subscription, and RestScorllViewPanel returns
        // early, so the list stays empty.
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.Entity_EVENT_ACHIEVE_MSG, OnAchieveMsgEvent);
        }
        RestScorllViewPanel();
    }

    void OnDestroy()
    {
        // Also removed here in case the title event never arrived.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.Entity_EVENT_ACHIEVE_MSG, OnAchieveMsgEvent);
        }
    }

    /// <summary>
    /// 成就信息变化，刷新列表
    /// </summary>
    private void OnAchieveMsgEvent(tagBaseEvent baseEvent)
    {
        tagEntityGetAchieveMsgEvent achieveEvent = baseEvent as tagEntityGetAchieveMsgEvent;
        // Only events flagged for refresh rebuild the list.
        if (achieveEvent != null && achieveEvent.bRefresh)
        {
            RestScorllViewPanel();
        }
    }

    /// <summary>
    /// 重设画布：按成就系统的顺序（可领取的在前）列出所有成就
    /// </summary>
    public void RestScorllViewPanel()
    {
        // Until InitPanel has run the widgets are null, so early calls from OnReConnection or an
        // award callback do nothing.
        if (m_uiScorllView == null || m_objItemTemp == null || Global.GetMainPlayer() == null)
        {
            return;
        }
        AchievementEntitySys sysAchievement = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
        if (sysAchievement == null)
        {
            return;
        }
        m_uiScorllView.ClearAllItem();
        List<tagAchieveInfor> listAchieve = sysAchievement.ItfListTagAchieveiInfor;
        // The index becomes the row name suffix, e.g. AchieveItem0. An entry skipped in AddItem
        // still uses up its index.
        for (int i = 0; i != listAchieve.Count; ++i)
        {
            AddItem(i, listAchieve[i]);
        }
        // Layout runs once, after every row is added.
        m_uiScorllView.LayOut();
    }

    /// <summary>
    /// 添加成就条目
    /// </summary>
    private void AddItem(int nIndex, tagAchieveInfor achieveInfor)
    {
        // Rows are described by the achievement table looked up by sid. An id missing from the
        // table gets no row.
        Property property = DataManager.GetSingel().itfAchievementPropertyLoader.GetProperty(achieveInfor.nAchieveSid);
        if (property == null)
        {
            return;
        }
        GameObject objItem = (GameObject)GameObject.Instantiate(m_objItemTemp);
        if (objItem != null)
        {
            objItem.name = "AchieveItem" + nIndex;
            objItem.SetActive(true);
            UpdateItemPropert(achieveInfor, property, objItem);
            m_uiScorllView.AddItem(objItem);
        }
    }

    /// <summary>
    /// 更新成就条目属性：名称、描述、进度，可领取时显示[领取]按钮，已领取时显示已领取标记
    /// </summary>
    private void UpdateItemPropert(tagAchieveInfor achieveInfor, Property property, GameObject objItem)
    {
        UILabel uilabelSid = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelSid");
        UILabel uilabelName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelName");
        UILabel uilabelContent = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelContent");
        UILabel uilabelProgress = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelProgress");
        GameObject btnGet = GuiMgr.GetSingel().GetPanelObj(objItem, "ButtonGet");
        GameObject objSpriteGot = GuiMgr.GetSingel().GetPanelObj(objItem, "SpriteGot");
        if (uilabelSid == null || uilabelName == null || uilabelContent == null || uilabelProgress == null || btnGet == null || objSpriteGot == null)
        {
            return;
        }
        // The sid label is what OnGetAwardBtnClick parses to know which award to claim.
        uilabelSid.text = achieveInfor.nAchieveSid.ToString();
        uilabelName.text = property.ToString((uint)eAchievementDataProperty.ACHIEVE_NAME);
        uilabelContent.text = property.ToString((uint)eAchievementDataProperty.ACHIEVE_CONTENT_TEXT);
        //没有进度时显示成绩默认值
        string strDone = achieveInfor.nDoneProgress.Count > 0 ? achieveInfor.nDoneProgress[0] : property.ToString((uint)eAchievementDataProperty.ACHIEVE_TARGET_DEFAULT_VALUE);
        // For example, progress "3" and target "10" show "3/10".
        uilabelProgress.text = strDone + "/" + property.ToString((uint)eAchievementDataProperty.ACHIEVE_TARGET);
        //0 可领取 1 已领取 -1 进行中
        btnGet.SetActive(achieveInfor.nState == 0);
        objSpriteGot.SetActive(achieveInfor.nState == 1);
    }

    /// <summary>
    /// [领取]按钮点击
    /// </summary>
    public void OnGetAwardBtnClick(GameObject objBtn)
    {
        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        // The button's parent must be the row that holds LabelSid.
        UILabel uilabelSid = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelSid");
        AchievementEntitySys sysAchievement = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_ACHIEVE) as AchievementEntitySys;
        if (uilabelSid != null && sysAchievement != null)
        {
            //领取成功后重排过的列表重新绘制
            sysAchievement.SendGetAwardMsg(int.Parse(uilabelSid.text), RestScorllViewPanel);
        }
    }

    /// <summary>
    /// [主页]按钮点击
    /// </summary>
    public void OnMianPageBtnClick()
    {
        // Returns to the main page by showing its anchor and hiding this panel's anchor.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("AchievementAnchor", false, true);
    }

    /// <summary>
    /// 断线重连：成就系统重新收到全部成就后刷新
    /// </summary>
    public override void OnReConnection()
    {
        // Rebuilds from the achievement system's list once it has been received again.
        RestScorllViewPanel();
    }
}
#endregion
