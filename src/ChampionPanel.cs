/*
 * Drives a two-stage prediction screen: the group stage, where two teams are picked per group,
 * then a 34-slot knockout bracket that is filled round by round and submitted with a gold stake.
 * Start hides the panel by scaling it to almost zero and waits for a global event. That event
 * starts the Initialization coroutine, which finds the child widgets, registers RestChampionPanel
 * as the ChampionEntitySys callback, fires the GUI init events and restores the scale. Whichever
 * data fields the entity system holds decide which of three redraw routines runs. Button handlers
 * move picks between UI slots, and RestGroupPanelSelect or RestDieOutPanelSelect rebuild the
 * running payout estimate through AddWillGet after every change.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using System.Collections;

/// <summary>
/// Public handlers take the clicked GameObject as their only argument, the form used by the
/// UIButtonMessage components this panel enables and disables. Nearly all state lives in the active
/// flags of child objects: for each Team slot, which of its UnLock, SeletedCountry and UnSelect
/// children is shown, and the sprite names written into them. The fields below only hold widget
/// roots, the entity system and the payout estimate.
/// </summary>
public class ChampionPanel : MonoBehaviour
{
    /// <summary>
    /// Container of the bottom buttons (BtnLast, BtnSubmit, BtnNext, BtnRest, BtnRest2,
    /// BtnMyIntoes, BtnInput, BtnWillGet). Initialization renames it and passes it to
    /// OnBtnTitelClick, so its name also steers that tab switch.
    /// </summary>
    private GameObject m_ObjBtnGroups;
    /// <summary>
    /// Background whose SpriteTitle and LabelDescptriton children are shown in the group view and
    /// hidden in the knockout view, where DieOutTitle is shown instead.
    /// </summary>
    private GameObject m_ObjChampionBackground;
    /// <summary>
    /// Knockout root holding the children Team1 to Team34 and the SubmitPanel confirmation dialog.
    /// Team1-16 are the opening slots, and each later slot is filled from a pair of earlier ones
    /// through GetDesIndexByCurIndex.
    /// </summary>
    private GameObject m_ObjDieOutMatch;
    /// <summary>
    /// Group-stage root whose children are named with an upper-case group letter followed by
    /// "teamGroup", for example "AteamGroup". Each has team slots plus two pick slots, Team3 and
    /// Team6.
    /// </summary>
    private GameObject m_ObjGroupsMatch;
    /// <summary>
    /// History list whose rows are named with a 1-based number followed by "DragItem". Row buttons
    /// find their row three parents up.
    /// </summary>
    private GameObject m_ObjGuessHistories;
    /// <summary>
    /// Source of all bracket data and the target of every submit, query and delete call. It stays
    /// null until Initialization has run, so handlers that dereference it only work after the panel
    /// has been opened.
    /// </summary>
    private ChampionEntitySys m_ChamionSys;
    /// <summary>
    /// Stake value that RestBtnStuts writes into the BtnInput label. Nothing in this class assigns
    /// it after this initializer.
    /// </summary>
    private int m_IntDefultInto = 10000;
    /// <summary>
    /// Estimated payout that AddWillGet writes and RestBtnStuts displays. RestIntoProjectCallBack,
    /// RestGroupPanelSelect and RestDieOutPanelSelect reset it to 0 before any recount.
    /// </summary>
    private double m_IntWillGetGoldNum = 0;
    /// <summary>
    /// Five sums of team odds, one per round. Slot 0 takes group picks and knockout slots 1-16,
    /// slot 1 slots 17-24, slot 2 slots 25-28, slot 3 slots 29-32 and slot 4 slots 33 and 34.
    /// AddWillGet weights the five sums differently when it computes the payout.
    /// </summary>
    private double[] m_DoubleOdds = new double[5];
    /// <summary>
    /// Title tab currently shown as selected. OnBtnTitelClick compares against it to ignore a
    /// repeat click on the same tab and to restore the previous tab's Background.
    /// </summary>
    private GameObject m_objBtnLastSelectTitel;
	// Use this for initialization
	void Start ()
	{
        //初始化冠军模块
	    this.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        // The 0.001 scale set above keeps the panel practically invisible until Initialization
        // sets it back to 1. Widget lookup and data binding wait for the main-background
        // open-title event instead of running here.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
	}


    /// <summary>
    /// Handles the open-title event for this panel. It unsubscribes itself before starting
    /// initialization, so a second firing of the event does not bind the panel twice.
    /// </summary>
    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // The coroutine runs on the GameMainObj singleton rather than on this component. It
        // therefore keeps running while this object is inactive, which is why Initialization
        // checks whether the component still exists.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

	/// <summary>
	/// Waits one frame, then gathers the widget roots and the entity system. When all of them are
	/// found, it hooks the system's callback, announces the widget through the GUI init events,
	/// reveals the panel and selects the first title tab.
	/// </summary>
	IEnumerator Initialization()
    {
        //加载遵从界面加载顺序，不能够使用渐变进度条
        yield return null;
        // Unity overloads == so that a destroyed component compares equal to null. This guard
        // skips all widget work when the panel was destroyed during the frame that was just
        // yielded.
        if (this != null)
        {
            //获取界面组件
            m_ObjBtnGroups = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "BtnGroups");
            m_ObjChampionBackground = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ChampionBackground");
            m_ObjDieOutMatch = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "DieOutMatch");
            m_ObjGroupsMatch = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GroupsMatch");
            m_ObjGuessHistories = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "GuessHistories");
            // The system is fetched from the main player on each initialization rather than cached
            // anywhere else. RestChampionPanel and all handlers reach the data through this
            // reference.
            m_ChamionSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_WORLCUP_CHAMPION) as ChampionEntitySys;

            //数据检查
            if (m_ObjBtnGroups == null || m_ObjChampionBackground == null || m_ObjDieOutMatch == null || m_ObjGroupsMatch == null || m_ObjGuessHistories == null || m_ChamionSys == null)
            {
                // If any widget root or the system is missing, the coroutine yields one more frame
                // and ends. The callback is then never registered and the panel stays at its tiny
                // scale.
                yield return null;
            }
            else
            {
                //刷新界面数据源
                m_ChamionSys.itfPanelCallBack = RestChampionPanel;

                //发送界面刷新消息
                tagGuiInitEvent eventInit = new tagGuiInitEvent();
                // Both events carry the same payload object: the panel's GameObject and its name.
                // BEGIN and END are fired back to back, with no work in between.
                eventInit.objWidget = this.gameObject;
                eventInit.strWidgetName = this.gameObject.name;
                // Listeners of GUI_EVENT_INIT_BEGIN run before the panel becomes visible at full
                // scale on the next line.
                GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_BEGIN, eventInit);
                GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_INIT_END, eventInit);

                // Restores the scale that Start shrank, which makes the panel visible.
                this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

                // OnBtnTitelClick branches on whether the button name contains "1" or "2".
                // Renaming the container to "xx1" makes the call below take the champion branch,
                // which calls InitChampionMatches. m_objBtnLastSelectTitel is still null here, so
                // the repeat-click guard cannot stop the call.
                m_ObjBtnGroups.name = "xx1";
                OnBtnTitelClick(m_ObjBtnGroups);
            }

            // Runs after the call above, whether or not the data check passed. It replaces the
            // container reference that OnBtnTitelClick stored with the real first title button, so
            // a later click on that tab is treated as a repeat and returns early.
            m_objBtnLastSelectTitel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "Image ButtonTitel1");
        }
    }
	

    /// <summary>
    /// Detaches the panel from the entity system so that a later data refresh does not call
    /// RestChampionPanel on a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        if (m_ChamionSys != null)
        {
            // The system holds only one callback slot. Clearing it here also removes any other
            // callback that was assigned to that slot.
            m_ChamionSys.itfPanelCallBack = null;
        }
    }

    /// <summary>
    /// Called by the entity system through itfPanelCallBack whenever its data changes, and picks
    /// one view. A saved knockout plan (itfDieMatchInfo) wins first. Group-stage data
    /// (itfGroupMatches) is used when there is no plan. Server bracket data (itfServDieMatch) is
    /// used only when both of the others are null. For example, with both itfDieMatchInfo and
    /// itfGroupMatches set, the knockout view is drawn. With all three null, nothing is redrawn.
    /// </summary>
    private void RestChampionPanel()
    {
        if (m_ChamionSys.itfDieMatchInfo != null)
        {
            RestChampionDieOutMatchPanel();
        }else if (m_ChamionSys.itfGroupMatches != null && m_ChamionSys.itfDieMatchInfo == null)
        {
            RestChampionGroupMatchPanel();
        }else if (m_ChamionSys.itfServDieMatch != null && m_ChamionSys.itfGroupMatches == null && m_ChamionSys.itfDieMatchInfo == null)
        {
            RestChampionDieOutMatchByServData();
        }
    }

    //根据数据形显示淘汰赛
    private void RestChampionDieOutMatchByServData()
    {
         // Draws the knockout bracket from itfServDieMatch alone, with no saved plan. Entries 0-15
         // fill Team1-16, and entries 16-33 fill Team17-34. The first lines swap the group
         // container for the knockout container.
         m_ObjGroupsMatch.SetActive(false);
         m_ObjDieOutMatch.SetActive(true);

         // Switches the background from the group-stage title and description to the knockout
         // title. Both group widgets must be found for either of them to be hidden.
         GameObject objChampionTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "SpriteTitle");
         GameObject objChampionDesc = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "LabelDescptriton");
         if (objChampionDesc != null && objChampionTitle != null)
         {
             objChampionTitle.SetActive(false);
             objChampionDesc.SetActive(false);
         }
         GameObject objDieOutTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "DieOutTitle");
         if (objDieOutTitle != null)
         {
             objDieOutTitle.SetActive(true);
         }

        GameObject objBtnLast = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnLast");
        GameObject objBtnSubmit = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnSubmit");
        GameObject objBtnNext = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnNext");
        GameObject objBtnRest = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest");
        GameObject objBtnRest2 = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest2");
        GameObject objBtnMyIntoes = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnMyIntoes");
        // Knockout button layout: only BtnLast and BtnSubmit are shown. All six buttons must be
        // found, otherwise none are changed.
        if (objBtnLast != null && objBtnSubmit != null && objBtnNext != null && objBtnRest != null && objBtnRest2 != null && objBtnMyIntoes != null)
        {
            objBtnLast.SetActive(true);
            objBtnSubmit.SetActive(true);
            objBtnNext.SetActive(false);
            objBtnRest.SetActive(false);
            objBtnRest2.SetActive(false);
            objBtnMyIntoes.SetActive(false);
            
            // In this server-data view the back button stays visible but its UIButtonMessage is
            // disabled, so clicking it sends no OnLast message.
            objBtnLast.GetComponent<UIButtonMessage>().enabled = false;
        }

        GameObject objTemp = null;
        // First-round slots Team1-16. An index past the end of the server array keeps the lookup
        // key at -1. The code treats a first result of "-1" from GetSidOddsByIndex as "no team"
        // and leaves that slot untouched.
        for (int i = 0; i < 16; i++)
        {
            objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + (i + 1).ToString());
            if (objTemp != null)
            {
                int iSelectGuid = -1;
                if (i < m_ChamionSys.itfServDieMatch.Length)
                {
                    iSelectGuid = m_ChamionSys.itfServDieMatch[i];
                }

                // GetSidOddsByIndex returns a string array. Element 0 is used both as the flag
                // sprite name and, wrapped in the @{ }@ markers, as the label text. AddWillGet
                // parses element 1 as the team's odds.
                string[] data = m_ChamionSys.GetSidOddsByIndex(iSelectGuid);
                GameObject objeUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                if (data[0].CompareTo("-1") != 0)
                {
                    GameObject objMask = GuiMgr.GetSingel().GetPanelObj(objTemp, "Mask");
                    GameObject objUnselected = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                    if (objeUnlock != null && objMask != null && objUnselected != null && objUnlock != null)
                    {
                        UILabel lableUn = GuiMgr.GetComponentOnParent<UILabel>(objeUnlock, "LabelCountryName");
                        UISprite spriteUn = GuiMgr.GetComponentOnParent<UISprite>(objeUnlock, "SpriteCountryIcon");

                        UILabel lablelock = GuiMgr.GetComponentOnParent<UILabel>(objeUnlock, "LabelCountryName");
                        UISprite spriteLock = GuiMgr.GetComponentOnParent<UISprite>(objeUnlock, "SpriteCountryIcon");

                        if (lableUn != null && spriteUn != null && lablelock != null && spriteLock != null)
                        {
                            // Opening slots show their team through the UnLock child. OnSubmit,
                            // OnSubmitChampion and RestDieOutPanelSelect all read slots 1-16
                            // through that child.
                            objeUnlock.SetActive(true);
                            lableUn.text = "@{" + data[0] + "}@";
                            spriteUn.spriteName = data[0];

                            lablelock.text = "@{" + data[0] + "}@";
                            spriteLock.spriteName = data[0];
                        }
                    }
                }

            }
        }

        // Later slots Team17-34 (i is zero-based). A filled slot shows SeletedCountry and hides
        // UnSelect and UnLock. The team name is still written into the hidden UnLock copy, because
        // OnSubmitChampion reads slots 17-32 from UnLock.
        for (int i = 16; i < 34; i++)
        {
            objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + (i + 1).ToString());
            if (objTemp != null)
            {
                int iSelectGuid = -1;
                if (i < m_ChamionSys.itfServDieMatch.Length)
                {
                    iSelectGuid = m_ChamionSys.itfServDieMatch[i];
                }

                string[] data = m_ChamionSys.GetSidOddsByIndex(iSelectGuid);
                GameObject objeSelected = GuiMgr.GetSingel().GetPanelObj(objTemp, "SeletedCountry");
                if (data[0].CompareTo("-1") != 0)
                {
                    GameObject objMask = GuiMgr.GetSingel().GetPanelObj(objTemp, "Mask");
                    GameObject objUnselected = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                    if (objeSelected != null && objMask != null && objUnselected != null)
                    {
                        UILabel lableSe = GuiMgr.GetComponentOnParent<UILabel>(objeSelected, "LabelCountryName");
                        UISprite spriteSe = GuiMgr.GetComponentOnParent<UISprite>(objeSelected, "SpriteCountryIcon");

                        UILabel lablelock = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelCountryName");
                        UISprite spriteLock = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");

                        if (lableSe != null && spriteSe != null && lablelock != null && spriteLock != null)
                        {
                            objeSelected.SetActive(true);
                            objUnselected.SetActive(false);
                            objUnlock.SetActive(false);
                            lableSe.text = "@{" + data[0] + "}@";
                            spriteSe.spriteName = data[0];

                            lablelock.text = "@{" + data[0] + "}@";
                            spriteLock.spriteName = data[0];
                        }
                    }
                    
                    // i 32 and 33 are Team33 and Team34, the two last slots. They display their
                    // answer through the SpriteAnser sprite inside UnSelect, which is made visible
                    // here alongside SeletedCountry.
                    if (i == 33 || i == 32)
                    {
                        objUnselected.SetActive(true);
                        UISprite spriteAnser = GuiMgr.GetComponentOnParent<UISprite>(objUnselected, "SpriteAnser");

                        UILabel lableSe = GuiMgr.GetComponentOnParent<UILabel>(objeSelected, "LabelCountryName");
                        UISprite spriteSe = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");
                        UILabel lablelock = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelCountryName");
                        if (spriteAnser != null && lableSe != null)
                        {
                            spriteAnser.gameObject.SetActive(true);
                            spriteAnser.spriteName = data[0];
                            lableSe.text = "@{" + data[0] + "}@";

                            spriteSe.spriteName = data[0];
                            lablelock.text = "@{" + data[0] + "}@";
                            objeSelected.SetActive(true);
                        }

                        GameObject objBtnMy = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnMyIntoes");
                        GameObject objBtnLastTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnLast");
                        // Reaching a filled final slot means the plan is complete. Submit and back
                        // are swapped for BtnMyIntoes and BtnRest2. objBtnSubmit and objBtnRest2
                        // come from the lookup at the top of this method.
                        if (objBtnMy != null && objBtnLastTemp != null)
                        {
                            objBtnSubmit.SetActive(false);
                            objBtnMy.SetActive(true);
                            objBtnRest2.SetActive(true);
                            objBtnLastTemp.SetActive(false);
                        }

                        UIButtonMessage btnMsg = GuiMgr.GetComponentOnParent<UIButtonMessage>(objTemp, "SeletedCountry");
                        if (btnMsg != null)
                        {
                            // Once the saved plan has a stake (intoNum greater than 0), the final
                            // slot's SeletedCountry stops sending click messages, so the player
                            // cannot edit it. Without a saved stake it stays clickable.
                            if (m_ChamionSys.itfDieMatchInfo != null && m_ChamionSys.itfDieMatchInfo.intoNum > 0)
                            {
                                btnMsg.enabled = false;
                            }
                            else
                            {
                                btnMsg.enabled = true;
                            }

                        }

                        GameObject objInto = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnInput");
                        GameObject objWill = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnWillGet");
                        if (objInto != null && objWill != null)
                        {
                            UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objInto, "Label");
                            UILabel lableWill = GuiMgr.GetComponentOnParent<UILabel>(objWill, "Label");
                            UILabel lableFuzhu = GuiMgr.GetComponentOnParent<UILabel>(objWill, "LabelTitle");
                            // Shows the staked amount and the gold already won from the saved
                            // plan. The caption is switched to the accumulated-earnings text,
                            // whereas the group view uses the expected-earnings caption.
                            if (lableInto != null && lableWill != null && lableFuzhu != null && m_ChamionSys.itfDieMatchInfo != null)
                            {
                                lableInto.text = m_ChamionSys.itfDieMatchInfo.intoNum.ToString();
                                lableWill.text = m_ChamionSys.itfDieMatchInfo.gotGoldNum.ToString();
                                lableFuzhu.text = "累计收益:";
                            }
                        }

                        
                    }
                }
                else
                {
                    // No team for this slot: the empty UnSelect state is shown. For the final two
                    // slots, SpriteAnser is also hidden, and OnSubmit then treats the plan as
                    // incomplete.
                    GameObject objUnselect = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    if (objUnselect != null)
                    {
                        objeSelected.SetActive(false);
                        objUnselect.SetActive(true);
                    }
                    if (i == 33 || i == 32)
                    {
                        objUnselect.SetActive(true);
                        UISprite spriteAnser = GuiMgr.GetComponentOnParent<UISprite>(objUnselect, "SpriteAnser");
                        if (spriteAnser != null)
                        {
                            spriteAnser.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    private void RestChampionDieOutMatchPanel()
    {
        // Draws the player's saved plan (itfDieMatchInfo.dieMatches) into the bracket. The slot
        // layout is the same as in the server-data view. Where the server already holds a result,
        // a mask overlay compares that result with the player's pick.
        m_ObjGroupsMatch.SetActive(false);
        m_ObjDieOutMatch.SetActive(true);

        GameObject objChampionTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "SpriteTitle");
        GameObject objChampionDesc = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "LabelDescptriton");
        if (objChampionDesc != null && objChampionTitle != null)
        {
            objChampionTitle.SetActive(false);
            objChampionDesc.SetActive(false);
        }
        GameObject objDieOutTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "DieOutTitle");
        if (objDieOutTitle != null)
        {
            objDieOutTitle.SetActive(true);
        }

        GameObject objBtnLast = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnLast");
        GameObject objBtnSubmit = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnSubmit");
        GameObject objBtnNext = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnNext");
        GameObject objBtnRest = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest");
        GameObject objBtnRest2 = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest2");
        GameObject objBtnMyIntoes = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnMyIntoes");
        // Same button layout as the server-data view, but BtnLast keeps its click message, so the
        // player can go back to the group stage.
        if (objBtnLast != null && objBtnSubmit != null && objBtnNext != null && objBtnRest != null && objBtnRest2 != null && objBtnMyIntoes != null)
        {
            objBtnLast.SetActive(true);
            objBtnSubmit.SetActive(true);
            objBtnNext.SetActive(false);
            objBtnRest.SetActive(false);
            objBtnRest2.SetActive(false);
            objBtnMyIntoes.SetActive(false);
        }

        GameObject objTemp = null;
        for (int i = 0; i < 16; i++)
        {
            objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + (i + 1).ToString());
            if (objTemp != null)
            {
                int iSelectGuid = -1;
                // The plan array is indexed like the server array: entry i belongs to Team(i+1).
                // Entries past its end leave the slot's lookup key at -1.
                if (i < m_ChamionSys.itfDieMatchInfo.dieMatches.Length)
                {
                    iSelectGuid = m_ChamionSys.itfDieMatchInfo.dieMatches[i];
                }

                string[] data = m_ChamionSys.GetSidOddsByIndex(iSelectGuid);
                GameObject objeUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                if (data[0].CompareTo("-1") != 0)
                {
                    GameObject objMask = GuiMgr.GetSingel().GetPanelObj(objTemp, "Mask");
                    GameObject objUnselected = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                    if (objeUnlock != null && objMask != null && objUnselected != null && objUnlock != null)
                    {
                        UILabel lableUn = GuiMgr.GetComponentOnParent<UILabel>(objeUnlock, "LabelCountryName");
                        UISprite spriteUn = GuiMgr.GetComponentOnParent<UISprite>(objeUnlock, "SpriteCountryIcon");

                        UILabel lablelock = GuiMgr.GetComponentOnParent<UILabel>(objeUnlock, "LabelCountryName");
                        UISprite spriteLock = GuiMgr.GetComponentOnParent<UISprite>(objeUnlock, "SpriteCountryIcon");

                        if (lableUn != null && spriteUn != null && lablelock != null && spriteLock != null)
                        {
                            objeUnlock.SetActive(true);
                            lableUn.text = "@{" + data[0] + "}@";
                            spriteUn.spriteName = data[0];

                            lablelock.text = "@{" + data[0] + "}@";
                            spriteLock.spriteName = data[0];
                        }
                    }

                    // A positive server entry at the same index means that slot is decided. The
                    // mask is shown and its BoxCollider turned off, so the mask itself takes no
                    // clicks.
                    if (m_ChamionSys.itfServDieMatch != null && m_ChamionSys.itfServDieMatch[i] > 0 && objMask != null && m_ChamionSys.itfDieMatchInfo != null)
                    {
                        objMask.SetActive(true);
                        if (objMask.GetComponent<BoxCollider>() != null)
                        {
                            objMask.GetComponent<BoxCollider>().enabled = false;
                        }
                        
                        UISprite spriteWOL = GuiMgr.GetComponentOnParent<UISprite>(objMask, "SpriteWOL");
                        // A server team equal to the player's pick gets the "sjbjc_oo" sprite,
                        // anything else gets "sjbjc_xx". For example, server 12 and pick 12 gives
                        // "sjbjc_oo", while server 12 and pick 7 gives "sjbjc_xx".
                        if (m_ChamionSys.itfServDieMatch[i] == iSelectGuid)
                        {
                            spriteWOL.spriteName = "sjbjc_oo";
                        }
                        else
                        {
                            spriteWOL.spriteName = "sjbjc_xx";
                        }
                    }
                }

            }
        }

        for (int i = 16; i < 34; i++)
        {
            objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + (i + 1).ToString());
            if (objTemp != null)
            {
                int iSelectGuid = -1;
                if (i < m_ChamionSys.itfDieMatchInfo.dieMatches.Length)
                {
                    iSelectGuid = m_ChamionSys.itfDieMatchInfo.dieMatches[i];
                }

                string[] data = m_ChamionSys.GetSidOddsByIndex(iSelectGuid);
                GameObject objeSelected = GuiMgr.GetSingel().GetPanelObj(objTemp, "SeletedCountry");
                // Slots 17-34 from the saved plan follow the same show and hide rules as the
                // server-data view, with the team name written into both the SeletedCountry and
                // UnLock copies.
                if (data[0].CompareTo("-1") != 0)
                {
                    GameObject objMask = GuiMgr.GetSingel().GetPanelObj(objTemp, "Mask");
                    GameObject objUnselected = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                    if (objeSelected != null && objMask != null && objUnselected != null)
                    {
                        UILabel lableSe = GuiMgr.GetComponentOnParent<UILabel>(objeSelected, "LabelCountryName");
                        UISprite spriteSe = GuiMgr.GetComponentOnParent<UISprite>(objeSelected, "SpriteCountryIcon");

                        UILabel lablelock = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelCountryName");
                        UISprite spriteLock = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");

                        if (lableSe != null && spriteSe != null && lablelock != null && spriteLock != null)
                        {
                            objeSelected.SetActive(true);
                            objUnselected.SetActive(false);
                            objUnlock.SetActive(false);
                            lableSe.text = "@{" + data[0] + "}@";
                            spriteSe.spriteName = data[0];

                            lablelock.text = "@{" + data[0] + "}@";
                            spriteLock.spriteName = data[0];
                        }
                    }

                    // Same mask rule as for the opening slots, with an extra length check because
                    // the server array may be shorter than the 34 slots walked here.
                    if (m_ChamionSys.itfServDieMatch != null && i < m_ChamionSys.itfServDieMatch.Length && m_ChamionSys.itfServDieMatch[i] > 0 && objMask != null && m_ChamionSys.itfDieMatchInfo != null)
                    {
                        objMask.SetActive(true);
                        if (objMask.GetComponent<BoxCollider>() != null)
                        {
                            objMask.GetComponent<BoxCollider>().enabled = false;
                        }
                        UISprite spriteWOL = GuiMgr.GetComponentOnParent<UISprite>(objMask, "SpriteWOL");
                        if (m_ChamionSys.itfServDieMatch[i] == iSelectGuid)
                        {
                            spriteWOL.spriteName = "sjbjc_oo";
                        }
                        else
                        {
                            spriteWOL.spriteName = "sjbjc_xx";
                        }
                    }
                    
                    // The final two slots get the same completed-plan handling as in the
                    // server-data view: answer sprite, button swap, click lock when a stake
                    // exists, and the stake and winnings labels.
                    if (i == 33 || i == 32)
                    {
                        objUnselected.SetActive(true);
                        UISprite spriteAnser = GuiMgr.GetComponentOnParent<UISprite>(objUnselected, "SpriteAnser");

                        UILabel lableSe = GuiMgr.GetComponentOnParent<UILabel>(objeSelected, "LabelCountryName");
                        UISprite spriteSe = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");

                        UILabel lablelock = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelCountryName");
                        if (spriteAnser != null && lableSe != null)
                        {
                            spriteAnser.gameObject.SetActive(true);
                            spriteAnser.spriteName = data[0];
                            lableSe.text = "@{" + data[0] + "}@";
                            spriteSe.spriteName = data[0];

                            lablelock.text = "@{" + data[0] + "}@";
                            objeSelected.SetActive(true);
                        }

                        GameObject objBtnMy = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnMyIntoes");
                        GameObject objBtnLastTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnLast");
                        if (objBtnMy != null && objBtnLastTemp != null)
                        {
                            objBtnSubmit.SetActive(false);
                            objBtnMy.SetActive(true);
                            objBtnRest2.SetActive(true);
                            objBtnLastTemp.SetActive(false);
                        }

                        UIButtonMessage btnMsg = GuiMgr.GetComponentOnParent<UIButtonMessage>(objTemp, "SeletedCountry");
                        if (btnMsg != null)
                        {
                            if (m_ChamionSys.itfDieMatchInfo != null && m_ChamionSys.itfDieMatchInfo.intoNum > 0)
                            {
                                btnMsg.enabled = false;
                            } else
                            {
                                btnMsg.enabled = true;
                            }
                            
                        }

                        GameObject objInto = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnInput");
                        GameObject objWill = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnWillGet");
                        if (objInto != null && objWill != null)
                        {
                            UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objInto, "Label");
                            UILabel lableWill = GuiMgr.GetComponentOnParent<UILabel>(objWill, "Label");
                            UILabel lableFuzhu = GuiMgr.GetComponentOnParent<UILabel>(objWill, "LabelTitle");
                            if (lableInto != null && lableWill != null && lableFuzhu != null && m_ChamionSys.itfDieMatchInfo != null)
                            {
                                lableInto.text = m_ChamionSys.itfDieMatchInfo.intoNum.ToString();
                                lableWill.text = m_ChamionSys.itfDieMatchInfo.gotGoldNum.ToString();
                                lableFuzhu.text = "累计收益:";
                            }
                        }
                    }
                }
                else
                {
                    GameObject objUnselect = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    if (objUnselect != null)
                    {
                        objeSelected.SetActive(false);
                        objUnselect.SetActive(true);
                    }
                    if (i == 33 || i == 32)
                    {
                        objUnselect.SetActive(true);
                        UISprite spriteAnser = GuiMgr.GetComponentOnParent<UISprite>(objUnselect, "SpriteAnser");
                        if (spriteAnser != null)
                        {
                            spriteAnser.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void ResChampion(GameObject btn)
    {
        // Asks for confirmation with a two-button message box before anything is reset. The answer
        // is delivered to ResChampionCallBack.
        UIMessageBox.GetSingel().Show("确定新建投注方案吗？", true, ResChampionCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
    }

    //重置竞猜冠军界面为新建方案界面
    private void ResChampionCallBack(bool bTrue)
    {
        // A declined confirmation leaves the panel as it is.
        if (bTrue == false)
        {
            return;
        }
     
        // OnNewInto asks the system for a fresh bracket and closes the history list. The panel is
        // then redrawn through the system callback, not here.
        OnNewInto(this.gameObject);
    }

    public void OnMyIntoClick(GameObject btn)
    {
        // Without a history list from the system there is nothing to show, and the history panel
        // stays closed.
        if (m_ChamionSys.itfListMatchHistory == null)
        {
            return;
        }

        RestHistoryListPanel(m_ChamionSys.itfListMatchHistory);

    }

    private void RestHistoryListPanel(List<tagChionHistoryInfo> list)
    {
        // Fills the five history rows "1DragItem" to "5DragItem" from the first five list entries.
        // Rows beyond the list length get a null entry and show their Lock state.
        for (int i = 0; i < 5; i++)
        {
            GameObject objContent = GuiMgr.GetSingel().GetPanelObj(m_ObjGuessHistories, (i + 1).ToString() + "DragItem");
            if(objContent == null && i == 9)
            {
                objContent = GuiMgr.GetSingel().GetPanelObj(m_ObjGuessHistories, "9ZDragItem");
            }
            tagChionHistoryInfo tagHistory = null;
            if(i < list.Count)
            {
                tagHistory = list[i];
            }

            if (objContent != null)
            {
                if (tagHistory != null)
                {
                    GameObject objLock = GuiMgr.GetSingel().GetPanelObj(objContent, "Lock");
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objContent, "UnLock");
                    if (objLock != null && objUnlock != null)
                    {
                        UILabel iNum = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelNum");
                        UILabel teamName = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelTeamName");
                        UILabel intonum = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelIntoNum");
                        UILabel willNum = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelWillGetNum");
                        if (iNum != null && teamName != null && intonum != null && willNum != null)
                        {
                            // The entry number comes from the entry's position in the list plus
                            // one. For distinct entries that equals the row number, for example
                            // row 2 shows the marker followed by 2.
                            iNum.text = "注" + (list.IndexOf(tagHistory) + 1).ToString();
                            // The team label comes from the plan's championGroupSid through
                            // GetSidOddsByIndex. The stake and winnings labels are the plan's
                            // intoGoldNum and GotGoldNum.
                            string[] data = m_ChamionSys.GetSidOddsByIndex(tagHistory.championGroupSid);
                            teamName.text = "@{" + data[0] + "}@";

                            intonum.text = tagHistory.intoGoldNum.ToString();
                            willNum.text = tagHistory.GotGoldNum.ToString();
                            objLock.SetActive(false);
                            objUnlock.SetActive(true);
                        }
                    }

                }
                else
                {
                    GameObject objLock = GuiMgr.GetSingel().GetPanelObj(objContent, "Lock");
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objContent, "UnLock");
                    if (objLock != null && objUnlock != null)
                    {
                        objLock.SetActive(true);
                        objUnlock.SetActive(false);
                    }
                }

            }
        }
        // Shown after filling, whether or not any rows matched a list entry.
        m_ObjGuessHistories.SetActive(true);
    }

    private void RestChampionGroupMatchPanel()
    {
        // Draws the group-stage view: the group container and the group title are visible, and
        // Next and Rest are the only active buttons. The stake and payout labels get placeholders
        // and the expected-earnings caption.
        m_ObjGroupsMatch.SetActive(true);
        m_ObjDieOutMatch.SetActive(false);

        GameObject objChampionTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "SpriteTitle");
        GameObject objChampionDesc = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "LabelDescptriton");
        if (objChampionDesc != null && objChampionTitle != null)
        {
            objChampionTitle.SetActive(true);
            objChampionDesc.SetActive(true);
        }
        GameObject objDieOutTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "DieOutTitle");
        if (objDieOutTitle != null)
        {
            objDieOutTitle.SetActive(false);
        }

        GameObject objBtnLast = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnLast");
        GameObject objBtnSubmit = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnSubmit");
        GameObject objBtnNext = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnNext");
        GameObject objBtnRest = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest");
        GameObject objBtnRest2 = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest2");
        GameObject objBtnMyIntoes = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnMyIntoes");
        // Unlike the knockout views, this check also requires BtnRest2, so a missing BtnRest2
        // skips the whole button and label setup below.
        if (objBtnLast != null && objBtnSubmit != null && objBtnNext != null && objBtnRest != null && objBtnMyIntoes != null && objBtnRest2 != null)
        {
            objBtnLast.SetActive(false);
            objBtnSubmit.SetActive(false);
            objBtnNext.SetActive(true);
            objBtnRest.SetActive(true);
            objBtnMyIntoes.SetActive(false);
            objBtnRest2.SetActive(false);

            GameObject objInto = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnInput");
            GameObject objWill = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnWillGet");
            if (objInto != null && objWill != null)
            {
                UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objInto, "Label");
                UILabel lableWill = GuiMgr.GetComponentOnParent<UILabel>(objWill, "Label");
                UILabel lableFuzhu = GuiMgr.GetComponentOnParent<UILabel>(objWill, "LabelTitle");
                if(lableInto != null && lableWill != null && lableFuzhu != null)
                {
                    lableInto.text = "???";
                    lableWill.text = "?????";
                    lableFuzhu.text = "预计收益:";
                }
            }
        }

        // Clears every group pick and resets the estimate before the teams are drawn. Its
        // RestBtnStuts call rewrites the two value labels set just above, to 10000 and 0, so only
        // the caption set above remains.
        RestIntoProjectCallBack(true);
        GameObject objTemp = null;
        GameObject objTemp1 = null;
        // Each group from the system finds its widget by upper-case name, so group "b" is drawn
        // into "BteamGroup". Groups without a matching widget are skipped.
        foreach (tagGroupMatchInfo info in m_ChamionSys.itfGroupMatches)
        {
            string strName = info.groupName;
            strName = strName.ToUpper();
            objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjGroupsMatch, strName + "teamGroup");
            if (objTemp != null)
            {
                for (int i = 0; i < info.teames.Length; i++)
                {
                    // Team slots are numbered around the pick slot Team3: team 0 goes to Team1,
                    // team 1 to Team2, team 2 to Team4 and team 3 to Team5. The upper pick slot
                    // Team6 is not reached while a group has at most four teams.
                    int n = i + 1;
                    if (n >= 3)
                    {
                        n++;
                    }

                    objTemp1 = GuiMgr.GetSingel().GetPanelObj(objTemp, "Team" + n.ToString());
                    string[] strs = m_ChamionSys.GetSidOddsByIndex(info.teames[i]);

                    if (objTemp1 != null && strs != null)
                    {
                        GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp1, "UnLock");
                        GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(objTemp1, "SeletedCountry");
                        GameObject objMask = GuiMgr.GetSingel().GetPanelObj(objTemp1, "SeletedCountry");


                        // Element 0 of the lookup is parsed as an integer id. Only positive ids
                        // are drawn, and the number itself becomes the label key and the sprite
                        // name. A non-numeric element 0 would make int.Parse throw.
                        int guid = int.Parse(strs[0]);
                        if (objUnlock != null && guid > 0 && objSeleted != null)
                        {
                            UILabel lable = GuiMgr.GetComponentOnParent<UILabel>(objUnlock, "LabelCountryName");
                            UISprite sprite = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");
                            if (lable != null && sprite != null)
                            {
                                lable.text = "@{" + guid + "}@";
                                sprite.spriteName = guid.ToString();
                            }
                        }
                    }
                }
            }
        }
    }

    //切换竞猜类型
    public void OnBtnTitelClick(GameObject btn)
    {
        // Switches between the two prediction tabs. A click on the tab that is already selected
        // does nothing. Otherwise the previous tab's Background is shown again and the new tab's
        // Background is hidden, which is how the selected tab is marked.
        if(m_objBtnLastSelectTitel != null && m_objBtnLastSelectTitel == btn)
        {
            return;
        }
        else
        {
            if(m_objBtnLastSelectTitel != null)
            {
                GameObject objeBack = GuiMgr.GetSingel().GetPanelObj(m_objBtnLastSelectTitel, "Background");
                if(objeBack != null)
                {
                    objeBack.SetActive(true);
                }
            }
            GameObject objeTemp = GuiMgr.GetSingel().GetPanelObj(btn, "Background");
            if(objeTemp != null)
            {
                objeTemp.SetActive(false);
            }
            m_objBtnLastSelectTitel = btn;
        }

        string strRes = btn.name;
        // The tab is chosen by a digit in the button name. A name containing "1" loads the
        // champion data and shows ChampionPanel. Otherwise, a name containing "2" opens the
        // football WOL system's panel and shows WOLPanel. A name with both digits, such as "x12",
        // takes the first branch.
        if (strRes.Contains("1"))
        {
            m_ChamionSys.InitChampionMatches();
            GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ChampionPanel").SetActive(true);
            GuiMgr.GetSingel().GetPanelObj(this.gameObject, "WOLPanel").SetActive(false);
        }
        else if(strRes.Contains("2"))
        {
            
           FootBallWolEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALL_WOL) as FootBallWolEntitySys;
           sys.ShowPanel();
           GuiMgr.GetSingel().GetPanelObj(this.gameObject, "WOLPanel").SetActive(true);
           GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ChampionPanel").SetActive(false);
        }
    }

    public void OnMianPageBtnClick(GameObject btn)
    {
        // Goes back to the main page by showing MainAnchor and hiding FootBallGamePlayAnchor, with
        // GuiMgr's extra flag set for the hide.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor",true);
        GuiMgr.GetSingel().ShowPanelObj("FootBallGamePlayAnchor", false, true);
    }

    //刷新竞猜冠军界面按钮状态
    private void RestBtnStuts()
    {
        // Writes the current stake default and payout estimate into the BtnInput and BtnWillGet
        // labels. The estimate is a double, so a value such as 5400.5 appears with its fraction.
        GameObject objInto = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnInput");
        GameObject objWill = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnWillGet");
        if (objInto != null && objWill != null)
        {
            UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objInto, "Label");
            UILabel lableWill = GuiMgr.GetComponentOnParent<UILabel>(objWill, "Label");
            if(lableInto != null && lableWill != null)
            {
                lableInto.text = m_IntDefultInto.ToString();
                lableWill.text = m_IntWillGetGoldNum.ToString();
            }
        }
    }

    //选择列表中某一项
    public void OnTeamSelect(GameObject btn)
    {
        // Group-stage team click. btn is a team slot, and its parent group holds the pick slots
        // Team3 (first pick) and Team6 (second pick). The clicked team goes into the first empty
        // pick, unless the other pick already holds the same team. When both picks are full the
        // click is ignored. After a fill, the estimate is recomputed.
        GameObject objItemParent = btn.transform.parent.gameObject;
        GameObject objOwnerInto = GuiMgr.GetSingel().GetPanelObj(objItemParent, "Team3");
        GameObject objOwnerWillget = GuiMgr.GetSingel().GetPanelObj(objItemParent, "Team6");
        if (objOwnerInto != null && objOwnerWillget != null)
        {
            GameObject objUnlockInput = GuiMgr.GetSingel().GetPanelObj(objOwnerInto, "UnLock");
            GameObject objUnlockWillGet = GuiMgr.GetSingel().GetPanelObj(objOwnerWillget, "UnLock");
            GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(btn, "UnLock");
            GameObject objInputSelected = GuiMgr.GetSingel().GetPanelObj(objOwnerInto, "SeletedCountry");
            GameObject objWillGetSelected = GuiMgr.GetSingel().GetPanelObj(objOwnerWillget, "SeletedCountry");
            GameObject objInputUnselected = GuiMgr.GetSingel().GetPanelObj(objOwnerInto, "UnSelect");
            GameObject objWillGetUnselected = GuiMgr.GetSingel().GetPanelObj(objOwnerWillget, "UnSelect");
            if (objInputSelected != null && objWillGetSelected != null && objUnlockInput != null && objUnlockWillGet != null && objInputUnselected != null && objWillGetUnselected != null && objUnlock != null)
            {
                // 2个选项都选满的情况
                if (objInputSelected.activeSelf == true && objWillGetSelected.activeSelf == true)
                {
                    return;
                }

                // 填充input选项
                if (objInputSelected.activeSelf == false)
                {
                    UISprite spriteChiose = GuiMgr.GetComponentOnParent<UISprite>(objWillGetSelected, "SpriteCountryIcon");
                    UISprite spriteLast = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");
                    if (spriteChiose == null || spriteLast == null)
                    {
                        return;
                    }

                    // Team6's contents only count when Team6 is shown. For example, if Team6 shows
                    // sprite "12" and the player clicks team "12" again, Team3 stays empty.
                    if (objWillGetSelected.activeSelf == true && spriteChiose.spriteName.CompareTo(spriteLast.spriteName) == 0)
                    {
                        return;
                    }

                    objInputUnselected.SetActive(false);
                    objInputSelected.SetActive(true);

                    UILabel lableInput = GuiMgr.GetComponentOnParent<UILabel>(objInputSelected, "LabelCountryName");
                    UISprite spriteInput = GuiMgr.GetComponentOnParent<UISprite>(objInputSelected, "SpriteCountryIcon");
                    UISprite spriteWillGet = GuiMgr.GetComponentOnParent<UISprite>(objUnlockInput, "SpriteCountryIcon");
                    if (spriteInput != null && lableInput != null && spriteInput != null && spriteWillGet != null)
                    {
                        // The clicked slot's UnLock flag name is copied into the pick's label,
                        // into its selected sprite and into the pick's own UnLock sprite, which
                        // keeps the visible and hidden copies equal.
                        string strIcon = spriteLast.spriteName;
                        lableInput.text = "@{" + strIcon + "}@";
                        spriteInput.spriteName = strIcon;
                        spriteWillGet.spriteName = strIcon;
                    }



                }
                else
                {
                    UISprite spriteChiose = GuiMgr.GetComponentOnParent<UISprite>(objInputSelected, "SpriteCountryIcon");
                    UISprite spriteLast = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");
                    if (spriteChiose == null || spriteLast == null)
                    {
                        return;
                    }

                    // Team3 is filled here, so a second pick that repeats it is refused. For
                    // example, Team3 holding "7" and a click on "7" returns, while a click on "9"
                    // fills Team6.
                    if (spriteChiose.spriteName.CompareTo(spriteLast.spriteName) == 0)
                    {
                        return;
                    }

                    objWillGetUnselected.SetActive(false);
                    objWillGetSelected.SetActive(true);
                    UILabel lableInput = GuiMgr.GetComponentOnParent<UILabel>(objWillGetSelected, "LabelCountryName");
                    UISprite spriteInput = GuiMgr.GetComponentOnParent<UISprite>(objWillGetSelected, "SpriteCountryIcon");
                    UISprite spriteWillGet = GuiMgr.GetComponentOnParent<UISprite>(objUnlockWillGet, "SpriteCountryIcon");
                    if (spriteLast != null && lableInput != null && spriteInput != null && spriteWillGet != null)
                    {
                        string strIcon = spriteLast.spriteName;
                        lableInput.text = "@{" + strIcon + "}@";
                        spriteInput.spriteName = strIcon;
                        spriteWillGet.spriteName = strIcon;
                    }
                }
            }

            // Runs only after a successful fill. The early returns above skip the recount.
            RestGroupPanelSelect();
        }

    }

    //删除选择列表中某一项
    public void OnDeleteGroupTeam(GameObject btn)
    {
        // btn sits inside a pick slot. The pick reverts to UnSelect, but its UnLock sprite keeps
        // the old name. RestGroupPanelSelect counts only shown SeletedCountry children, so the old
        // name does not enter the estimate.
        GameObject objParent = btn.transform.parent.gameObject;
        GameObject objUnSelect = GuiMgr.GetSingel().GetPanelObj(objParent, "UnSelect");
        GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(objParent, "SeletedCountry");
        if (objUnSelect != null && objSeleted != null)
        {
            objUnSelect.SetActive(true);
            objSeleted.SetActive(false);
            RestGroupPanelSelect();
        }
    }

    //选择完毕进入下一局
    public void RestIntoProject(GameObject btn)
    {
        // Resetting the group picks is refused once a knockout plan exists and the server
        // bracket's first entry is not -1. Otherwise all picks and the estimate are cleared.
        if (m_ChamionSys.itfDieMatchInfo != null && m_ChamionSys.itfServDieMatch != null && m_ChamionSys.itfServDieMatch[0] != -1)
        {
            return;
        }
        RestIntoProjectCallBack(true);
    }

    public void NextToDieOut(GameObject btn)
    {
        // Builds the group-stage submission: for each group widget found, the lower-case letter, a
        // comma, and the ids of the Team3 and Team6 picks, with the group ended by ";". For
        // example, group A picks 3 and 7 and group B picks 12 and 15 give "a,3,7;b,12,15;".
        string strSubMit = string.Empty;
        string[] strs = new string[] { "a", "b", "c", "d", "e", "f", "g", "h" };
        GameObject objTemp = null;
        foreach (string str in strs)
        {
            string strTemp = str;
            strTemp = strTemp.ToUpper();
            objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjGroupsMatch, strTemp + "teamGroup");
            
            if (objTemp != null)
            {
                strSubMit = strSubMit + str + ",";
                for (int i = 3; i <= 6; i = i + 3)
                {
                    GameObject objTemp1 = GuiMgr.GetSingel().GetPanelObj(objTemp, "Team" + i.ToString());
                    if (objTemp1 != null)
                    {
                        GameObject objUnselect = GuiMgr.GetSingel().GetPanelObj(objTemp1, "UnSelect");
                        GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(objTemp1, "SeletedCountry");
                        if (objUnselect != null && objSeleted != null)
                        {
                            UISprite param = GuiMgr.GetComponentOnParent<UISprite>(objSeleted, "SpriteCountryIcon");
                            // A pick slot that is not in its selected state aborts the whole
                            // submission with a message box, so nothing is sent for an incomplete
                            // group stage.
                            if (param != null && objSeleted.activeSelf == true && objUnselect.activeSelf == false)
                            {
                                int guid = m_ChamionSys.GetGUIDBySid(param.spriteName);
                                // The id comes from the pick's flag sprite name. A lookup that is
                                // not positive shows an error message box, but the loop goes on
                                // without adding that id.
                                if (guid > 0)
                                {
                                    strSubMit = strSubMit + guid.ToString() + ",";
                                }
                                else
                                {
                                    UIMessageBox.GetSingel().Show("未知的配置错误代码ISO8859-1!", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                                }

                            }
                            else
                            {
                                UIMessageBox.GetSingel().Show("请完成小组赛方案选择后点击下一步进入淘汰赛!", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                                return;
                            }
                        }
                    }


                }

                // Drops the trailing comma of the group before appending ";", turning "a,3,7,"
                // into "a,3,7;".
                strSubMit = strSubMit.Remove(strSubMit.Length - 1);
                strSubMit = strSubMit + ";";

            }
        }

        if (!string.IsNullOrEmpty(strSubMit))
        {
            // Sends the string only when at least one group widget was found, and the submission
            // is not echoed back into the view here.
            m_ChamionSys.SubmitGroup(strSubMit);
        }

    }

    //点击投注栏的确定按钮
    private void RestIntoProjectCallBack(bool bTrue)
    {
        // Clears every Team3 and Team6 pick in groups A to H back to UnSelect, zeroes the odds
        // sums and the payout, and refreshes the labels. A false argument, the declined answer of
        // a message box, changes nothing.
        if (bTrue == false)
        {
            return;
        }

        string[] strs = new string[] { "a", "b", "c", "d", "e", "f", "g", "h" };
        foreach (string str in strs)
        {
            string strTemp = str;
            strTemp = strTemp.ToUpper();
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjGroupsMatch, strTemp + "teamGroup");
            if (objTemp != null)
            {
                for (int i = 3; i <= 6; i = i + 3)
                {
                    GameObject objTemp1 = GuiMgr.GetSingel().GetPanelObj(objTemp, "Team" + i.ToString());

                    if (objTemp1 != null)
                    {
                        GameObject objUnselect = GuiMgr.GetSingel().GetPanelObj(objTemp1, "UnSelect");
                        GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(objTemp1, "SeletedCountry");
                        if (objUnselect != null && objSeleted != null)
                        {
                            objUnselect.SetActive(true);
                            objSeleted.SetActive(false);
                        }
                    }
                }
            }
        }

        m_IntWillGetGoldNum = 0;
        // A new zeroed array replaces the old sums rather than clearing them element by element.
        m_DoubleOdds = new double[5];
        RestBtnStuts();
    }

    //turn页面点击国家
    public void OnDieOutTeamClick(GameObject btn)
    {
        // Knockout slot click that moves the slot's team one round forward. The slot must show
        // either UnLock (first round) or SeletedCountry (later rounds). The destination comes from
        // GetDesIndexByCurIndex. A destination that is already filled blocks the move. Slots 33
        // and 34 have no destination, so a click on them only recounts the estimate.
        GameObject objUnselect = GuiMgr.GetSingel().GetPanelObj(btn, "UnLock");
        GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(btn, "SeletedCountry");
        // && binds tighter than ||: the click is ignored when both children are missing, or when
        // both are hidden.
        if (objUnselect == null && objSeleted == null || objUnselect.activeSelf == false && objSeleted.activeSelf == false)
        {
            return;
        }

        // The team name is read from the UnLock child even for later slots. That works because
        // each fill writes the same name into the UnLock and SeletedCountry copies.
        UISprite param = GuiMgr.GetComponentOnParent<UISprite>(objUnselect, "SpriteCountryIcon");
        if (param == null)
        {
            return;
        }

        string strFix = (btn.name).Replace("Team", string.Empty);
        if (string.IsNullOrEmpty(strFix))
        {
            return;
        }

        // Slot objects must be named "Team" followed by digits. For example, "Team19" gives 19,
        // whose destination is 26.
        int iCurIndex = int.Parse(strFix);
        iCurIndex = GetDesIndexByCurIndex(iCurIndex);
        if (iCurIndex < 0)
        {
            RestDieOutPanelSelect();
            return;
        }

        GameObject objDesItem = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + iCurIndex.ToString());
        if (objDesItem != null)
        {
            GameObject objDesSeleted = GuiMgr.GetSingel().GetPanelObj(objDesItem, "SeletedCountry");
            GameObject objDesUnlect = GuiMgr.GetSingel().GetPanelObj(objDesItem, "UnSelect");
            GameObject objDesUnlock = GuiMgr.GetSingel().GetPanelObj(objDesItem, "UnLock");
            if (objDesSeleted != null && objDesUnlect != null)
            {
                
                // A filled destination is never overwritten. The player must clear it with
                // OnDeleteDieOutItem first.
                if (objDesSeleted.activeSelf == true)
                {
                    return;
                }

                // Destinations below 33 get the name in both copies and show SeletedCountry. Slots
                // 33 and 34 instead show the name through SpriteAnser inside UnSelect, together
                // with the selected label.
                if (iCurIndex < 33)
                {
                    UILabel lableDes = GuiMgr.GetComponentOnParent<UILabel>(objDesSeleted, "LabelCountryName");
                    UISprite spriteDes = GuiMgr.GetComponentOnParent<UISprite>(objDesSeleted, "SpriteCountryIcon");
                    UILabel lableUnlock = GuiMgr.GetComponentOnParent<UILabel>(objDesUnlock, "LabelCountryName");
                    UISprite spriteUnlock = GuiMgr.GetComponentOnParent<UISprite>(objDesUnlock, "SpriteCountryIcon");

                    if (lableDes != null && spriteDes != null && lableUnlock != null && spriteUnlock != null)
                    {
                        lableDes.text = "@{" + param.spriteName + "}@";
                        spriteDes.spriteName = param.spriteName;
                        lableUnlock.text = "@{" + param.spriteName + "}@";
                        spriteUnlock.spriteName = param.spriteName;

                        objDesSeleted.SetActive(true);
                        objDesUnlect.SetActive(false);
                        objDesUnlock.SetActive(false);
                    }
                    
                }
                else
                {
                    UISprite spriteAnser = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(objDesItem, "UnSelect"), "SpriteAnser");
                    UILabel lableDes = GuiMgr.GetComponentOnParent<UILabel>(objDesSeleted, "LabelCountryName");
                    if (spriteAnser != null)
                    {
                        spriteAnser.gameObject.SetActive(true);
                        lableDes.text = "@{" + param.spriteName + "}@";
                        spriteAnser.spriteName = param.spriteName;
                        objDesSeleted.SetActive(true);
                    }
                }
            }
        }


        //如果点击为1-2队伍，为对应的3-4队伍显示多一张2-3
        if (iCurIndex == 29)
        {
            GameObject obeDes31 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team31");
            GameObject obeDes26 = null;
            int iDes = int.Parse(strFix);

            if (iDes == 25 && obeDes31 != null)
            {
                obeDes26 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team26");
                if (obeDes26 == null)
                {
                    return;
                }

                GameObject objT31Se = GuiMgr.GetSingel().GetPanelObj(obeDes31, "SeletedCountry");
                GameObject objT31Usl = GuiMgr.GetSingel().GetPanelObj(obeDes31, "UnSelect");
                GameObject objT31Ul = GuiMgr.GetSingel().GetPanelObj(obeDes31, "UnLock");
                if (obeDes26 != null && objT31Ul != null && objT31Usl != null && objT31Se != null)
                {
                    // If Team31 is already filled, the method returns here, leaving Team31
                    // unchanged and skipping the recount at the end.
                    if (objT31Se.activeSelf == true)
                    {
                        return;
                    }

                    objT31Se.SetActive(true);
                    objT31Usl.SetActive(false);
                    UILabel labelT31Unl = GuiMgr.GetComponentOnParent<UILabel>(objT31Se, "LabelCountryName");
                    UISprite spriteT31Unl = GuiMgr.GetComponentOnParent<UISprite>(objT31Se, "SpriteCountryIcon");

                    UILabel labelT31Ul = GuiMgr.GetComponentOnParent<UILabel>(objT31Ul, "LabelCountryName");
                    UISprite spriteT31Ul = GuiMgr.GetComponentOnParent<UISprite>(objT31Ul, "SpriteCountryIcon");

                    UISprite spriteT26Se = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(obeDes26, "SeletedCountry"), "SpriteCountryIcon");
                    if (labelT31Unl != null && spriteT31Unl != null && spriteT26Se != null && labelT31Ul != null && spriteT31Ul != null)
                    {
                        labelT31Unl.text = "@{" + spriteT26Se.spriteName + "}@";
                        spriteT31Unl.spriteName = spriteT26Se.spriteName;

                        labelT31Ul.text = "@{" + spriteT26Se.spriteName + "}@";
                        spriteT31Ul.spriteName = spriteT26Se.spriteName;
                    }
                }
            }
            else if (iDes == 26)
            {
                // In this branch obeDes26 holds Team25, the other member of the pair.
                obeDes26 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team25");
                if (obeDes26 == null)
                {
                    return;
                }

                GameObject objT31Se = GuiMgr.GetSingel().GetPanelObj(obeDes31, "SeletedCountry");
                GameObject objT31Usl = GuiMgr.GetSingel().GetPanelObj(obeDes31, "UnSelect");
                GameObject objT31Ul = GuiMgr.GetSingel().GetPanelObj(obeDes31, "UnLock");
                if (obeDes26 != null && objT31Ul != null && objT31Usl != null && objT31Se != null)
                {
                    if (objT31Se.activeSelf == true)
                    {
                        return;
                    }

                    objT31Se.SetActive(true);
                    objT31Usl.SetActive(false);
                    UILabel labelT31Unl = GuiMgr.GetComponentOnParent<UILabel>(objT31Se, "LabelCountryName");
                    UISprite spriteT31Unl = GuiMgr.GetComponentOnParent<UISprite>(objT31Se, "SpriteCountryIcon");

                    UILabel labelT31Ul = GuiMgr.GetComponentOnParent<UILabel>(objT31Ul, "LabelCountryName");
                    UISprite spriteT31Ul = GuiMgr.GetComponentOnParent<UISprite>(objT31Ul, "SpriteCountryIcon");

                    UISprite spriteT26Se = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(obeDes26, "SeletedCountry"), "SpriteCountryIcon");
                    if (labelT31Unl != null && spriteT31Unl != null && spriteT26Se != null && labelT31Ul != null && spriteT31Ul != null)
                    {
                        labelT31Unl.text = "@{" + spriteT26Se.spriteName + "}@";
                        spriteT31Unl.spriteName = spriteT26Se.spriteName;

                        labelT31Ul.text = "@{" + spriteT26Se.spriteName + "}@";
                        spriteT31Ul.spriteName = spriteT26Se.spriteName;
                    }
                }
            }
        }

        //如果点击为5-6队伍，为对应的7-8队伍显示多一张6-7
        if (iCurIndex == 30)
        {
            GameObject obeDes32 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team32");
            GameObject obeDes28 = null;
            int iDes = int.Parse(strFix);
            if (iDes == 27 && obeDes32 != null)
            {
                obeDes28 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team28");
                if (obeDes28 == null)
                {
                    return;
                }

                GameObject objT32Se = GuiMgr.GetSingel().GetPanelObj(obeDes32, "SeletedCountry");
                GameObject objT32Usl = GuiMgr.GetSingel().GetPanelObj(obeDes32, "UnSelect");
                GameObject objT32Ul = GuiMgr.GetSingel().GetPanelObj(obeDes32, "UnLock");
                if (obeDes28 != null && objT32Ul != null && objT32Usl != null && objT32Se != null)
                {
                    if (objT32Se.activeSelf == true)
                    {
                        return;
                    }

                    objT32Se.SetActive(true);
                    objT32Usl.SetActive(false);
                    UILabel labelT32Unl = GuiMgr.GetComponentOnParent<UILabel>(objT32Se, "LabelCountryName");
                    UISprite spriteT32Unl = GuiMgr.GetComponentOnParent<UISprite>(objT32Se, "SpriteCountryIcon");

                    UILabel labelT32Ul = GuiMgr.GetComponentOnParent<UILabel>(objT32Ul, "LabelCountryName");
                    UISprite spriteT32Ul = GuiMgr.GetComponentOnParent<UISprite>(objT32Ul, "SpriteCountryIcon");

                    UISprite spriteT32Se = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(obeDes28, "SeletedCountry"), "SpriteCountryIcon");
                    if (labelT32Unl != null && spriteT32Unl != null && spriteT32Se != null && labelT32Ul != null && spriteT32Ul != null)
                    {
                        labelT32Unl.text = "@{" + spriteT32Se.spriteName + "}@";
                        spriteT32Unl.spriteName = spriteT32Se.spriteName;

                        labelT32Ul.text = "@{" + spriteT32Se.spriteName + "}@";
                        spriteT32Ul.spriteName = spriteT32Se.spriteName;
                    }
                }
            }
            else if (iDes == 28)
            {
                obeDes28 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team27");
                if (obeDes28 == null)
                {
                    return;
                }

                GameObject objT32Se = GuiMgr.GetSingel().GetPanelObj(obeDes32, "SeletedCountry");
                GameObject objT32Usl = GuiMgr.GetSingel().GetPanelObj(obeDes32, "UnSelect");
                GameObject objT32Ul = GuiMgr.GetSingel().GetPanelObj(obeDes32, "UnLock");
                if (obeDes28 != null && objT32Ul != null && objT32Usl != null && objT32Se != null)
                {
                    if (objT32Se.activeSelf == true)
                    {
                        return;
                    }

                    objT32Se.SetActive(true);
                    objT32Usl.SetActive(false);
                    UILabel labelT32Unl = GuiMgr.GetComponentOnParent<UILabel>(objT32Se, "LabelCountryName");
                    UISprite spriteT32Unl = GuiMgr.GetComponentOnParent<UISprite>(objT32Se, "SpriteCountryIcon");

                    UILabel labelT32Ul = GuiMgr.GetComponentOnParent<UILabel>(objT32Ul, "LabelCountryName");
                    UISprite spriteT32Ul = GuiMgr.GetComponentOnParent<UISprite>(objT32Ul, "SpriteCountryIcon");

                    UISprite spriteT32Se = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(obeDes28, "SeletedCountry"), "SpriteCountryIcon");
                    if (labelT32Unl != null && spriteT32Unl != null && spriteT32Se != null && labelT32Ul != null && spriteT32Ul != null)
                    {
                        labelT32Unl.text = "@{" + spriteT32Se.spriteName + "}@";
                        spriteT32Unl.spriteName = spriteT32Se.spriteName;

                        labelT32Ul.text = "@{" + spriteT32Se.spriteName + "}@";
                        spriteT32Ul.spriteName = spriteT32Se.spriteName;
                    }
                }
            }
        }

        // Recomputes the payout estimate from every filled slot after the move.
        RestDieOutPanelSelect();
    }

    //解析出目的地点
    private int GetDesIndexByCurIndex(int curIndex)
    {
        // Maps a slot to the slot its team advances into. For 1 to 28, this is 16 plus (n + 1) / 2
        // in integer division. For example, Team5 advances to 19, Team19 to 26 and Team26 to 29.
        // Slots 29 and 30 lead to 34 and slots 31 and 32 to 33. Any other number returns -1.
        int iDesIndex = -1;
        if (curIndex == 1 || curIndex == 2)
        {
            iDesIndex = 17;
        }

        if (curIndex == 3 || curIndex == 4)
        {
            iDesIndex = 18;
        }

        if (curIndex == 5 || curIndex == 6)
        {
            iDesIndex = 19;
        }

        if (curIndex == 7 || curIndex == 8)
        {
            iDesIndex = 20;
        }

        if (curIndex == 9 || curIndex == 10)
        {
            iDesIndex = 21;
        }

        if (curIndex == 11 || curIndex == 12)
        {
            iDesIndex = 22;
        }

        if (curIndex == 13 || curIndex == 14)
        {
            iDesIndex = 23;
        }

        if (curIndex == 15 || curIndex == 16)
        {
            iDesIndex = 24;
        }

        if(curIndex == 17 || curIndex == 18)
        {
            iDesIndex = 25;
        }

        if (curIndex == 19 || curIndex == 20)
        {
            iDesIndex = 26;
        }

        if (curIndex == 21 || curIndex == 22)
        {
            iDesIndex = 27;
        }

        if (curIndex == 23 || curIndex == 24)
        {
            iDesIndex = 28;
        }

        if (curIndex == 25 || curIndex == 26)
        {
            iDesIndex = 29;
        }

        if (curIndex == 27 || curIndex == 28)
        {
            iDesIndex = 30;
        }

        if (curIndex == 29 || curIndex == 30)
        {
            iDesIndex = 34;
        }

        if (curIndex == 31 || curIndex == 32)
        {
            iDesIndex = 33;
        }

        return iDesIndex;
    }

    //turn提交
    public void OnSubmit(GameObject btn)
    {
        // Checks that the bracket is complete before the confirmation dialog opens. Slots 1-32
        // must each show UnLock or SeletedCountry, and slots 33 and 34 must have their SpriteAnser
        // shown. Slot objects that are not found are skipped by the check.
        bool flag = true;
        for (int i = 1; i < 33; i++)
        {
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + i.ToString());
            if(objTemp != null)
            {
                GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(objTemp, "SeletedCountry");
                if(objUnlock.activeSelf == false && objSeleted.activeSelf ==false)
                {
                    flag = false;
                    break;
                }
            }
        }

        for (int i = 33; i < 35; i++)
        {
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + i.ToString());
            if (objTemp != null)
            {
                GameObject objUnselect = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                if (objUnselect != null)
                {
                    UISprite spriteAnser =  GuiMgr.GetComponentOnParent<UISprite>(objUnselect, "SpriteAnser");
                    if (spriteAnser != null && spriteAnser.gameObject.activeSelf == false)
                    {
                        flag = false;
                        break;
                    }
                }
            }

        }

        // An incomplete plan shows a one-button message, and the confirmation panel stays closed.
        if (flag == false)
        {
            UIMessageBox.GetSingel().Show("当前方案不完善", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }

        RestSubmitPanel();
    }

    //弹出二次确认界面
    private void RestSubmitPanel()
    {
        // Fills and shows the confirmation dialog. Team34's answer is shown as first place and
        // Team33's answer as third place. Second place is whichever of Team29 and Team30 is not
        // the Team34 team. The stake fields are reset to 1000, and submit is enabled only when the
        // player has at least 1000 money.
        GameObject objeSubmitPanel = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "SubmitPanel");
        if (objeSubmitPanel != null)
        {
            GameObject objOne = GuiMgr.GetSingel().GetPanelObj(objeSubmitPanel, "ShowGroup1");
            GameObject objTwo = GuiMgr.GetSingel().GetPanelObj(objeSubmitPanel, "ShowGroup2");
            GameObject objThree = GuiMgr.GetSingel().GetPanelObj(objeSubmitPanel, "ShowGroup3");
            UILabel intoNum = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelIntoValue");
            UILabel intoWill = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelWillGetValue");
            UILabel lableMonStuts = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelShouldPayment");
            UIImageButton btnSubMit = GuiMgr.GetComponentOnParent<UIImageButton>(objeSubmitPanel, "ButtonSubmit");
            if (objOne != null && objTwo != null && objThree != null && intoNum != null && intoWill != null && lableMonStuts != null && btnSubMit != null)
            {
                UILabel labelOne = GuiMgr.GetComponentOnParent<UILabel>(objOne, "LabelName");
                UILabel labelTwo = GuiMgr.GetComponentOnParent<UILabel>(objTwo, "LabelName");
                UILabel labelThree = GuiMgr.GetComponentOnParent<UILabel>(objThree, "LabelName");

                if(labelOne != null && labelTwo !=null && labelThree != null)
                {
                    GameObject objGroup31 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team34");
                    GameObject objGroup1 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team29");
                    GameObject objGroup21 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team30");
                    GameObject objGroup2 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team33");
                    if (objGroup31 != null && objGroup1 != null && objGroup21 != null && objGroup2 != null)
                    {
                        UISprite sprite31 = GuiMgr.GetComponentOnParent<UISprite>(objGroup31, "SpriteAnser");
                        UISprite sprite2 = GuiMgr.GetComponentOnParent<UISprite>(objGroup2, "SpriteAnser");
                        if(sprite31 != null && sprite2 != null)
                        {
                            labelOne.text = "@{" + sprite31.spriteName + "}@";
                            labelThree.text = "@{" + sprite2.spriteName + "}@";
                        }

                        UISprite sprite1 = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(objGroup1, "SeletedCountry"), "SpriteCountryIcon");
                        UISprite sprite21 = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(objGroup21, "SeletedCountry"), "SpriteCountryIcon");
                        if(sprite1 != null && sprite21 != null)
                        {
                            // Example: Team29 shows "5", Team30 shows "9" and Team34 shows "9".
                            // Team29 differs from the first-place team, so second place shows "5".
                            if(sprite1.spriteName.CompareTo(sprite31.spriteName) == 0)
                            {
                                labelTwo.text = "@{" + sprite21.spriteName + "}@";
                            }
                            else
                            {
                                labelTwo.text = "@{" + sprite1.spriteName + "}@";
                            }

                            // The dialog appears only when all four slots and their sprites were
                            // found. The labels below are set even if it stays hidden.
                            objeSubmitPanel.SetActive(true);
                        }
                    }
                }

                // Stake and payout text are reset to fixed values on every opening, so a stake
                // raised earlier with OnAddClick does not carry over.
                intoNum.text = "1000";
                intoWill.text = "1000000000";
                lableMonStuts.text = "1000";

                int iMon = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY);
                if (iMon < 1000)
                {
                    btnSubMit.isEnabled = false;
                }
                else
                {
                    btnSubMit.isEnabled = true;
                }
            }
        }
    }

    //二次提交确认界面取消
    public void OnCancelBuy(GameObject btn)
    {
        GameObject objeSubmitPanel = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "SubmitPanel");
        if (objeSubmitPanel != null)
        {
            objeSubmitPanel.SetActive(false);
        }
    }

    //加按钮
    public void OnAddClick(GameObject btn)
    {
        // Raises the stake in LabelShouldPayment by 1000 and mirrors it into LabelIntoValue. The
        // ceiling is the player's money, capped at 10000. If another 1000 would pass the ceiling,
        // the stake wraps back to 1000. Example with money 4500: 3000 becomes 4000, and then 4000
        // wraps to 1000.
        GameObject objeSubmitPanel = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "SubmitPanel");
        if (objeSubmitPanel != null)
        {
            UILabel lableTemp = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelShouldPayment");
            UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelIntoValue");
            if (lableTemp != null && lableInto != null)
            {
                // The label text must be a plain integer, since int.Parse throws on anything else.
                // The value is only ever written by these handlers and RestSubmitPanel.
                int iNum = int.Parse(lableTemp.text);
                int ioldNum = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY);
                if (ioldNum > 10000)
                {
                    ioldNum = 10000;
                }

                if (ioldNum - 1000 >= iNum)
                {
                    lableTemp.text = (iNum + 1000).ToString();
                    lableInto.text = lableTemp.text;
                }
                else
                {
                    lableTemp.text = "1000";
                    lableInto.text = lableTemp.text;
                }
                // RestBtnStuts refreshes the bottom-bar labels from the fields. It does not read
                // the stake just written into the dialog.
                RestBtnStuts();
            }
        }
    }

    //减按钮
    public void OnCutClick(GameObject btn)
    {
        GameObject objeSubmitPanel = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "SubmitPanel");
        if (objeSubmitPanel != null)
        {
            UILabel lableTemp = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelShouldPayment");
            UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelIntoValue");
            if (lableTemp != null && lableInto != null)
            {
                // Lowers the stake by 1000 while it is at least 2000. At 1000 it jumps to the
                // maximum instead, through OnMaxNum. Example with money 4500: 3000 becomes 2000,
                // and 1000 becomes 4000.
                int iNum = int.Parse(lableTemp.text);
                int ioldNum = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY);
                if (ioldNum > 10000)
                {
                    ioldNum = 10000;
                }

                if (iNum >= 2000)
                {
                    lableTemp.text = (iNum - 1000).ToString();
                    lableInto.text = lableTemp.text;
                }
                else
                {
                    OnMaxNum(btn);
                }

                RestBtnStuts();
            }
        }
    }

    //MAX按钮
    public void OnMaxNum(GameObject btn)
    {
        GameObject objeSubmitPanel = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "SubmitPanel");
        if (objeSubmitPanel != null)
        {
            UILabel lableTemp = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelShouldPayment");
            UILabel lableInto = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelIntoValue");
            if (lableTemp != null && lableInto != null)
            {
                // Sets the stake to the largest multiple of 1000 within the player's money, capped
                // at 10000. For example, money 4500 gives 4000 and money 25000 gives 10000. Money
                // below 1000 gives 0, and the stake is left unchanged.
                int iNum = int.Parse(lableTemp.text);
                int ioldNum = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.MONEY);
                if (ioldNum > 10000)
                {
                    ioldNum = 10000;
                }

                if (ioldNum / 1000 > 0)
                {
                    lableTemp.text = (1000 * (ioldNum / 1000)).ToString();
                    lableInto.text = lableTemp.text;
                    RestBtnStuts();
                }
            }
        }
    }

    //提交方案
    public void OnSubmitChampion(GameObject btn)
    {
        GameObject objeSubmitPanel = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "SubmitPanel");
        if (objeSubmitPanel != null)
        {
            // Serializes the bracket as comma-separated team ids: slots 1-32 from their UnLock
            // sprite names, then slots 33 and 34 from their SpriteAnser names, for example
            // "4,9,...,12". Names whose id lookup is not positive are skipped, so the list can
            // hold fewer than 34 ids.
            string strSubmit = string.Empty;
            for (int i = 1; i < 33; i++)
            {
                GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + i.ToString());
                if (objTemp != null)
                {
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                    if (objUnlock != null)
                    {
                        UISprite spriteUnLock = GuiMgr.GetComponentOnParent<UISprite>(objUnlock, "SpriteCountryIcon");
                        if (spriteUnLock != null)
                        {
                            int guid = m_ChamionSys.GetGUIDBySid(spriteUnLock.spriteName);
                            if (guid > 0)
                            {
                                strSubmit = strSubmit + guid + ",";
                            }
                        }
                    }
                }


            }

            for (int i = 33; i < 35; i++)
            {
                GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + i.ToString());
                if (objTemp != null)
                {
                    GameObject objUnSelect = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    if (objUnSelect != null)
                    {
                        UISprite spriteAnset = GuiMgr.GetComponentOnParent<UISprite>(objUnSelect, "SpriteAnser");
                        if (spriteAnset != null)
                        {
                            int guid = m_ChamionSys.GetGUIDBySid(spriteAnset.spriteName);
                            if (guid > 0)
                            {
                                strSubmit = strSubmit + guid + ",";
                            }
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(strSubmit))
            {
                // Drops the trailing comma. An empty string is left empty and is not submitted
                // below.
                strSubmit = strSubmit.Remove(strSubmit.Length - 1);
            }
            UILabel lableTemp = GuiMgr.GetComponentOnParent<UILabel>(objeSubmitPanel, "LabelShouldPayment");
            if (lableTemp != null && !string.IsNullOrEmpty(strSubmit))
            {
                // The stake is taken from the dialog label. Below 1000 the submission is not sent
                // and the dialog stays open.
                int iOut = int.Parse(lableTemp.text);
                if (iOut >= 1000)
                {
                    // Sends the plan and stake to the entity system and closes the dialog. Any
                    // redraw comes back later through the system callback.
                    m_ChamionSys.SubmitChampion(strSubmit, iOut);
                    objeSubmitPanel.SetActive(false);
                }
            }
        }
    }

    //关闭竞猜历史界面
    private void OnCloseHistoryPanel(GameObject btn)
    {
        // Hides the history list without changing any data.
        m_ObjGuessHistories.SetActive(false);
    }

    //开始新的竞猜界面
    private void OnNewInto(GameObject btn)
    {
        // Passes -1 to the system query, where OnQueryInfo passes a history plan's guid. The panel
        // content is replaced when the system calls back.
        m_ChamionSys.QueryChampionMatches(-1);
        m_ObjGuessHistories.SetActive(false);
    }

    //移除竞猜历史记录
    private void OnDeleteHistory(GameObject btn)
    {
        // btn is three levels below its history row. The row name "3DragItem" gives 3. Any prefix
        // longer than one character becomes "10", the tenth entry.
        GameObject objeContent = btn.transform.parent.parent.parent.gameObject;
        string strIndex = objeContent.name.Replace("DragItem", string.Empty);
        if (strIndex.Length > 1)
        {
            strIndex = "10";
        }

        int iIndex = int.Parse(strIndex);
        // The row number is 1-based, so row 3 deletes itfListMatchHistory[2] by its guid. The list
        // is closed and is not redrawn here.
        m_ChamionSys.DeleteChamionHistoryInfo(m_ChamionSys.itfListMatchHistory[iIndex - 1].guid);
        m_ObjGuessHistories.SetActive(false);

    }

    //查看竞猜历史信息
    private void OnQueryInfo(GameObject btn)
    {
        // Same row-number lookup as OnDeleteHistory. The selected plan's guid is sent as the
        // query, so the bracket shows that saved plan once the system calls back.
        GameObject objeContent = btn.transform.parent.parent.parent.gameObject;
        string strIndex = objeContent.name.Replace("DragItem", string.Empty);
        if (strIndex.Length > 1)
        {
            strIndex = "10";
        }

        int iIndex = int.Parse(strIndex);
        m_ChamionSys.QueryChampionMatches(m_ChamionSys.itfListMatchHistory[iIndex - 1].guid);
        m_ObjGuessHistories.SetActive(false);
    }

    //根据小组切换显示进入的金币
    private void RestGroupPanelSelect()
    {
        // Rebuilds the group-stage estimate from scratch: it zeroes the sums, walks the Team3 and
        // Team6 picks in groups A to H, and adds each shown pick to the sums. Keys are passed in
        // the form "A&3": the group widget name without "teamGroup", then the slot number.
        m_IntWillGetGoldNum = 0;
        m_DoubleOdds = new double[5];
        RestBtnStuts();
        string[] strs = new string[] { "a", "b", "c", "d", "e", "f", "g", "h" };
        foreach (string str in strs)
        {
            string strTemp = str;
            strTemp = strTemp.ToUpper();
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjGroupsMatch, strTemp + "teamGroup");
            if (objTemp != null)
            {
                for (int i = 3; i <= 6; i = i + 3)
                {
                    GameObject objTemp1 = GuiMgr.GetSingel().GetPanelObj(objTemp, "Team" + i.ToString());
                    if (objTemp1 != null)
                    {
                        GameObject objSeleted = GuiMgr.GetSingel().GetPanelObj(objTemp1, "SeletedCountry");
                        if (objSeleted != null && objSeleted.activeSelf == true)
                        {
                            AddWillGet(((objTemp.name).Replace("teamGroup", string.Empty)) + "&" + i, 0);
                        }
                    }
                }

            }
        }

        // The labels are refreshed at both the start and the end, so they show 0 while the recount
        // runs and the final estimate once it is done.
        RestBtnStuts();
    }

    //根据十六强顺序切换显示进入的金币
    private void RestDieOutPanelSelect()
    {
        // Rebuilds the knockout estimate from scratch. Slots 1-16 count when their UnLock child is
        // shown, and slots 17-34 when SeletedCountry is shown. Each counted slot adds its team's
        // odds to the sum for its round.
        m_IntWillGetGoldNum = 0;
        m_DoubleOdds = new double[5];
        RestBtnStuts();
        for (int i = 1; i <= 34; i++)
        {
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + i.ToString());
            if (objTemp != null)
            {
                if (i <= 16)
                {
                    GameObject objUnlock = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnLock");
                    if (objUnlock != null && objUnlock.activeSelf == true)
                    {
                        AddWillGet(i.ToString(), 1);
                    }
                }
                else
                {
                    GameObject objUnSelect = GuiMgr.GetSingel().GetPanelObj(objTemp, "UnSelect");
                    GameObject objSelected = GuiMgr.GetSingel().GetPanelObj(objTemp, "SeletedCountry");
                    if (objUnSelect != null && objSelected != null && objSelected.activeSelf == true)
                    {
                        AddWillGet(i.ToString(), 1);
                    }
                }
            }

            // Sits inside the loop, so the labels are refreshed after every slot, 34 times per
            // recount.
            RestBtnStuts();
        }
    }

    //点击上一步按钮
    public void OnLast(GameObject btn)
    {
        // Back button: returns from the knockout view to the group view, recounts the group
        // estimate and shows only Next and Rest. The knockout slots keep their contents, and
        // BtnRest2 is not changed here.
        m_ObjGroupsMatch.SetActive(true);
        m_ObjDieOutMatch.SetActive(false);

        GameObject objChampionTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "SpriteTitle");
        GameObject objChampionDesc = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "LabelDescptriton");
        if (objChampionDesc != null && objChampionTitle != null)
        {
            objChampionTitle.SetActive(true);
            objChampionDesc.SetActive(true);
        }
        GameObject objDieOutTitle = GuiMgr.GetSingel().GetPanelObj(m_ObjChampionBackground, "DieOutTitle");
        if (objDieOutTitle != null)
        {
            objDieOutTitle.SetActive(false);
        }
        RestGroupPanelSelect();
        GameObject objBtnLast = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnLast");
        GameObject objBtnSubmit = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnSubmit");
        GameObject objBtnNext = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnNext");
        GameObject objBtnRest = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnRest");
        GameObject objBtnMyIntoes = GuiMgr.GetSingel().GetPanelObj(m_ObjBtnGroups, "BtnMyIntoes");
        if (objBtnLast != null && objBtnSubmit != null && objBtnNext != null && objBtnRest != null && objBtnMyIntoes != null)
        {
            objBtnLast.SetActive(false);
            objBtnSubmit.SetActive(false);
            objBtnNext.SetActive(true);
            objBtnRest.SetActive(true);
            objBtnMyIntoes.SetActive(false);
        }
    }

    //十六强删除
    public void OnDeleteDieOutItem(GameObject btn)
    {
        // Clears a knockout slot. btn sits inside the slot, whose name gives the slot number. The
        // clear is allowed only while the slot the team advanced into is empty, so a team can only
        // be removed from the furthest round it has reached. For example, Team17 can be cleared
        // while Team25 is empty, and otherwise nothing changes.
        string strFix = (btn.transform.parent.gameObject.name).Replace("Team", string.Empty);
        if (string.IsNullOrEmpty(strFix))
        {
            return;
        }
        int iIndex = int.Parse(strFix);
        iIndex = GetDesIndexByCurIndex(iIndex);
        if (iIndex > 0)
        {
            GameObject objTemp = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + iIndex.ToString());
            if (objTemp != null)
            {
                GameObject objeSeledted = GuiMgr.GetSingel().GetPanelObj(objTemp, "SeletedCountry");
                if (objeSeledted != null && objeSeledted.activeSelf == false)
                {
                    GameObject objeUnSeleted = GuiMgr.GetSingel().GetPanelObj(btn.transform.parent.gameObject, "UnSelect");
                    if (objeUnSeleted != null)
                    {
                        // Hides the clicked child and shows the slot's empty UnSelect state.
                        btn.SetActive(false);
                        objeUnSeleted.SetActive(true);

                        // Slots 29 and 31 are linked by the fill rule in OnDieOutTeamClick, so
                        // clearing one also empties the other. Slots 30 and 32 are linked the same
                        // way.
                        if (strFix.CompareTo("29") == 0 || strFix.CompareTo("31") == 0)
                        {
                            if (strFix.CompareTo("29") == 0)
                            {
                                GameObject objT31 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team31");
                                if (objT31 != null)
                                {
                                    GameObject objT31Se = GuiMgr.GetSingel().GetPanelObj(objT31, "SeletedCountry");
                                    GameObject objT31Usl = GuiMgr.GetSingel().GetPanelObj(objT31, "UnSelect");
                                    if (objT31Se != null && objT31Usl != null)
                                    {
                                        objT31Se.SetActive(false);
                                        objT31Usl.SetActive(true);
                                    }
                                }
                            }
                            else if (strFix.CompareTo("31") == 0)
                            {
                                GameObject objT29 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team29");
                                if (objT29 != null)
                                {
                                    GameObject objT31Se = GuiMgr.GetSingel().GetPanelObj(objT29, "SeletedCountry");
                                    GameObject objT31Usl = GuiMgr.GetSingel().GetPanelObj(objT29, "UnSelect");
                                    if (objT31Se != null && objT31Usl != null)
                                    {
                                        objT31Se.SetActive(false);
                                        objT31Usl.SetActive(true);
                                    }
                                }
                            }
                           
                        }

                        if (strFix.CompareTo("30") == 0 || strFix.CompareTo("32") == 0)
                        {
                            if (strFix.CompareTo("30") == 0)
                            {
                                GameObject objT32 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team32");
                                if (objT32 != null)
                                {
                                    GameObject objT31Se = GuiMgr.GetSingel().GetPanelObj(objT32, "SeletedCountry");
                                    GameObject objT31Usl = GuiMgr.GetSingel().GetPanelObj(objT32, "UnSelect");
                                    if (objT31Se != null && objT31Usl != null)
                                    {
                                        objT31Se.SetActive(false);
                                        objT31Usl.SetActive(true);
                                    }
                                }
                            }
                            else if (strFix.CompareTo("32") == 0)
                            {
                                GameObject objT30 = GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team30");
                                if (objT30 != null)
                                {
                                    GameObject objT31Se = GuiMgr.GetSingel().GetPanelObj(objT30, "SeletedCountry");
                                    GameObject objT31Usl = GuiMgr.GetSingel().GetPanelObj(objT30, "UnSelect");
                                    if (objT31Se != null && objT31Usl != null)
                                    {
                                        objT31Se.SetActive(false);
                                        objT31Usl.SetActive(true);
                                    }
                                }
                            }
                        }
                    }

                    RestDieOutPanelSelect();
                }
            }
        }

        // Slots 33 and 34 have no destination, so the branch above skips them. They are cleared
        // here by hiding SeletedCountry and the SpriteAnser object, which is looked up directly
        // under the slot.
        if (int.Parse(strFix) >= 33)
        {
            GameObject objeSelected = GuiMgr.GetSingel().GetPanelObj(btn.transform.parent.gameObject, "SeletedCountry");
            if (objeSelected != null && objeSelected.activeSelf == true)
            {
                GameObject objeUnselect = GuiMgr.GetSingel().GetPanelObj(btn.transform.parent.gameObject, "SpriteAnser");
                if (objeUnselect != null)
                {
                    objeSelected.SetActive(false);
                    objeUnselect.SetActive(false);
                    RestDieOutPanelSelect();
                }
            }
        }
    }

    //增加竞猜额度
    private void AddWillGet(string index, int panelType)
    {
        // Adds one team's odds to the sum for its round and recomputes the payout. The team is
        // found from the slot's flag sprite, then its id, then its data. Group picks (panelType 0)
        // always go to sum 0. Knockout slots go to sum 0 for 1-16, 1 for 17-24, 2 for 25-28, 3 for
        // 29-32 and 4 for 33 and up.
        UISprite uisprite = GetGUIDSprite(index, panelType);
        if (uisprite != null)
        {
            int guid = m_ChamionSys.GetGUIDBySid(uisprite.spriteName);
            // A negative id means the sprite name is unknown, and the sums are left unchanged.
            if (guid < 0)
            {
                return;
            }

            string[] strArry = m_ChamionSys.GetSidOddsByIndex(guid);
            if (strArry[0].CompareTo("-1") != 0)
            {
                //判断晋级层数，得到相关系数
                if (panelType == 0)
                {
                    m_DoubleOdds[0] += double.Parse(strArry[1]);
                }

                if (panelType == 1)
                {
                    int iIndex = int.Parse(index);
                    if (iIndex <= 16)
                    {
                        m_DoubleOdds[0] += double.Parse(strArry[1]);
                    }
                    else if (iIndex > 16 && iIndex <= 24)
                    {
                        m_DoubleOdds[1] += double.Parse(strArry[1]);
                    }
                    else if (iIndex > 24 && iIndex <= 28)
                    {
                        m_DoubleOdds[2] += double.Parse(strArry[1]);
                    }
                    else if (iIndex > 28 && iIndex <= 32)
                    {
                        m_DoubleOdds[3] += double.Parse(strArry[1]);
                    }
                    else if (iIndex > 32)
                    {
                        m_DoubleOdds[4] += double.Parse(strArry[1]);
                    }
                }

                // Payout is 100 times (8×s0 + 27×s1 + 64×s2 + 125×s3 + 216×s4), using the cubes of
                // 2 to 6. Example: two group picks with odds 1.5 and 2.0 give s0 = 3.5 and
                // 100×8×3.5 = 2800. Adding knockout slot 20 with odds 2 puts 2 into s1 and adds
                // 100×27×2 = 5400.
                m_IntWillGetGoldNum = 100 * Mathf.Pow(2, 3) * m_DoubleOdds[0] + 100 * Mathf.Pow(3, 3) * m_DoubleOdds[1] + 100 * Mathf.Pow(4, 3) * m_DoubleOdds[2] + 100 * Mathf.Pow(5, 3) * m_DoubleOdds[3] + 100 * Mathf.Pow(6, 3) * m_DoubleOdds[4];
            }
        }
    }

    //减少竞猜额度
    private void CutTeam(string index, int panelType)
    {
        // Subtracts one team's odds from a round sum and recomputes the payout. Group picks use
        // sum 0. Knockout slots use sum 1 for 1-16, 2 for 17-24, 3 for 25-28 and 4 above 28.
        UISprite uisprite = GetGUIDSprite(index, panelType);
        if (uisprite != null)
        {
            int guid = m_ChamionSys.GetGUIDBySid(uisprite.spriteName);
            if (guid < 0)
            {
                return;
            }

            string[] strArry = m_ChamionSys.GetSidOddsByIndex(guid);
            if (strArry[0].CompareTo("-1") != 0)
            {
                //判断晋级层数，得到相关系数
                if (panelType == 0)
                {
                    m_DoubleOdds[0] -= double.Parse(strArry[1]);
                }

                if(panelType == 1)
                {
                    int iIndex = int.Parse(index);
                    if(iIndex <= 16)
                    {
                        m_DoubleOdds[1] -= double.Parse(strArry[1]);
                    }
                    else if(iIndex > 16 && iIndex <= 24)
                    {
                        m_DoubleOdds[2] -= double.Parse(strArry[1]);
                    }
                    else if (iIndex > 24 && iIndex <= 28)
                    {
                        m_DoubleOdds[3] -= double.Parse(strArry[1]);
                    }
                    else if(iIndex > 28)
                    {
                        m_DoubleOdds[4] -= double.Parse(strArry[1]);
                    }
                }

                // Recomputed as 60 times (4×s0 + 9×s1 + 16×s2 + 25×s3 + 36×s4), using the squares
                // of 2 to 6.
                m_IntWillGetGoldNum = 60 * Mathf.Pow(2, 2) * m_DoubleOdds[0] + 60 * Mathf.Pow(3, 2) * m_DoubleOdds[1] + 60 * Mathf.Pow(4, 2) * m_DoubleOdds[2] + 60 * Mathf.Pow(5, 2) * m_DoubleOdds[3] + 60 * Mathf.Pow(6, 2) * m_DoubleOdds[4];
            }
        }
    }

    //获取信息
    private UISprite GetGUIDSprite(string index, int panelType)
    {
        // Resolves a slot key to its flag sprite. For panelType 0 the key "A&3" selects child
        // Team3 of "AteamGroup". For panelType 1 the key is a knockout slot number, such as "19"
        // for Team19. Any other type returns null.
        UISprite param = null;
        if (panelType == 0)
        {
            // The key must contain "&". Without it, strInfo has one element and strInfo[1] throws.
            string[] strInfo = index.Split(new string[]{"&"}, StringSplitOptions.None);
            GameObject parent = GuiMgr.GetSingel().GetPanelObj(m_ObjGroupsMatch, strInfo[0].ToUpper() + "teamGroup");
            param = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(parent, "Team" + strInfo[1]), "SpriteCountryIcon");
        }
        else if(panelType == 1)
        {
            param = GuiMgr.GetComponentOnParent<UISprite>(GuiMgr.GetSingel().GetPanelObj(m_ObjDieOutMatch, "Team" + index.ToString()), "SpriteCountryIcon");
        }
        return param;
    }

    //根据某一种情况，获得系数模式
    private int GetSubprimeByIndex(string indexStr, int panelType)
    {
        // Maps a slot key to a round class: 1 for group picks, 2 for knockout slots up to 24, 3
        // for 25-28, 4 above 28, and -1 for an unknown panel type.
        int iIndex = -1;
        int iReturn = -1;
        if (panelType == 0)
        {
            iReturn = 1;
        }
        else if(panelType == 1)
        {
            iIndex = int.Parse(indexStr);
            if (iIndex <= 16)
            {
                iReturn = 2;
            }
            else if (iIndex > 16 && iIndex <= 24)
            {
                iReturn = 2;
            }
            else if (iIndex > 24 && iIndex <= 28)
            {
                iReturn = 3;
            }
            else if (iIndex > 28)
            {
                iReturn = 4;
            }
        }

        return iReturn;
    }

    public void OpenOddsPanel(GameObject btn)
    {
        // Opens the odds table overlay. Nothing in this class closes it again.
        GameObject obe = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "OddsTablePanel");
        if (obe != null)
        {
            obe.SetActive(true);
        }
    }

    public void OnRulePanel(GameObject btn)
    {
        // Opens the rules overlay. OnCancel is its close handler.
        GameObject obe = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "HelpPanel");
        if (obe != null)
        {
            obe.SetActive(true); 
        }
    }

    public void OnCancel(GameObject btn)
    {
        // Closes the rules overlay only. The odds table overlay and the submit dialog have their
        // own state.
        GameObject obe = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "HelpPanel");
        if (obe != null)
        {
            obe.SetActive(false);
        }
    }

    // Update is called once per frame
	void Update () 
    {
	
	}
}
