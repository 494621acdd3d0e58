/*
 * Drives the football-road panel: it shows the current round, the player's rank and win rate, the
 * next opponent and reward, and a paged list of past road events. On Start it clears leftover
 * match state, shrinks itself almost to zero and waits for the main background panel's title
 * event. When that event arrives, InitPanel finds the child objects, subscribes to player events
 * and draws every section. One frame later a coroutine restores full scale. After that,
 * ShowBabyPanel stores the incoming event in m_dataTemp and OnBabyTalkClick acts on it: a match
 * event hands off to the match system, and any other event runs OnFootBallRoadMatchEnd, which
 * chains the reward animations before redrawing the panel and adding the event to the list.
 */
using UnityEngine;
using System.Collections;

public class FootballRoadPanel : BasePanel
{
	/// <summary>
	/// Templates that AddItem clones for each list page and each entry. InitPanel looks them up
	/// once.
	/// </summary>
	private GameObject	m_objPageTemp = null;
	private GameObject	m_objItemTemp = null;
	/// <summary>
	/// Scroll view holding the event history. InitPanel hides it when it first finds it, and
	/// AddItem adds pages to it.
	/// </summary>
	private UIScorllViewEx m_uiScorllView = null;
	/// <summary>
	/// Entry currently drawn as selected. UpdateScorllViewPanel clears it when it rewrites entry
	/// contents.
	/// </summary>
	private GameObject	m_objLastSelectedItem = null;
	private GameObject  m_objLabelEffectInfoTemp = null;
	private bool		m_bUpdateScorllView = false;
	/// <summary>
	/// When this is true at the end of OnFootBallRoadMatchEnd's final callback, the pending event
	/// in m_dataTemp is added as a new list entry. That callback then resets both flags.
	/// </summary>
	private bool		m_bAddScorllViewItem = false;
	/// <summary>
	/// Pending event from the latest ShowBabyPanel event call. UpdateVsPanel, UpdateEventBackground
	/// and OnBabyTalkClick read it, and it is nulled once a match end finishes.
	/// </summary>
	public tagFootballRoadEventData m_dataTemp = null;
	private GameObject  m_objBtnAgain = null;
    /// <summary>
    /// Records which talk view ShowBabyPanel last showed. OnBabyTalkClick acts only on
    /// E_FBTBST_EVENT.
    /// </summary>
    private eFootBallRoadBabyShowType m_eBabyShowType = eFootBallRoadBabyShowType.E_FBTBST_NONE;
    private GameObject  m_objRunPanel = null;
    private GameObject  m_objBabyTalkBegin = null;
    private GameObject  m_objBabyTalkEnd = null;
    /// <summary>
    /// Reward set from outside the class. OnFootBallRoadMatchEnd uses it to queue a card animation,
    /// and OnBabyTalkClick copies it into the match system.
    /// </summary>
    private tagFootBallGiftData m_getData = null;
    private GameObject  m_objVsTeamPanel = null;
	/// <summary>
	/// Entries per page. AddItem derives page numbers from it: with 4 per page, index 5 starts
	/// Page2 and index 8 is that page's last entry.
	/// </summary>
	private int			m_nMaxNumOfPage = 4;
	/// <summary>
	/// Prompt text shown once when a match end finishes, then cleared.
	/// </summary>
	private string		m_strEffectText = string.Empty;
	public string itfStrEffectText
	{
		get{ return m_strEffectText; }
		set{ m_strEffectText = value; }
	}
	public bool itfUpdateScorllView
	{
		get{ return m_bUpdateScorllView; }
		set{ m_bUpdateScorllView = value; }
	}
	public bool itfAddScorllViewItem
	{
		get{ return m_bAddScorllViewItem; }
		set{ m_bAddScorllViewItem = value; }
	}
	public tagFootballRoadEventData itfDataTemp
	{
		get{ return m_dataTemp; }
		set{ m_dataTemp = value; }
	}
    public tagFootBallGiftData itfGetData
    {
        get { return m_getData; }
        set { m_getData = value; }
    }
	private void UpdateVsPanel()
	{
		// Reads m_dataTemp.eEventType directly, so a pending event must be set before this runs.
		GameObject objVsPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"VS");
		if(m_dataTemp.eEventType == eFootballRoadEventType.E_FRET_MATCH)
		{
			objVsPanel.SetActive(true);
		}
		else
		{
			objVsPanel.SetActive(false);
		}
	}
    // Use this for initialization
    void Start()
    {
        // 退出Vs界面
        if (Global.GetMainPlayer() != null)
        {
            // Clears any match state left over before the road panel is shown.
            MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchSys != null)
            {
                matchSys.ClearMatch();
            }
        }

        // 默认刚开始的AnchorPanel,是放大倍数0.001倍
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);

        // Setup is deferred until the main background panel raises its title event; see
        // OnMainBgPanelOpenTitel.
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // InitPanel runs before the handler removes itself, so every section is built at the
        // near-zero scale and only then enlarged.
        InitPanel();
        // 只执行一次
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        // 等待MainBgPanel消失，在放大界面
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
    IEnumerator Initialization()
    {
        // Waits one frame before restoring the panel's scale.
        yield return null;

        // Unity's overloaded equality makes this false if the panel was destroyed during the wait,
        // so a destroyed transform is never touched.
        if (this != null)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }
    void OnDestroy()
    {
        // Removes the title subscription in case the panel is destroyed before the event ever
        // fired. The player-event removals mirror the subscriptions made in InitPanel.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        if (Global.GetMainPlayer() != null)
        {
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE, new tagEventData.CallBackFuntion(MainPlayerPropertChange));
            Global.GetMainPlayer().eventSrv.UnSubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM, OnDelItem);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
	private void InitPanel()
	{
		// Each lookup is guarded by a null check, so a repeated call keeps references already
		// found.
		if(m_objPageTemp == null)
		{
			m_objPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject,"ScorllViewPageTemp");
		}
		if(m_objItemTemp == null)
		{
			m_objItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject,"ScorllViewItemTemp");
		}
		if(m_uiScorllView == null)
		{
			m_uiScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "ScorllViewPanel");
			m_uiScorllView.gameObject.SetActive(false);
		}
        if (m_objRunPanel == null)
        {
            // RunPanel must be found before the two talk objects below, because they are searched
            // under it.
            m_objRunPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "RunPanel");
        }
        if (m_objBabyTalkBegin == null)
        {
            m_objBabyTalkBegin = GuiMgr.GetSingel().GetPanelObj(m_objRunPanel, "ObjBabyTalkBegin");
            // Defaults: the begin talk is visible and the end talk is hidden, until ShowBabyPanel
            // switches them.
            m_objBabyTalkBegin.SetActive(true);
        }
        if (m_objBabyTalkEnd == null)
        {
            m_objBabyTalkEnd = GuiMgr.GetSingel().GetPanelObj(m_objRunPanel, "ObjBabyTalkEnd");
            m_objBabyTalkEnd.SetActive(false);
        }
		if(m_objLabelEffectInfoTemp == null)
		{
			m_objLabelEffectInfoTemp = GuiMgr.GetSingel().GetPanelObj(gameObject,"LabelEffectInfo");
		}
        if (m_objVsTeamPanel == null)
        {
            m_objVsTeamPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "VsTeamPanel");
        }
		if(m_objBtnAgain == null)
		{
			m_objBtnAgain = GuiMgr.GetSingel().GetPanelObj(gameObject,"ButtonAgain");
		}
		if(Global.GetMainPlayer() != null)
		{
			// Property changes and item deletions keep the money and energy displays current.
			// OnDestroy removes both subscriptions.
			Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_PROPERTYCHANGE,new tagEventData.CallBackFuntion(MainPlayerPropertChange));
			Global.GetMainPlayer().eventSrv.SubscribeEvent((int)eEntityEvent.ENTITY_EVENT_CARDS_DEL_ITEM_NUM,OnDelItem);
		}
		// Redraws each section from the football-road system, then rebuilds the history list from
		// scratch. OnReConnection repeats the same sequence.
		UpdateLogicInfoPanel();
		UpdateRolePanle();
		UpdateVsTeamPanel();
		UpdateButtonAgain();
		InitScorllViewPanel();
	}
	private void OnDelItem(tagBaseEvent baseEvent)
	{
		// Redraws the energy bar as ENERGY over ENERGY_MAX; for example, 30 of 120 gives 0.25 and
		// the label "30/120". This is float division, so a maximum of zero gives infinity or NaN
		// instead of an exception.
		UISlider uiSlider = GuiMgr.GetComponentOnParent<UISlider>(gameObject,"Progress BarVitality");
		if(uiSlider != null)
		{
			int nVitalityVal = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY);
			int nVitalityValAll = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY_MAX);
			uiSlider.sliderValue = (float)nVitalityVal / (float)nVitalityValAll;	
			UILabel uiLabelVitalityVal = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelVitalityVal");
			if(uiLabelVitalityVal != null)
			{
				uiLabelVitalityVal.text = nVitalityVal.ToString() + "/" + nVitalityValAll.ToString();
			}
		}
	}
	void MainPlayerPropertChange(tagBaseEvent baseEvent)
	{
		// Events that are not property changes fail the cast and are ignored. Of property changes,
		// only MONEY and RMB redraw the role section.
		tagEntityProperTyChangeEvent evt = baseEvent as tagEntityProperTyChangeEvent;
		if(evt != null)
		{
			if(evt.destProperty == eRoleBaseProperty.MONEY || evt.destProperty == eRoleBaseProperty.RMB)
			{
				UpdateRolePanle();
			}
		}
	}
	// 初始化ScorllView	
	private void InitScorllViewPanel()
	{
		if(Global.GetMainPlayer() != null)
		{
			// Empties the list, then adds one entry per stored event in order with 1-based
			// indexes, so events 1 to 4 fill Page1 and event 5 starts Page2. m_uiScorllView must
			// already be set by InitPanel.
			m_uiScorllView.ClearAllItem();
			FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
			if(sysBag != null)
			{
				if(sysBag.itflistEventData.Count > 0)
				{
					for(int i = 0;i != sysBag.itflistEventData.Count;++i)
					{
						AddItem(sysBag.itflistEventData[i],i + 1,m_uiScorllView);
					}
				}
			}
		}
	}
	public void UpdateScorllViewPanel()
	{		
		if(Global.GetMainPlayer() != null)
		{
			FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
			if(sysBag != null)
			{
				// Entries are rewritten in place only when the system holds exactly 30 events; any
				// other count leaves them unchanged. Each entry is found by its name "DataEventN"
				// under the grid.
				if(sysBag.itflistEventData.Count == 30)
				{
					for(int i = 0;i != sysBag.itflistEventData.Count;++i)
					{
						GameObject objItem = GuiMgr.GetSingel().GetPanelObj(m_uiScorllView.ObjGrid,"DataEvent" + (i + 1).ToString());
						if(objItem != null)
						{
							UpdateItem(sysBag.itflistEventData[i],objItem);
						}
					}
				}
			}
			// Cleared whenever a player exists, whatever the event count, so a later click always
			// selects fresh.
			m_objLastSelectedItem = null;
		}
	}
	// 更新Item
	private void UpdateItem(tagFootballRoadEventData data,GameObject objItem)
	{
		if(data != null)
		{
			// If any expected child is missing, the method returns and the entry keeps its
			// previous look and text.
			UILabel uiLabelItemEventName = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelItemEventName");
			if(uiLabelItemEventName == null)
			{
				return;
			}
			UILabel uiLabelItemEventInfo = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelItemEventInfo");
			if(uiLabelItemEventInfo == null)
			{
				return;
			}
			GameObject objItemBackground = GuiMgr.GetSingel().GetPanelObj(objItem,"Background");
			if(objItemBackground == null)
			{
				return;
			}
			GameObject objItemSelected = GuiMgr.GetSingel().GetPanelObj(objItem,"SpriteSelected");
			if(objItemSelected == null)
			{
				return;
			}
			GameObject objItemSpriteSelected1 = GuiMgr.GetSingel().GetPanelObj(objItem,"Sprite (zulu_xin1)");
			if(objItemSpriteSelected1 == null)
			{
				return;
			}
			GameObject objItemSpriteSelected2 = GuiMgr.GetSingel().GetPanelObj(objItem,"Sprite (zulu_xin2)");
			if(objItemSpriteSelected2 == null)
			{
				return;
			}
			// Puts the entry into its unselected look, the same state that
			// SetSelectedScorllViewItem(false, ...) produces.
			objItemBackground.SetActive(true);
			objItemSpriteSelected1.SetActive(true);
			objItemSelected.SetActive(false);
			objItemSpriteSelected2.SetActive(false);
			// The row is taken from the random-event table by nEventDescId. Field 4 is a language
			// key turned into the body text, and field 2 is used as the title without translation.
			Property proprty = DataManager.GetSingel().itfFootBallRoadRandEvenPropertLoader.GetProperty(data.nEventDescId);
			if(proprty != null)
			{
				string strItemEventInfo = proprty.ToString(4);
				strItemEventInfo = DataManager.GetLanguage(strItemEventInfo);
				// With no values, the translated text is shown as it is, placeholders included.
				if(data.listVal.Count > 0)
				{
					// Counts "{n}" markers, such as "{0}", so their number can be compared with
					// the number of values.
					System.Text.RegularExpressions.MatchCollection  matchs = System.Text.RegularExpressions.Regex.Matches(strItemEventInfo,"\\{\\d+\\}");
					if(matchs != null)
					{
						// When the text has a different number of {n} placeholders than there are
						// values, the last value is left out of a copy; if the counts still
						// differ, the raw localized text is shown.
						if(matchs.Count != data.listVal.Count)
						{
							if(matchs.Count == data.listVal.Count - 1)
							{
								// GetRange returns a copy, so data.listVal keeps all its values
								// here, unlike in ShowBabyPanel, which removes one.
								strItemEventInfo = string.Format(strItemEventInfo,data.listVal.GetRange(0,data.listVal.Count - 1).ToArray());
							}
						}
						else
						{
							strItemEventInfo = string.Format(strItemEventInfo,data.listVal.ToArray());
						}
					}
				}
				uiLabelItemEventInfo.text = strItemEventInfo;
				uiLabelItemEventName.text = proprty.ToString(2);
			}
		}		
	}
	// 添加Item
	public void AddItem(tagFootballRoadEventData data,int nIndex,UIScorllViewEx uiScorllView)
	{
		if(data != null)
		{
			GameObject objPage = null;
			// 1-based page number: for example, index 6 gives (5 / 4) + 1 = 2, so the entry goes
			// to "Page2".
			int nPageIndex = (nIndex - 1) / m_nMaxNumOfPage + 1;
			string strPageName = "Page" + nPageIndex.ToString();
			// A new page is cloned only for the first index of each page (1, 5, 9 …). Entries must
			// therefore be added in ascending order, or the page lookup below finds nothing and
			// the entry is dropped.
			if(nIndex % m_nMaxNumOfPage == 1)
			{
				objPage = Instantiate(m_objPageTemp) as GameObject;
				objPage.name = strPageName;
				objPage.SetActive(true);
				uiScorllView.AddItem(objPage);
			}
			if(objPage == null)
			{
				// For the other indexes, the page created earlier is found by name under the
				// scroll view.
				objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject,strPageName);
			}
			if(objPage == null)
			{
				return;
			}
			GameObject objItem = Instantiate(m_objItemTemp) as GameObject;
			if(objItem != null)
			{
				objItem.name = "DataEvent" + nIndex.ToString();
				objItem.SetActive(true);
				UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPage,"GridPage");
				if(uiGrid != null)
				{
					// Attaches the entry to the page's grid. The scale is reset because
					// reparenting keeps world scale, and repositionNow asks the grid to lay the
					// entries out again.
					objItem.transform.parent = uiGrid.gameObject.transform;
					objItem.transform.localScale = Vector3.one;
					uiGrid.repositionNow = true;
				}
				// Lays out the scroll view, then fills the new entry's labels from the event data.
				uiScorllView.LayOut();
				UpdateItem(data,objItem);
			}
		}
	}
	// 更新Logic面板
	public void UpdateLogicInfoPanel()
	{
		if(Global.GetMainPlayer() != null)
		{
			FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
			if(sysBag != null)
			{
				// Reads the current round's row from the road table using the system's
				// itfDoEventId.
				Property proprty = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetProperty((int)sysBag.itfDoEventId);
				if(proprty != null)
				{
					UISlider uiSlider = GuiMgr.GetComponentOnParent<UISlider>(gameObject,"Progress BarRound");
					// A missing progress bar stops the whole refresh. A missing round label only
					// skips the progress value and lets the stat labels continue.
					if(uiSlider == null)
					{
						return;
					}
					UILabel uiLabelRoundVal = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelRoundVal");
					if(uiLabelRoundVal != null)
					{
                        // Progress is (field 3 − 1) over the round count from fields 1 and 2. For
                        // example, field 3 = 6 and 20 rounds give 0.25, shown as "25%"; the int
                        // cast truncates the percentage.
                        int nAll = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetRoundAllNum(proprty.ToInt(1), proprty.ToInt(2));
						uiSlider.sliderValue = ((float)proprty.ToFloat(3) - 1.0f)/ (float)nAll;
						uiLabelRoundVal.text = ((int)(uiSlider.sliderValue * 100)).ToString() + "%";
					}
					// 跌
					UILabel uiLabelVal1 = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelVal1");
					if(uiLabelVal1 == null)
					{
						return;
					}
					// OnRunBtnClick later parses this "-" prefixed value back as the energy cost
					// of a run.
					uiLabelVal1.text = "-" + proprty.ToString(11);
					UILabel uiLabelVal2 = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelVal2");
					if(uiLabelVal2 == null)
					{
						return;
					}
					uiLabelVal2.text = "+" + proprty.ToString(10);
					UILabel uiLabelVal3 = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelVal3");
					if(uiLabelVal3 == null)
					{
						return;
					}
					uiLabelVal3.text = "+" + proprty.ToString(9);
					UILabel uiLabelLogoInfo = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelLogoTitel");
					if(uiLabelLogoInfo == null)
					{
						return;
					}
					string strInfo = proprty.ToString(1);
                    // Language text 828 is a format string that receives field 1; field 4 is then
                    // appended to the result.
                    strInfo = string.Format(DataManager.GetLanguage(828),strInfo);
					string strInfo1 = proprty.ToString(4);
					uiLabelLogoInfo.text = strInfo + strInfo1;
				}
			}
		}
	}
	// 更新Role面板
	public void UpdateRolePanle()
	{
		if(Global.GetMainPlayer() != null)
		{
			FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
			if(sysBag != null)
			{
				UILabel uiLabelRank = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelRank");
				if(uiLabelRank != null)
				{
					// The rank follows a fixed token prefix written into the label text.
					uiLabelRank.text = "@{829}@" + sysBag.itfRank.ToString();
				}
				UILabel uiLabelWin = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelWin");
				if(uiLabelWin != null)
				{
					uiLabelWin.text = "胜率 ："+ sysBag.itfVictoryPercent.ToString() + "%";
				}
			}
		}
	}
	private void OnRunBtnClick()
	{
		UILabel uiLabelVal1 = GuiMgr.GetComponentOnParent<UILabel>(gameObject,"LabelVal1");
		if(uiLabelVal1 == null)
		{
			return;
		}
		// Parses the "-N" cost that UpdateLogicInfoPanel wrote; "-5" gives −5 and Abs gives 5.
		// Text that is not an integer makes int.Parse throw FormatException.
		int nlabVal = int.Parse(uiLabelVal1.text);
		nlabVal = System.Math.Abs(nlabVal);
		int nCurVitality = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.ENERGY);
		if(nCurVitality < nlabVal)
		{
			// With too little energy, the energy purchase box opens and no start message is sent.
			UIMessageBox.GetSingel().ShowShopUtil(MessageBoxBuyType.E_BOXBUY_ENERGY);
		}
		else
		{
			if(Global.GetMainPlayer() != null)
			{
				FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
				if(sysBag != null)
				{
					// Argument 0 starts a run; OnAgainBtnClick sends 1 through the same call.
					sysBag.SendStarMsg(0);
				}
			}
		}
	}
	public void UpdateVsTeamPanel()
	{	
		if(m_objVsTeamPanel != null)
		{
			if(Global.GetMainPlayer() != null)
			{
				FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
				if(sysBag == null)
				{
					return;
				}
				// Shows the start-of-round talk for the current event. No data is passed, so any
				// pending event in m_dataTemp is kept.
				ShowBabyPanel((int)sysBag.itfDoEventId,true);
				UpdateEventBackground(sysBag);
				// This lookup only controls the own-team icon and name; the talk and background
				// above are drawn even when the row is missing.
				Property proprty = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetProperty((int)sysBag.itfDoEventId);
				if(proprty == null)
				{
					return;
				}
				UITexture uiTextureSelfTemIcon = GuiMgr.GetComponentOnParent<UITexture>(m_objVsTeamPanel,"TextureSelfTemIcon");
				if(uiTextureSelfTemIcon != null)
				{
					// The own team comes from base property fields 7 (icon) and 1 (name).
					GuiMgr.SetTeamIconTexture(ref uiTextureSelfTemIcon,Global.GetMainPlayer().itfBaseProperty.ToString(7));
				}
				UILabel uiLabelSelfTeamName = GuiMgr.GetComponentOnParent<UILabel>(m_objVsTeamPanel,"LabelSelfTeamName");
				if(uiLabelSelfTeamName != null)
				{
					uiLabelSelfTeamName.text = Global.GetMainPlayer().itfBaseProperty.ToString(1);
				}
			}
		} 
	}
	// 关卡结束
	public void OnFootBallRoadMatchEnd(bool bPlayAnimation)
	{
		// The pending event is kept until cb0 has used it; cb0 clears it afterwards so a later
		// match end never reuses event data from an earlier round.
		FootballRoadEntitySys sysFootBallRoad = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
		if(sysFootBallRoad == null)
		{
			return;
		}

		// The last step of the chain. It shows the anchor again, redraws each section, plays the
		// coin sound, shows and clears the effect text, adds the pending event to the list if
		// flagged, and resets the flags.
		AnimationPanelClose cb0 = () =>
			{
				GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", true);
				UpdateLogicInfoPanel();
				UpdateRolePanle();
				UpdateVsTeamPanel();
				UpdateButtonAgain();
				AudioManager.GetSingel().PlaySound("coins", false);
				SendLabelEffectInfo(m_strEffectText);
				m_strEffectText = string.Empty;
				if (m_bAddScorllViewItem && m_dataTemp != null && Global.GetMainPlayer() != null && sysFootBallRoad != null)
				{
					// The current event count serves as the 1-based index, so the new entry is
					// numbered as the last item of the system's list.
					AddItem(m_dataTemp, sysFootBallRoad.itflistEventData.Count, m_uiScorllView);
				}
				m_bAddScorllViewItem = false;
				m_bUpdateScorllView = false;
				m_dataTemp = null;
			};

		// Without animation, the panel is refreshed at once and none of the reward panels are
		// shown.
		if (!bPlayAnimation)
		{
			cb0();
			return;
		}

		// Level-up step: when a level-up is queued, it plays first and the anchor stays hidden
		// until it calls back into cb0.
		AnimationPanelClose cb1 = () =>
			{
				if (AnimationManagersLevelUpPanel.itfNeedShowOnce)
				{
					AnimationManagersLevelUpPanel.AutoCheckShow(cb0);
					GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", false, false);
				}
				else
					cb0();
			};

		// Card step: runs only for a gift with uID above zero. itfGetData is nulled after the card
		// is queued, so the same gift is never shown twice.
		AnimationPanelClose cb2 = () =>
			{				
				if (itfGetData != null && itfGetData.uID > 0)
				{
					AnimationGetCardPanel.GetSingel().AddData(itfGetData.uID, itfGetData.eType);
					AnimationGetCardPanel.GetSingel().Show(cb1);
					GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", false, false);
                    itfGetData = null;
				}
				else
					cb1();
			};

		// First step of the chain good luck → card → level up → refresh. Each panel hides the road
		// anchor while it plays and calls the next step when it closes.
		if (AnimationGoodLuckPanel.IsNeedShowPanel())
        {
            AnimationGoodLuckPanel.GetSingel().ShowGoodLuck(cb2);
            GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor", false, false);
        }
		else
			cb2();
	}
	// 返回按钮
	private void OnBackBtnClick()
	{
		// Shows the main anchor and hides this one.
		GuiMgr.GetSingel().ShowPanelObj("MainAnchor",true);
		GuiMgr.GetSingel().ShowPanelObj("FootBallRoadAnchor",false,true);
	}
	// 设置ScorllView被选item
	private void SetSelectedScorllViewItem(bool bSelected,GameObject objItem)
	{
		// If any of the four state children is missing, the entry is left as it is.
		if(objItem == null)
		{
			return;
		}
		GameObject objItemBackground = GuiMgr.GetSingel().GetPanelObj(objItem,"Background");
		if(objItemBackground == null)
		{
			return;
		}
		GameObject objItemSelected = GuiMgr.GetSingel().GetPanelObj(objItem,"SpriteSelected");
		if(objItemSelected == null)
		{
			return;
		}
		GameObject objItemSpriteSelected1 = GuiMgr.GetSingel().GetPanelObj(objItem,"Sprite (zulu_xin1)");
		if(objItemSpriteSelected1 == null)
		{
			return;
		}
		GameObject objItemSpriteSelected2 = GuiMgr.GetSingel().GetPanelObj(objItem,"Sprite (zulu_xin2)");
		if(objItemSpriteSelected2 == null)
		{
			return;
		}
		// Selected swaps the background for the highlight and sprite 1 for sprite 2; unselected
		// restores the UpdateItem defaults.
		if(bSelected)
		{
			objItemBackground.SetActive(false);
			objItemSelected.SetActive(true);
			objItemSpriteSelected1.SetActive(false);
			objItemSpriteSelected2.SetActive(true);
		}
		else
		{
			objItemBackground.SetActive(true);
			objItemSelected.SetActive(false);
			objItemSpriteSelected1.SetActive(true);
			objItemSpriteSelected2.SetActive(false);
		}
	}
	// Onclick
	private void OnScorllViewItemClick(GameObject objItem) 
	{
		if(m_objLastSelectedItem != null)
		{
			// Clicking the entry that is already selected does nothing.
			if(m_objLastSelectedItem == objItem)
			{
				return;
			}
		}
		if(m_objLastSelectedItem != null)
		{
			SetSelectedScorllViewItem(false,m_objLastSelectedItem);
		}
		SetSelectedScorllViewItem(true,objItem);
		m_objLastSelectedItem = objItem;
	}
	public void SendLabelEffectInfo(string strText)
	{
		// Null or empty text shows no prompt.
		if(!string.IsNullOrEmpty(strText))
		{
			UIMessageBox.GetSingel().ShowPrompT(strText);
		}
	}
	public void OneEffectAlphaFinished(UITweener tween)
	{
		// Destroys the object the finished tween ran on.
		if(tween.gameObject != null)
		{
			DestroyObject(tween.gameObject);
		}
	}
	public void OnAgainBtnClick()
	{
		if(Global.GetMainPlayer() != null)
		{
			FootballRoadEntitySys sysBag = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FOOTBALLROAD) as FootballRoadEntitySys;
			if(sysBag != null)
			{
				// Argument 1 repeats the round; OnRunBtnClick sends 0.
				sysBag.SendStarMsg(1);
			}
		}
	}
	public void UpdateButtonAgain()
	{
	}
    /// <summary>
    /// data is stored as the current event for the event branch; the start branch keeps any
    /// pending event when called with null.
    /// </summary>
    public void ShowBabyPanel(int nDesEventId, bool bStart, tagFootballRoadEventData data = null)
    {
        if (m_objBabyTalkBegin != null && m_objBabyTalkEnd != null)
        {
            // 保存界面在线数据
            if (!bStart || data != null)
            {
                // Runs before the label checks below, so the event is stored even if the method
                // returns early.
                m_dataTemp = data;
            }
            // 获取回合名字
            UILabel uiLabelRoundName = GuiMgr.GetComponentOnParent<UILabel>(m_objRunPanel, "LabelRoundName");
            if (uiLabelRoundName == null)
            {
                return;
            }
            // 获取Talk区域
            UILabel uiLabelRoundInfo = GuiMgr.GetComponentOnParent<UILabel>(m_objRunPanel, "LabelRoundInfo");
            if (uiLabelRoundInfo == null)
            {
                return;
            }
            if (bStart)
            {
                // The start branch reads the road table, while the event branch reads the
                // random-event table, matching the split between UpdateLogicInfoPanel and
                // UpdateItem.
                Property proPrty = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetProperty(nDesEventId);
                if (proPrty == null)
                {
                    return;
                }
                string teamName = proPrty.ToString(2);
                string descTeamName = proPrty.ToString(3);
                // 回合名称
                uiLabelRoundName.text = proPrty.ToString(6);
                m_objBabyTalkBegin.SetActive(true);
                m_objBabyTalkEnd.SetActive(false);
                // 设置文字
                uiLabelRoundInfo.text = proPrty.ToString(7);
                // 设置时间
                float fSpeed = 75.0f;
                // 获取结束位置
                float fEndX = uiLabelRoundInfo.relativeSize.x * uiLabelRoundInfo.font.size + 310.0f;
                Vector3 v3Target = new Vector3(500.0f,-111.0f,-40.0f);
                Vector3 v3End = new Vector3(v3Target.x - fEndX,-111.0f,-40.0f);
                TweenPosition tweenPosition = TweenPosition.Begin(uiLabelRoundInfo.gameObject,fEndX/fSpeed,v3End);
                if( tweenPosition != null)
                {
                    // TweenPosition.Begin starts from the label's current position; setting from
                    // makes every loop restart at x 500.
                    tweenPosition.style = UITweener.Style.Loop;
                    tweenPosition.from = v3Target;
                    tweenPosition.method = UITweener.Method.EaseOut;
                }
                uiLabelRoundInfo.gameObject.SetActive(true);
                m_eBabyShowType = eFootBallRoadBabyShowType.E_FBTBST_START;
            }
            else
            {
                Property proPrty = DataManager.GetSingel().itfFootBallRoadRandEvenPropertLoader.GetProperty(nDesEventId);
                if (proPrty == null)
                {
                    // A missing row shows a one-button message with the id and language text 764.
                    // The talk views are left unchanged.
                    UIMessageBox.GetSingel().Show("id=" + nDesEventId.ToString() + DataManager.GetLanguage(764), true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                    return;
                }
                // 回合名称
                uiLabelRoundName.text = proPrty.ToString(2);
                m_objBabyTalkBegin.SetActive(false);
                m_objBabyTalkEnd.SetActive(true);
                uiLabelRoundInfo.gameObject.SetActive(false);
                // OnBabyTalkClick acts on a later click only while this state is set.
                m_eBabyShowType = eFootBallRoadBabyShowType.E_FBTBST_EVENT;
                UILabel uiLabelBabyInfo = GuiMgr.GetComponentOnParent<UILabel>(m_objBabyTalkEnd,"LabelBabyInfo");
                if(uiLabelBabyInfo != null && data != null)
                {
                    // Inside this branch bStart is false, so field 3 supplies the language key.
                    string strLogo = bStart ? proPrty.ToString(4) : proPrty.ToString(3);
                    strLogo = DataManager.GetLanguage(strLogo);
                    System.Text.RegularExpressions.MatchCollection  matchs = System.Text.RegularExpressions.Regex.Matches(strLogo,"\\{\\d+\\}");
                    if(matchs != null)
                    {
                        // When the counts differ, the last value is removed from data.listVal
                        // itself. Because data is also stored in m_dataTemp, the pending event
                        // keeps the shorter list. With an empty list and at least one placeholder,
                        // RemoveAt(-1) throws ArgumentOutOfRangeException.
                        if(matchs.Count != data.listVal.Count)
                        {
                            data.listVal.RemoveAt(data.listVal.Count - 1);
                            data.listVal.TrimExcess();
                            // If the counts still differ after the removal, the translated text is
                            // shown with its placeholders.
                            if(matchs.Count == data.listVal.Count)
                            {
                                strLogo = string.Format(strLogo,data.listVal.ToArray());
                            }
                        }
                        else
                        {
                            strLogo = string.Format(strLogo,data.listVal.ToArray());
                        }
                    }
                    uiLabelBabyInfo.text = strLogo;
                }
            }
        }
    }
    // Baby背景对话Click
    private void OnBabyTalkClick()
    {
        // 如果Baby区域是Start类型,那么设置Baby对话区域是none类型,什么也不做
        if (m_eBabyShowType != eFootBallRoadBabyShowType.E_FBTBST_EVENT)
        {
            // 当前baby对话区域显示是none类型
            m_eBabyShowType = eFootBallRoadBabyShowType.E_FBTBST_NONE;
        }
        else
        {
            // 如果回合类型是PVP (player VS player)
            if (m_dataTemp != null && m_dataTemp.eEventType == eFootballRoadEventType.E_FRET_MATCH && Global.GetMainPlayer() != null)
            {
                // 跳转到Mainbg,并且预加载async process
                Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_FOOTBALLROAD_MATCH, null);
                // Only a gift marked as a match reward is copied. uID above zero sets bAward, uID
                // becomes the item id and the item count is fixed at 1.
                if (itfGetData != null && itfGetData.eventType == eFootballRoadEventType.E_FRET_MATCH)
                {
                    MatchEntitySys matchSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
                    if (matchSys != null)
                    {
                        matchSys.bAward = itfGetData.uID > 0 ? true : false;
                        matchSys.m_nMoneyNum = itfGetData.nMoney;
                        matchSys.m_nExpNum = itfGetData.nExp;
                        matchSys.m_nItemSid = (int)itfGetData.uID;
                        matchSys.m_nItemNum = 1;
                    }
                }
            }
            // 如果不是pvp,其它回合类型照样增加Item
            else
            {
                // Any other event type goes straight to the end-of-event sequence with animations.
                OnFootBallRoadMatchEnd(true);
            }
        }
    }
    public void UpdateEventBackground(FootballRoadEntitySys sysFootBallRoad)
    {
        int nDay = 0;
        // The type-specific part runs only while a pending event exists. The opponent part below
        // runs either way.
        if (m_dataTemp != null)
        {
            UITexture otbackgroudnTexture = GuiMgr.GetComponentOnParent<UITexture>(gameObject,"OrderTexture");
            if(otbackgroudnTexture == null)
            {
                return;
            }
            GameObject objVsPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"VS");
            GameObject objDayInfoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"DayInfo");
            GameObject objGiftPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"objGift");
            GameObject objBossInfoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject,"BossInfo");
            UITexture uiTextureGift = GuiMgr.GetComponentOnParent<UITexture>(objGiftPanel,"TextureGift");
            UISprite uiSpriteGiftMoney = GuiMgr.GetComponentOnParent<UISprite>(objGiftPanel,"SpriteGiftMoney");
            GameObject objBg = GuiMgr.GetSingel().GetPanelObj(objGiftPanel,"SpriteGiftbg");
            // All seven objects are required; if one is missing, the whole method returns,
            // skipping the opponent and PVP updates too.
            if (objVsPanel == null ||
                objDayInfoPanel == null ||
                objGiftPanel == null ||
                uiSpriteGiftMoney == null ||
                uiTextureGift == null ||
                objBossInfoPanel == null ||
                objBg == null)
            {
                return;   
            }
            objVsPanel.SetActive(false);
            objDayInfoPanel.SetActive(true);
            objBossInfoPanel.SetActive(false);
            objGiftPanel.SetActive(true);
            // 奖励数据
            objGiftPanel.transform.localScale = Vector3.one;
            GameObject objall = null;
            UILabel ullabmoney = GuiMgr.GetComponentOnParent<UILabel>(objGiftPanel,"LabelGiftMoney");
            if(ullabmoney == null)
            {
                return;
            }
            // Match: the gift icon is hidden, background "2" is used, VS replaces the day info,
            // and the gift group is moved and kept at full scale.
            if (m_dataTemp.eEventType == eFootballRoadEventType.E_FRET_MATCH)
            {
                uiTextureGift.gameObject.SetActive(false);
                GuiMgr.SetFootBallRoadTexture(ref otbackgroudnTexture,"2");
                objVsPanel.SetActive(true);
                objDayInfoPanel.SetActive(false);
                objGiftPanel.transform.parent.transform.localPosition = new Vector3(428.0f, 73.0f, -10.0f);
                objGiftPanel.transform.parent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else if (m_dataTemp.eEventType == eFootballRoadEventType.E_FRET_GOODS)
            {
                uiTextureGift.gameObject.SetActive(true);
                uiSpriteGiftMoney.gameObject.SetActive(false);
                GuiMgr.SetPropTexture(ref uiTextureGift, "44030");
                GuiMgr.SetFootBallRoadTexture(ref otbackgroudnTexture, "3");

                // Goods and card events share one pattern: show the item icon, hide the money
                // sprite, remove any card left from an earlier call, and shrink the gift group to
                // 0.8.
                objBg.SetActive(true);
                objall = GuiMgr.GetSingel().GetPanelObj(objGiftPanel, "GiftCard");
                if (objall != null)
                {
                    DestroyObject(objall);
                }
                objBg.SetActive(true);
                ullabmoney.gameObject.SetActive(true);
                ullabmoney.text = DataManager.GetLanguage(674);
                objGiftPanel.transform.parent.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                objGiftPanel.transform.parent.transform.localPosition = new Vector3(428.0f, 140.0f, 0.0f);
            }
            else if (m_dataTemp.eEventType == eFootballRoadEventType.E_FRET_EQUIPCARDS)
            {
                uiTextureGift.gameObject.SetActive(true);
                uiSpriteGiftMoney.gameObject.SetActive(false);
                objBg.SetActive(true);

                GuiMgr.SetPropTexture(ref uiTextureGift,"44015");
                GuiMgr.SetFootBallRoadTexture(ref otbackgroudnTexture,"5");

                objall = GuiMgr.GetSingel().GetPanelObj(objGiftPanel,"GiftCard");
                if(objall != null)
                {
                    DestroyObject(objall);
                }
                objBg.SetActive(true);
                ullabmoney.gameObject.SetActive(true);
                ullabmoney.text = DataManager.GetLanguage(676);
                objGiftPanel.transform.parent.transform.localScale = new Vector3(0.8f,0.8f,1f);
                objGiftPanel.transform.parent.transform.localPosition = new Vector3(428.0f,140.0f,0.0f);
            }
            else if (m_dataTemp.eEventType == eFootballRoadEventType.E_FRET_PLAYERCARDS)
            {
                uiTextureGift.gameObject.SetActive(true);
                uiSpriteGiftMoney.gameObject.SetActive(false);
                objBg.SetActive(true);

                GuiMgr.SetPropTexture(ref uiTextureGift,"44014");                
                GuiMgr.SetFootBallRoadTexture(ref otbackgroudnTexture,"4");
                objall = GuiMgr.GetSingel().GetPanelObj(objGiftPanel,"GiftCard");
                if(objall != null)
                {
                    DestroyObject(objall);
                }
                objBg.SetActive(true);
                ullabmoney.gameObject.SetActive(true);
                ullabmoney.text = DataManager.GetLanguage(675);
                objGiftPanel.transform.parent.transform.localScale = new Vector3(0.8f,0.8f,1f);
                objGiftPanel.transform.parent.transform.localPosition = new Vector3(428.0f,140.0f,0.0f);
            }
            else
            {
                // Any other type hides the gift and shows the boss taken from the vs-team row
                // found for the previous event id.
                objGiftPanel.SetActive(false);
                objBg.SetActive(false);
                nDay = 0;
                Property proprty = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetNearVsTeamProperty((int)sysFootBallRoad.itfDoEventId, ref nDay);
                int nIndex = (int)sysFootBallRoad.itfDoEventId - 1;
                int nTem = 0;
                proprty = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetNearVsTeamProperty(nIndex,ref nTem);
                if (proprty == null)
                {
                    return;
                }

                UITexture uiTextureBossIcon = GuiMgr.GetComponentOnParent<UITexture>(objBossInfoPanel,"TextureGift");
                UILabel uiLabelBossName = GuiMgr.GetComponentOnParent<UILabel>(objBossInfoPanel,"LabelBossName");

                if (uiTextureBossIcon != null && uiLabelBossName != null)
                {

                    string[] strTeamMember = proprty.ToString(8).Split(new string[]{ "&" }, System.StringSplitOptions.None);
                    // Field 8 must split on "&" into exactly five parts; part 0 is the boss name
                    // and part 1 is its icon.
                    if (strTeamMember != null && strTeamMember.Length == 5)
                    {
                        uiLabelBossName.text = strTeamMember[0];
                        GuiMgr.SetTeamIconTexture(ref uiTextureBossIcon, strTeamMember[1]);
                        objBossInfoPanel.SetActive(true);
                    }
                }
                GuiMgr.SetFootBallRoadTexture(ref otbackgroudnTexture,"1");
                objGiftPanel.transform.parent.transform.localScale = new Vector3(0.8f,0.8f,1f);
                objGiftPanel.transform.parent.transform.localPosition = new Vector3(428.0f,140.0f,0.0f);
            }
        }
        // nDay comes from the lookup at the current event id, while the opponent row comes from
        // the previous id, the same pairing used in the boss branch.
        nDay = 0;
        UILabel uiLabelOtherTeamName = GuiMgr.GetComponentOnParent<UILabel>(m_objVsTeamPanel, "LabelOtherTeamName");
        UITexture uiTextureOtherTemIcon = GuiMgr.GetComponentOnParent<UITexture>(m_objVsTeamPanel, "TextureOtherTemIcon");
        if (uiLabelOtherTeamName == null || uiTextureOtherTemIcon == null)
        {
            return;
        }
        Property proprty1 = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetNearVsTeamProperty((int)sysFootBallRoad.itfDoEventId, ref nDay);
        int nPrev = (int)sysFootBallRoad.itfDoEventId - 1;
        int nTem1 = 0;
        proprty1 = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetNearVsTeamProperty(nPrev, ref nTem1);
        if (proprty1 != null)
        {
            UILabel uiLabelDayInfo = GuiMgr.GetComponentOnParent<UILabel>(m_objVsTeamPanel, "LabelDayInfo");
            if (uiLabelDayInfo == null)
            {
                return;
            }

            if (uiLabelDayInfo != null)
            {
                // Zero days shows language text 587; otherwise the count comes first, so 3 gives
                // "3" followed by text 687.
                if (nDay == 0)
                {
                    uiLabelDayInfo.text = DataManager.GetLanguage(587);
                }
                else
                {
                    uiLabelDayInfo.text = nDay.ToString() + DataManager.GetLanguage(687);
                }
            }

            // When a repeat is allowed, the day label shows text 546 and becomes clickable through
            // its parent's UIButtonMessage, and ButtonAgain is hidden.
            if (sysFootBallRoad.itfCanAgain == 1)
            {

                uiLabelDayInfo.text = DataManager.GetLanguage(546);
                uiLabelDayInfo.transform.parent.gameObject.GetComponent<UIButtonMessage>().enabled = true;
                GameObject objAgain = GuiMgr.GetSingel().GetPanelObj(gameObject, "ButtonAgain");
                objAgain.SetActive(false);
            }
            else
            {
                uiLabelDayInfo.transform.parent.gameObject.GetComponent<UIButtonMessage>().enabled = false;
            }
            // The five parts are name, icon, reward kind ("1" for a card), card id or money
            // amount, and card count.
            string[] strTeamMember1 = proprty1.ToMultiString(8, "&");
            if (strTeamMember1 != null && strTeamMember1.Length == 5)
            {
                if (uiLabelOtherTeamName != null)
                {
                    uiLabelOtherTeamName.text = strTeamMember1[0];
                }
                if (uiTextureOtherTemIcon != null)
                {
                    GuiMgr.SetTeamIconTexture(ref uiTextureOtherTemIcon, strTeamMember1[1]);
                }
                GameObject objGift = GuiMgr.GetSingel().GetPanelObj(m_objVsTeamPanel, "objGift");
                if (objGift == null)
                {
                    return;
                }
                GameObject objCard = GuiMgr.GetSingel().GetPanelObj(objGift, "GiftCard");
                // Removes the card made by an earlier call before a new one may be created.
                if (objCard != null)
                {
                    DestroyObject(objCard);
                }
                UILabel uiLabelGiftNum = GuiMgr.GetComponentOnParent<UILabel>(m_objVsTeamPanel, "LabelGiftNum");
                if (uiLabelGiftNum != null)
                {
                    uiLabelGiftNum.gameObject.SetActive(false);
                }
                GameObject objGiftMoney = GuiMgr.GetSingel().GetPanelObj(m_objVsTeamPanel, "SpriteGiftMoney");
                GameObject objGiftMoneybg = GuiMgr.GetSingel().GetPanelObj(objGift, "SpriteGiftbg");
                if (objGiftMoney == null && objGiftMoneybg == null)
                {
                    return;
                }
                UILabel uiLabelGiftMoney = GuiMgr.GetComponentOnParent<UILabel>(m_objVsTeamPanel, "LabelGiftMoney");
                if (uiLabelGiftMoney == null)
                {
                    return;
                }
                UITexture uiTextureGift = GuiMgr.GetComponentOnParent<UITexture>(objGift, "TextureGift");
                // While the gift texture is active (set by the goods and card branches), the
                // reward part is skipped so the item icon stays.
                if (uiTextureGift.gameObject.activeSelf)
                {
                    return;
                }
                int nVal = int.Parse(strTeamMember1[3]);
                if (strTeamMember1[2].CompareTo("1") == 0)
                {
                    eCardsType eInBagType = eCardsType.E_CARDS_NONE;
                    // Finds the card type from the id, builds a virtual card and places its entity
                    // under the gift at 0.66 scale.
                    GuiMgr.GetSingel().GetCardsDataProperty(nVal, ref eInBagType);
                    Cards cards = CardsManager.CreateVirtualCards(eInBagType, (uint)nVal);
                    if (cards != null)
                    {
                        objCard = GuiMgr.GetSingel().CreateCardEntity(cards);
                        if (objCard != null)
                        {
                            objCard.name = "GiftCard";
                            objCard.transform.parent = objGift.transform;
                            objCard.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
                            objCard.transform.localPosition = new Vector3(0.0f, -27.0f, 0.0f);
                            objCard.transform.eulerAngles = Vector3.zero;
                        }
                        if (uiLabelGiftNum != null)
                        {
                            // The count label is shown only for more than one card.
                            if (int.Parse(strTeamMember1[4]) > 1)
                            {
                                uiLabelGiftNum.text = strTeamMember1[4];
                                uiLabelGiftNum.gameObject.SetActive(true);
                            }
                        }
                        objGiftMoneybg.SetActive(false);
                        objGiftMoney.SetActive(false);
                        uiLabelGiftMoney.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Any reward kind other than "1" is shown as money, with part 3 as the amount.
                    objGiftMoneybg.SetActive(true);
                    objGiftMoney.SetActive(true);
                    if (uiLabelGiftMoney != null)
                    {
                        uiLabelGiftMoney.text = strTeamMember1[3];
                    }
                }
            }
        }
        // A PVP opponent's name and icon override the table opponent only when both are set. They
        // are then cleared, so they apply once; the early returns above skip this.
        if (!string.IsNullOrEmpty(sysFootBallRoad.pvpIcon) && !string.IsNullOrEmpty(sysFootBallRoad.pvpName))
        {
            uiLabelOtherTeamName.text = sysFootBallRoad.pvpName;
            GuiMgr.SetTeamIconTexture(ref uiTextureOtherTemIcon, sysFootBallRoad.pvpIcon);
            sysFootBallRoad.pvpIcon = string.Empty;
            sysFootBallRoad.pvpName = string.Empty;
        }
    }

    // 按钮事件
    private void OnEventBtnClick()
    {
    }
	public override void OnReConnection()
    {
        // Redraws the same sections as InitPanel, using the objects already found and without
        // subscribing again.
        UpdateLogicInfoPanel();
        UpdateRolePanle();
        UpdateVsTeamPanel();
        UpdateButtonAgain();
        InitScorllViewPanel();
    }
}
