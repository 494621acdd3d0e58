using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TeamPanel : BasePanel
{
	public static uint LINEUPPOS_MAX = 1066;
	/// <summary>
	/// Number of starter slots. It sizes m_arryLineUpBlock and m_arryLineUpBlockBack, bounds every
	/// starter loop, and UpdateLineUpPanel rejects any formation whose forward, midfield, back and
	/// keeper lists do not add up to exactly this count.
	/// </summary>
	public static uint LINEUPPLAYER_MAX = 11;

	/// <summary>
	/// GUID of the card being dragged, read in OnBtnLineUpRelease from the starter or bench temp
	/// array at the pressed widget's LabelGuidArrayIndex and then written into the target slot
	/// during a swap.
	/// </summary>
	string PressPlayerGuid = "0";
	/// <summary>
	/// GUID that sat in the slot under the release point; it is read before any array write and
	/// then stored into the source slot, so the two assignments together swap the two entries.
	/// </summary>
	string ReleasePlayerGuid = "0";

	////////////////////////////////第阵容界面
	private UIScorllViewEx m_uiLineUpScorllView = null;
	
	/// <summary>
	/// Floating drag proxy. SetPressObj parents a clone of the pressed card under it, OnGUI moves
	/// it with the pointer while m_bPressed is true, and when idle it is emptied, hidden and parked
	/// at (10000, 10000) so it stays out of view.
	/// </summary>
	private GameObject m_objPress = null;
	/// <summary>
	/// True from the moment SetPressObj accepts a card until SetPressObj(null); OnGUI only moves
	/// the proxy while this is set.
	/// </summary>
	private bool m_bPressed = false;
	/// <summary>
	/// The eleven starter card clones created in InitLineUpPanel. Index i shows the player at
	/// itfArryLineUpPlayerTemp[i] and uses arrayStrAllSmallPos[i] and arrayIntPlayerPos[i] for its
	/// slot values.
	/// </summary>
	private GameObject[] m_arryLineUpBlock = null;
	////////////////////////////////第策略界面/////////////////////
	private bool m_bTacticsInit = false;
	/// <summary>
	/// Looked up once in InitTeamPanelWidget; OnReConnection checks whether it is active to decide
	/// if the tactics lists need rebuilding.
	/// </summary>
	private GameObject m_objTacticsPanel = null;										// 战术界面
	/// <summary>
	/// Page template cloned by ResetTacticsScorllView each time a new page of tactics cards starts.
	/// </summary>
	private GameObject m_objTacticsPageTemp = null;
	private GameObject m_objTacticsItemTemp = null;
	/// <summary>
	/// Cards per tactics page. With 5, items 1 to 5 go to TacticsPage1 and items 6 to 10 to
	/// TacticsPage2; a new page object is cloned when the running index gives remainder 1, that is
	/// for items 1, 6, 11 and so on.
	/// </summary>
	private static int m_nMaxNumOfTacticsPage = 5;
	/// <summary>
	/// The four scroll planes below are shown one at a time by ShowTacticsScorllPlane; each holds
	/// the matching scroll view.
	/// </summary>
	private GameObject m_objDefendScorllPlane = null;									// 防守战术滚动界面
	private GameObject m_objAttackScorllPlane = null;									// 攻击战术滚动界面
	private GameObject m_objOrganizeScorllPlane = null;									// 组织战术滚动界面
	private GameObject m_objPassScorllPlane = null;										// 传球战术滚动界面
	/// <summary>
	/// Each scroll view's grid holds page objects whose GridPage children are the tactics cards;
	/// OnUpdateTacticsSuccess walks this structure to find the card that is currently checked.
	/// </summary>
	private UIScorllViewEx m_uiDefendScorllViewTactics = null;							// 防守战术滚动界面
	private UIScorllViewEx m_uiAttackScorllViewTactics = null;							// 攻击战术滚动界面
	private UIScorllViewEx m_uiOrganizeScorllViewTactics = null;						// 组织战术滚动界面
	private UIScorllViewEx m_uiPassScorllViewTactics = null;							// 传球战术滚动界面
	/// <summary>
	/// Recomputed in OnUpdateTacticsSuccess by scanning the list for an active SpriteCheck, so that
	/// card's check can be cleared before the new one is set.
	/// </summary>
	private GameObject m_objLastClickTacticsCardButton = null;							// 上次选中的战术卡
	/// <summary>
	/// Set by OnBtnTacticsCardClick before the request is sent and read when the success callback
	/// arrives, so the callback updates the card that was actually clicked.
	/// </summary>
	private GameObject m_objNowClickTacticsCardButton = null;							// 这次点击的战术卡
	/// <summary>
	/// Last tactics type button clicked; a second click on the same button is ignored, and its text
	/// widget and arrow are hidden when another type is chosen.
	/// </summary>
	private GameObject m_objLastClickTypeButton = null;									// 上次选中的战术类型
	/// <summary>
	/// Type button of the open tactics plane; ShowTacticsScorllPlane sets it, and
	/// OnUpdateTacticsSuccess writes the chosen card's icon, name, text and id into its child
	/// widgets.
	/// </summary>
	private GameObject m_objShowTactics = null;											// 当前展开的战术类型
	////////////////////////////////第阵容界面////////////////////
	private GameObject m_objTeamPanel = null;
	private UILabel m_labelSelectedLineUpID = null;										// 当前阵容ID
	/// <summary>
	/// Cards per page in the middle card list. Eleven starters numbered 1 to 11 fall into pages 1
	/// to 4: items 1-3, 4-6, 7-9 and 10-11.
	/// </summary>
	private static int m_nMaxNumOfMiddleCardPage = 3;
	/// <summary>
	/// The nine bench slot widgets, found by name CardButtonTemp1 to CardButtonTemp9 in
	/// UpdateSubstitutePlayer; index i shows itfArryLineUpSubstitutePlayerTemp[i].
	/// </summary>
	private GameObject[] m_objArrySubstitute = null;
	/// <summary>
	/// Number of bench slots. UpdateSubstitutePlayerProperty treats the last two, indices 7 and 8,
	/// as locked unless the VIP level is at least 3.
	/// </summary>
	public static uint SubstitutePLAYER_MAX = 9;
	/// <summary>
	/// Card widget most recently pressed or dropped on; when it is set and a release lands on the
	/// same widget that was pressed, the drag is treated as a cancel.
	/// </summary>
	private GameObject m_objLastSelectPlayer = null;
	private GameObject m_objLastDragPlayer = null;
	/// <summary>
	/// Bench index of the empty slot the player tapped; it selects which bench GUID is handed to
	/// the virtual bag panel.
	/// </summary>
	private int m_ClickSubstitutePlayerGuidIndex = 0;
	private int m_ClickLineUpPlayerGuidIndex = 0;
	/// <summary>
	/// Guards Init so widget lookups and the lineup build run only once per panel.
	/// </summary>
	private bool m_bInit = false;
	private GameObject m_objBtnLastSelectTitel = null;
	
	// 阵容中间底部
	private GameObject m_objBtnLastSelectLineUpId = null;
	/// <summary>
	/// The formation scroll button whose id matches the saved lineup id, remembered by CreateLineUp
	/// so Update can center the list on it.
	/// </summary>
	private GameObject m_objBtnInitLineupItem = null;
	/// <summary>
	/// One-shot flag for Update; it is set on the first frame the formation scroll view exists,
	/// whether or not the recenter succeeded.
	/// </summary>
	private bool m_bInitLineUpFirstSelect = false;
	/// <summary>
	/// Bottom bar that is tweened between y = 0 and y = 157 to hide or reveal the bench players.
	/// </summary>
	private GameObject m_objBootomWidget = null;
	// 左边信息
	private GameObject m_objLeftOwnPlayerInforPanel = null;
	/// <summary>
	/// Second info panel used to compare a hovered card against the one in the own-player panel; it
	/// is faded in and out with TweenAlpha.
	/// </summary>
	private GameObject m_objLeftComparePlayerInforPanel = null;
	/// <summary>
	/// Blocks ShowComparePlyaerInfor from refilling the compare panel until
	/// WaitCloseComparePlayerInforPanel clears it.
	/// </summary>
	private bool m_bShowComparPanel = false;
	/// <summary>
	/// Card whose compare arrow is showing; the close coroutine hides that arrow and then clears
	/// this field.
	/// </summary>
	private GameObject m_objComparePlayer = null;
	/// <summary>
	/// Highlight sprite shown together with the own-player info panel on press and hidden on
	/// release.
	/// </summary>
	private GameObject m_objLeftSpriteLeftLight = null;
	// 下面队员信息
	private string[] arrayStrAllSmallPos = new string[11];
	/// <summary>
	/// For each starter slot, its big position code: 1 forward, 2 midfield, 3 back, 4 keeper,
	/// filled by UpdateLineUpPanel in the same order as arrayStrAllSmallPos.
	/// </summary>
	private int[] arrayIntPlayerPos = new int[11];
	// 弹出框
	private GameObject m_objPopPanel = null;
	/// <summary>
	/// Full-screen collider shown behind the popup and hidden together with it.
	/// </summary>
	private GameObject m_objSpritePopPanelBackCollider = null;
	/// <summary>
	/// Collider shown while the bench bar is open; clicking it runs
	/// OnSpriteOnSubShowBackColliderClick, which closes the bar.
	/// </summary>
	private GameObject m_objSpriteOnSubShowBackCollider = null;
	
	///////////////////////////////// 中间球员卡牌界面/////////////////////////////////
	private GameObject[] m_arryLineUpBlockBack = null;
	/// <summary>
	/// Popup listing every formation; opened by OnLineUpScorllItemClickToOpen and emptied and
	/// hidden by OnSelectLineUpPanelReturnBtnClick.
	/// </summary>
	private GameObject m_objSelectLineUpPanelPanel = null;
	/// <summary>
	/// Page template for the formation popup; a new page is cloned for every eight formations.
	/// </summary>
	private GameObject m_objSelectLineUpPlanePageTemp = null;
	/// <summary>
	/// Item template cloned for each formation in the popup list.
	/// </summary>
	private GameObject m_objSelectLineUpItemTemp = null;
	private UIScorllViewEx m_uiSelectLineUpPlaneScorllView = null;
	/// <summary>
	/// Popup item whose SpriteSelectCheck is shown; clicking it again is ignored.
	/// </summary>
	private GameObject m_objLastSelectLineUpItem = null;
	///////////////////////////////// 中间球员卡牌界面/////////////////////////////////
	private GameObject m_objLineUpMiddleCardPanel = null;									///球员卡界面
	/// <summary>
	/// Scroll view rebuilt from the starter temp array every time the middle card view is shown.
	/// </summary>
	private UIScorllViewEx m_uiMiddleCardScorllView = null;
	private GameObject m_objMiddleCardPageTemp = null;
	private GameObject m_objMiddleCardItemTemp = null;
	/// <summary>
	/// Shown for the team and tactics views and hidden for the middle card view; ShowPanel uses it
	/// without a null check.
	/// </summary>
	private GameObject m_objSaveLineUpButton = null;
	
	private float fPressBeginTime = 0.0f;
	/// <summary>
	/// Set to Time.time when a release lands on a card and compared with fPressBeginTime; a drop
	/// back on the pressed card more than one second later ends the drag without a swap.
	/// </summary>
	private float fPressEndTime = 0.0f;
	
	/// <summary>
	/// The two arrows reflect whether the bench bar is open; they are swapped only when the slide
	/// tween finishes, and OnShowSubPlayerPanelBtnClick reads this one's state to decide between
	/// opening and closing.
	/// </summary>
	private GameObject m_objShowSubsPlayerBtnArrow = null;
	private GameObject m_objNotShowSubsPlayerBtnArrow = null;
	private GameObject m_objLeftChangeLineUpBtn = null;
	private GameObject m_objRightChangeLineUpBtn = null;
	
	/// <summary>
	/// Sequence position (LabelSequenceNum) of the last clicked formation button; the left and
	/// right buttons look up ButtonLineUpScorllItem with this value minus or plus one.
	/// </summary>
	private int nLineUpSequenceIndex = 0;
	
	private GameObject m_objSubsPlayerPanel = null;
	/// <summary>
	/// Parent transform for the starter block clones made in InitLineUpPanel; it is looked up
	/// before that method runs.
	/// </summary>
	private GameObject m_objLineUpPanel = null;
	
	/// <summary>
	/// Hides the panel by shrinking it, subscribes to the title-open event that later restores its
	/// size, and builds all widgets once through Init.
	/// </summary>
	void Start()
    {
        // At 0.001 scale the panel's children exist and can be looked up but are not visible until
        // Initialization sets the scale back to 1.
        base.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		// The handler is wrapped in a new delegate here and again when unsubscribing; C# delegates
		// compare equal when they wrap the same method on the same instance.
		Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL ,new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));

		Init();
	}

	/// <summary>
	/// Runs once per title event: it unsubscribes itself and restores the panel's size one frame
	/// later.
	/// </summary>
	void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
	{
		Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
		// The coroutine runs on GameMainObj rather than on this panel, so it does not depend on
		// this panel's state when it resumes.
		GameMainObj.GetSingel().StartCoroutine(Initialization());
	}

	/// <summary>
	/// Waits one frame, then restores full scale unless the panel was destroyed in between.
	/// </summary>
	IEnumerator Initialization()
    {
		yield return null;
		// Unity's overloaded equality makes a destroyed component compare equal to null, so this
		// skips the scale change after destruction.
		if (this != null)
        {
			base.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// Which sub-panel was last shown through ShowPanel(type, true); hiding a panel does not change
	/// it.
	/// </summary>
	public eTeamMenuType ePanelType = eTeamMenuType.E_Menu_Team;
	
	/// <summary>
	/// When true, the next OnShowSubPlayerPanelBtnClick opens the bench bar regardless of the arrow
	/// state and then resets this flag.
	/// </summary>
	public bool m_bIsNewGuid = false;
	
    /// <summary>
    /// Runs a one-time recenter: the first frame the formation scroll view is known, it centers the
    /// grid on the saved formation's button and sets the flag even if the recenter component or
    /// button is missing.
    /// </summary>
    void Update() 
	{
		if( m_bInitLineUpFirstSelect == false && this.m_uiLineUpScorllView != null )
		{
			UICenterOnChildEx uiCenterOnChild = this.m_uiLineUpScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
    		if(uiCenterOnChild != null && m_objBtnInitLineupItem != null )
    		{
				uiCenterOnChild.Recenter( m_objBtnInitLineupItem );
    		}
			m_bInitLineUpFirstSelect = true;
		}
    }
	
	/// <summary>
	/// 初始化默认界面
	/// </summary>
	void Init()
	{
		// Only the first call builds the widgets; later calls return at once.
		if( m_bInit == false )
		{
			InitTeamPanelWidget();
			m_bInit = true;
		}
	}
	/// <summary>
	/// 标题按钮功能
	/// </summary>
	/// <param name="objBtn"></param>
	void OnBtnTitelClick(GameObject objBtn)
	{
		// The button's LabelType text holds the menu type as a number; int.Parse throws on
		// non-numeric text, and the value is truncated to a byte before the enum cast.
		UILabel labelType = GuiMgr.GetComponentOnParent<UILabel>( objBtn, "LabelType" );
		if( labelType != null )
		{
			// Only shows the chosen panel; the other panels stay as they are.
			ShowPanel( (eTeamMenuType)(byte)int.Parse(labelType.text),true);
		}
		m_objBtnLastSelectTitel = objBtn;
	}
	/// <summary>
	/// 初始化界面
	/// </summary>
	void InitTeamPanelWidget()
	{
		// Each lookup runs only while its field is null, so repeated calls keep existing
		// references. Lookups are by object name under the given parent.
		if( m_objLineUpPanel == null )
		{
			// Must come before InitLineUpPanel, which parents the starter blocks under this
			// object.
			m_objLineUpPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"LineUpArea");
		}
		
		if( m_objSubsPlayerPanel == null )
		{
			m_objSubsPlayerPanel= GuiMgr.GetSingel().GetPanelObj(base.gameObject,"SubPlayers");
		}
		
		// The formation scroll view is found before InitLineUpPanel, because CreateLineUp adds the
		// formation buttons to it.
		if( m_uiLineUpScorllView == null)
		{
			m_uiLineUpScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(base.gameObject,"LineUpScorllView");
		}
		if( m_objSaveLineUpButton == null )
		{
			m_objSaveLineUpButton = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"Image ButtonSaveLineUp");
		}	
		if( m_objTeamPanel == null )
		{
			m_objTeamPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"LengupPanel");
			// InitLineUpPanel runs inside this branch, before the popup, collider and
			// select-lineup fields below are looked up; UpdateSubstitutePlayer therefore fetches
			// PopPanel itself.
			InitLineUpPanel();
		}
		if( m_objBootomWidget == null )
		{
			// This and the following lookups search under m_objTeamPanel, so they depend on the
			// LengupPanel lookup above.
			m_objBootomWidget = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"BootomWidget");
		}
		if( m_objLeftOwnPlayerInforPanel == null )
		{
			m_objLeftOwnPlayerInforPanel = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"OwnPlayerInforPanel");
		}
		if( m_objLeftComparePlayerInforPanel == null )
		{
			m_objLeftComparePlayerInforPanel = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"ComparePlayerInforPanel");
		}
		if( m_objLeftSpriteLeftLight == null )
		{
			m_objLeftSpriteLeftLight = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"SpriteLeftLight");
		}
		if( m_objPopPanel == null )
		{
			m_objPopPanel = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"PopPanel");
		}
		if( m_objSpritePopPanelBackCollider == null )
		{
			m_objSpritePopPanelBackCollider = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"SpritePopPanelBackCollider");
		}
		if( m_objSpriteOnSubShowBackCollider == null )
		{
			m_objSpriteOnSubShowBackCollider = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"SpriteOnSubShowBackCollider");
		}
		if( m_objSelectLineUpPanelPanel == null )
		{
			m_objSelectLineUpPanelPanel = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"SelectLineUpPanel");
		}
		if( m_uiSelectLineUpPlaneScorllView == null )
		{
			m_uiSelectLineUpPlaneScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objTeamPanel,"SelectLineUpScorllView");
		}
		if( m_objSelectLineUpPlanePageTemp == null )
		{
			m_objSelectLineUpPlanePageTemp =  GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"SelectLineUpPanelScorllViewPageTemp");
		}
		if( m_objSelectLineUpItemTemp == null )
		{
			m_objSelectLineUpItemTemp = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"LineUpItemTemp");
		}
		if( m_objTacticsPanel == null )
		{
			m_objTacticsPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsPanel");
		}
		
		
		
		if( m_objLineUpMiddleCardPanel == null )
		{
			m_objLineUpMiddleCardPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"LineUpMiddleCardPanel");
		}
		// Unlike the guarded lookups, these three are reassigned on every call.
		this.m_uiMiddleCardScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(base.gameObject,"MiddleCardScrollView");
		this.m_objMiddleCardPageTemp = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"MiddleCardScorllViewPageTemp");
		this.m_objMiddleCardItemTemp = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"MiddleCardItemTemp");
		
		if( m_objShowSubsPlayerBtnArrow == null )
		{
			// Both arrows live under the bottom widget, so they must be looked up after
			// m_objBootomWidget.
			m_objShowSubsPlayerBtnArrow = GuiMgr.GetSingel().GetPanelObj(m_objBootomWidget,"Sprite (bagbtnselect_2)");
		}
		if( m_objNotShowSubsPlayerBtnArrow == null )
		{
			m_objNotShowSubsPlayerBtnArrow = GuiMgr.GetSingel().GetPanelObj(m_objBootomWidget,"Sprite (bagbtnselect_1)");
		}
		
		// Starts on the team view; hiding tactics does not build them, because InitTacticsPanel
		// only runs when the tactics view is shown.
		ShowPanel(eTeamMenuType.E_Menu_Team,true);
		ShowPanel(eTeamMenuType.E_Menu_Tactics,false); 
	}
	
	/// <summary>
	/// Shows or hides one sub-panel. Showing records ePanelType and sets the save button; hiding
	/// never touches the other panels, so callers pair a hide with a show.
	/// </summary>
	public void ShowPanel(eTeamMenuType type,bool bShow)
	{
		if( type == eTeamMenuType.E_Menu_Team )
		{
			// SetActive is only called when the state actually changes.
			if( m_objTeamPanel != null && m_objTeamPanel.activeSelf != bShow)
			{
				m_objTeamPanel.SetActive(bShow);	
			}
			
			if( bShow )
			{
				// The save button must already be found; this line has no null check.
				m_objSaveLineUpButton.SetActive(true);
				ePanelType = eTeamMenuType.E_Menu_Team;
			}
		}
		else if( type == eTeamMenuType.E_Menu_Tactics )
		{
			if( m_objTacticsPanel != null )
			{
				if( bShow )
				{
					ePanelType = eTeamMenuType.E_Menu_Tactics;
					// Tactics lists are built the first time the tactics view is shown; the flag
					// then turns later shows into plain visibility toggles.
					if(m_bTacticsInit == false)
				    {
				        InitTacticsPanel();
				    }
					m_bTacticsInit = true;
					
					m_objSaveLineUpButton.SetActive(true);
					m_objTacticsPanel.SetActive(true);
				}
				m_objTacticsPanel.SetActive(bShow);
			}
		}
		else if( type == eTeamMenuType.E_Menu_MiddleCard )
		{
			if( m_objLineUpMiddleCardPanel != null)
			{
				// The middle card panel is toggled first; a rebuild happens only when showing.
				m_objLineUpMiddleCardPanel.SetActive(bShow);
				if( bShow )
				{
					ePanelType = eTeamMenuType.E_Menu_MiddleCard;
					// Rebuilt on every show, so the list always matches the current temporary
					// starter array.
					ResetLinUpMiddleCardScrollView();
					// The middle card view offers no save button.
					m_objSaveLineUpButton.SetActive(false);
				}
			}		
		}
	}
	/// <summary>
	/// 点击战术按钮时
	/// </summary>
	public void OnOpenTacticsPanelClick()
	{
		// Hide first, then show, so ePanelType ends as E_Menu_Tactics.
		ShowPanel(eTeamMenuType.E_Menu_Team,false);
		ShowPanel(eTeamMenuType.E_Menu_Tactics,true);
		// Recomputes the team totals and arrows against the values currently in the labels.
		UpdateTacticsComplexPanel();
	}
	/// <summary>
	/// Switches back to the lineup view and recomputes its totals and arrows.
	/// </summary>
	public void OnReturnLineUpBtnClick()
	{
		ShowPanel(eTeamMenuType.E_Menu_Tactics,false);
		ShowPanel(eTeamMenuType.E_Menu_Team,true);
		UpdateLineUpComplexPanel();
	}
	/// <summary>
	/// 初始化战术面板
	/// </summary>
	void InitTacticsPanel()
	{
		// Each plane is found under TacticsPanel, which is looked up again by name for every
		// plane.
		if( m_objDefendScorllPlane == null )
		{
			m_objDefendScorllPlane = GuiMgr.GetSingel().GetPanelObj(GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsPanel"),"DefendScorllPlane");
		}
		if( m_objAttackScorllPlane == null )
		{
			m_objAttackScorllPlane = GuiMgr.GetSingel().GetPanelObj(GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsPanel"),"AttackScorllPlane");
		}
		if( m_objOrganizeScorllPlane == null )
		{
			m_objOrganizeScorllPlane = GuiMgr.GetSingel().GetPanelObj(GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsPanel"),"OrganizeScorllPlane");
		}
		if( m_objPassScorllPlane == null )
		{
			m_objPassScorllPlane = GuiMgr.GetSingel().GetPanelObj(GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsPanel"),"PassScorllPlane");
		}
		// The scroll views are searched from the panel root, not from the tactics panel.
		if( m_uiDefendScorllViewTactics == null )
		{
			m_uiDefendScorllViewTactics = GuiMgr.GetComponentOnParent<UIScorllViewEx>(base.gameObject,"TacticsDefendScorllView");
		}
		if( m_uiAttackScorllViewTactics == null )
		{
			m_uiAttackScorllViewTactics = GuiMgr.GetComponentOnParent<UIScorllViewEx>(base.gameObject,"TacticsAttackScorllView");
		}
		if( m_uiOrganizeScorllViewTactics == null )
		{
			m_uiOrganizeScorllViewTactics = GuiMgr.GetComponentOnParent<UIScorllViewEx>(base.gameObject,"TacticsOrganizeScorllView");
		}
		if( m_uiPassScorllViewTactics == null )
		{
			m_uiPassScorllViewTactics = GuiMgr.GetComponentOnParent<UIScorllViewEx>(base.gameObject,"TacticsPassScorllView");
		}
		if( m_objTacticsPageTemp == null )
		{
			m_objTacticsPageTemp = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ScorllViewTacticsPageTemp");
		}
		// CreateTactics only forwards to InitUpdateTacticsPanel.
		CreateTactics();
	}

	/// <summary>
	/// 创建战术
	/// </summary>
	void CreateTactics()
	{
        // All tactics list building happens in InitUpdateTacticsPanel.
        InitUpdateTacticsPanel();
	}
	
	/// <summary>
	/// 初始化战术
	/// </summary>
	void InitUpdateTacticsPanel()
	{
		// 初始化滚动界面
		ResetTacticsScorllView(eTacticsType.E_Tactics_Defend,0);
		// These calls build all four lists with no card checked; later calls in this method
		// rebuild some of them with the team's current card.
		ResetTacticsScorllView(eTacticsType.E_Tactics_Attack,0);
		ResetTacticsScorllView(eTacticsType.E_Tactics_Organize,0);
		ResetTacticsScorllView(eTacticsType.E_Tactics_Pass,0);
		
		// Three planes are hidden here; which plane ends up open is decided by the
		// OnBtnTacticsTypeClick calls that follow.
		m_objAttackScorllPlane.SetActive(false);
		m_objOrganizeScorllPlane.SetActive(false);
		m_objPassScorllPlane.SetActive(false);
		

		
		// An early return leaves the lists built but with nothing selected.
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		// When the first chosen-type slot is non-zero, each slot i is matched against the four
		// types and that type's list is rebuilt with itfArryTacticsCard[i] checked; otherwise all
		// four lists are rebuilt with nothing checked.
		if( teamEntitySys.itfArryTacticsType[0] != 0 )
		{
			for(int i = 0; i < teamEntitySys.itfArryTacticsType.Length; i++)
			{
				if( teamEntitySys.itfArryTacticsType[i].CompareTo((int)eTacticsType.E_Tactics_Defend) == 0)
				{
					// Clicking the type button opens its plane and, if its LabelIndex holds an id,
					// rebuilds the list; the explicit reset below then rebuilds it again with the
					// team's card.
					OnBtnTacticsTypeClick( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsDefends") );
					m_objShowTactics = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsDefends");
					ResetTacticsScorllView(eTacticsType.E_Tactics_Defend,teamEntitySys.itfArryTacticsCard[i]);
				}
				if( teamEntitySys.itfArryTacticsType[i].CompareTo((int)eTacticsType.E_Tactics_Attack) == 0)
				{
					OnBtnTacticsTypeClick( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsAttack") );
					m_objShowTactics = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsAttack");
					ResetTacticsScorllView(eTacticsType.E_Tactics_Attack,teamEntitySys.itfArryTacticsCard[i]);
				}
				if( teamEntitySys.itfArryTacticsType[i].CompareTo((int)eTacticsType.E_Tactics_Organize) == 0)
				{
					OnBtnTacticsTypeClick( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsOrganize") );
					m_objShowTactics = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsOrganize");
					ResetTacticsScorllView(eTacticsType.E_Tactics_Organize,teamEntitySys.itfArryTacticsCard[i]);
				}
				if( teamEntitySys.itfArryTacticsType[i].CompareTo((int)eTacticsType.E_Tactics_Pass) == 0)
				{
					// The pass type uses the button named TacticsComplex, the same one that is
					// selected at the end of this method.
					OnBtnTacticsTypeClick( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsComplex") );
					m_objShowTactics = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsComplex");
					ResetTacticsScorllView(eTacticsType.E_Tactics_Pass,teamEntitySys.itfArryTacticsCard[i]);
				}
			}	
		}
		else
		{
			ResetTacticsScorllView(eTacticsType.E_Tactics_Defend,0);
			ResetTacticsScorllView(eTacticsType.E_Tactics_Attack,0);
			ResetTacticsScorllView(eTacticsType.E_Tactics_Organize,0);
			ResetTacticsScorllView(eTacticsType.E_Tactics_Pass,0);
		}
		// The pass type button is always selected last, so its plane ends up open; if it was
		// already the last clicked button, OnBtnTacticsTypeClick returns at once and nothing
		// changes.
		m_objShowTactics = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsComplex");
		OnBtnTacticsTypeClick( m_objShowTactics );
	}
	/// <summary>
	/// 战术类型选择
	/// </summary>
	public void OnBtnTacticsTypeClick(GameObject objBtn)
	{
		// A repeated click on the button that is already selected does nothing.
		if (m_objLastClickTypeButton != null)
		{
			if (m_objLastClickTypeButton == objBtn)
			{
				return;
			}
		}
		
		// All four planes are hidden first; each call also sets m_objShowTactics to objBtn.
		ShowTacticsScorllPlane(eTacticsType.E_Tactics_Defend,false,objBtn);
		ShowTacticsScorllPlane(eTacticsType.E_Tactics_Attack,false,objBtn);
		ShowTacticsScorllPlane(eTacticsType.E_Tactics_Organize,false,objBtn);
		ShowTacticsScorllPlane(eTacticsType.E_Tactics_Pass,false,objBtn);

		// 显示 objTacticsTextWidget
		UILabel labelType = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelType" );
		// The text widget of the new type is shown and the one of the previous type hidden, so
		// only the selected type shows its text.
		GameObject objTacticsTextWidget = GuiMgr.GetSingel().GetPanelObj(objBtn,"objTacticsTextWidget");
		if(objTacticsTextWidget != null)
		{
			objTacticsTextWidget.SetActive(true);
		}
		// 关闭上次的 objTacticsTextWidget
		GameObject objLastTacticsTextWidget = GuiMgr.GetSingel().GetPanelObj(m_objLastClickTypeButton,"objTacticsTextWidget");
		if(objLastTacticsTextWidget != null)
		{
			objLastTacticsTextWidget.SetActive(false);
		}
		
		// 将上一个战术的按钮上的箭头隐藏
		// 将这个战术的按钮上的箭头显示
		GameObject SpriteTacticsArrowLast = GuiMgr.GetSingel().GetPanelObj(m_objLastClickTypeButton,"ObjTacticsArrow");
		// The arrow moves from the previous button to this one.
		GameObject SpriteTacticsArrow = GuiMgr.GetSingel().GetPanelObj(objBtn,"ObjTacticsArrow");
		if( SpriteTacticsArrowLast != null )
		{
			SpriteTacticsArrowLast.SetActive(false);	
		}		
		if( SpriteTacticsArrow != null )
		{
			SpriteTacticsArrow.SetActive(true);	
		}
		if( labelType != null )
		{
			// The button's LabelType text holds the tactics type number; only that plane is shown
			// again.
			ShowTacticsScorllPlane( (eTacticsType)(byte)int.Parse(labelType.text),true,objBtn);
		}
		// If the button carries a LabelIndex, its list is rebuilt with that id checked, using the
		// type parsed from LabelType; an id of 0 matches no table key and leaves nothing checked.
		UILabel label = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelIndex" );
		if(label != null)
		{
			ResetTacticsScorllView((eTacticsType)(byte)int.Parse(labelType.text),int.Parse(label.text));
		}
		// Remembered so the next click can hide this button's widgets and ignore repeat clicks.
		m_objLastClickTypeButton = objBtn;
	}
	
	/// <summary>
	/// 战术卡牌点击要设置或者取消当前战术
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnBtnTacticsCardClick(GameObject objBtn)
	{
		// Replaced below by the card's LabelIndex value.
		int nId = -1;
		UILabel label = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelIndex");
		if(label == null)
		{
			return ;
		}

		// The card's LabelIndex holds the tactics table key written by ResetTacticsScorllView; it
		// is parsed as uint, so a negative or non-numeric text throws.
		Property pro = DataManager.GetSingel().itfTacticsPropertyLoader.GetProperty( (int)uint.Parse(label.text) );
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		
		// The tactics type comes from the table row, not from the open plane.
		int typeTactics = int.Parse( pro.ToString( (UInt32)eTacticsDataProperty.TacticsType ) );			// 战术类型
		nId = int.Parse(label.text);
		// Remembered before the request so OnUpdateTacticsSuccess knows which card to mark.
		m_objNowClickTacticsCardButton = objBtn;
		
		GameObject objSpriteCheck = GuiMgr.GetSingel().GetPanelObj(objBtn,"SpriteCheck");
		if(objSpriteCheck == null)
		{
			return ;
		}
		// 选中与取消
		if(objSpriteCheck.activeSelf)
		{
			teamEntitySys.nTacticsOperatorType = 2;
		}
		else
		{
			teamEntitySys.nTacticsOperatorType = 1;
		}
		// Only the request is sent here; the card's look changes in OnUpdateTacticsSuccess.
		teamEntitySys.SendChooseTacticsCardMsg(teamEntitySys.nTacticsOperatorType,typeTactics,nId);
	}
	/// <summary>
	/// 更换战术成功
	/// </summary>
	public void OnUpdateTacticsSuccess()
	{
		// Applies the last card request to the UI. Each widget lookup returns early on null,
		// leaving the UI unchanged.
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// m_objShowTactics is the type button of the open plane, whose child widgets show the
		// equipped card.
		UILabel labelType = GuiMgr.GetComponentOnParent<UILabel>( m_objShowTactics,"LabelType" );
		if(labelType == null)
		{
			return ;
		}
		
		UITexture labelHeadIcon = GuiMgr.GetComponentOnParent<UITexture>( m_objNowClickTacticsCardButton,"SpriteHead" );
		if(labelHeadIcon == null)
		{
			return ;
		}
		
		UITexture labelHeadIconBack = GuiMgr.GetComponentOnParent<UITexture>( m_objShowTactics,"SpriteHead" );
		if(labelHeadIconBack == null)
		{
			return ;
		}
		
		GameObject objSpriteAddBack = GuiMgr.GetSingel().GetPanelObj(m_objShowTactics,"objAddBackWidget");
		if(objSpriteAddBack == null)
		{
			return ;
		}
		UILabel label = GuiMgr.GetComponentOnParent<UILabel>( m_objNowClickTacticsCardButton,"LabelIndex" );
		if(label == null)
		{
			return ;
		}
		UILabel labelIndex = GuiMgr.GetComponentOnParent<UILabel>( m_objShowTactics,"LabelIndex" );
		if(labelIndex == null)
		{
			return ;
		}
		UILabel labelTacticsName = GuiMgr.GetComponentOnParent<UILabel>( m_objShowTactics,"LabelTacticsName" );
		if(labelTacticsName == null)
		{
			return ;
		}
		UILabel labelLabelText = GuiMgr.GetComponentOnParent<UILabel>( m_objShowTactics,"LabelText" );
		if(labelLabelText == null)
		{
			return ;
		}
		GameObject objTacticsInforWidget = GuiMgr.GetSingel().GetPanelObj(m_objShowTactics,"objTacticsInforWidget");
		if(objTacticsInforWidget == null)
		{
			return ;
		}
		
		// Operation 1 (equip): show the info widget, copy icon, id, name and text from the clicked
		// card, and move the check mark to it.
		if( teamEntitySys.nTacticsOperatorType == 1 )
		{
			if( objTacticsInforWidget.activeSelf == false)
			{
				objTacticsInforWidget.SetActive(true);
			}
			Property pro = DataManager.GetSingel().itfTacticsPropertyLoader.GetProperty( (int)uint.Parse(label.text) );
			if( m_objNowClickTacticsCardButton != null && m_objShowTactics != null )
			{
				// The icon is copied by texture name, so the type button loads the same texture as
				// the clicked card.
				GuiMgr.SetTacticsTexture(ref labelHeadIconBack, labelHeadIcon.mainTexture.name );
				
				objSpriteAddBack.SetActive(false);

				if(labelIndex != null)
				{
					labelIndex.text = label.text;
				}
				if(labelTacticsName != null)
				{
					labelTacticsName.text = pro.ToString( (UInt32)eTacticsDataProperty.TacticsNAME );
				}
				labelLabelText.text = pro.ToString( (UInt32)eTacticsDataProperty.Tactics_text );
				// 替换新的选中点
				eTacticsType eTypeTacitc = (eTacticsType)(byte)pro.ToInt( (UInt32)eTacticsDataProperty.TacticsType);
				UIScorllViewEx uiTacticsScorllView = null;
				if( eTypeTacitc == eTacticsType.E_Tactics_Attack )
				{
					uiTacticsScorllView = m_uiAttackScorllViewTactics;
				}
				else if(eTypeTacitc == eTacticsType.E_Tactics_Organize )
				{
					uiTacticsScorllView = m_uiOrganizeScorllViewTactics;
				}
				else if(eTypeTacitc == eTacticsType.E_Tactics_Defend )
				{
					uiTacticsScorllView = m_uiDefendScorllViewTactics;
				}
				else if(eTypeTacitc == eTacticsType.E_Tactics_Pass )
				{
					uiTacticsScorllView = m_uiPassScorllViewTactics;
				}
				// Walks every page of that list and keeps the last item whose check is active, the
				// previously equipped card. If none is active, the field keeps its earlier value,
				// and that card's check is the one cleared below.
				foreach(Transform child in uiTacticsScorllView.ObjGrid.transform)
				{
					GameObject objPage = GuiMgr.GetSingel().GetPanelObj(child.gameObject,"GridPage");
					if(objPage != null)
					{
						foreach(Transform childTacticsItem in objPage.transform)
						{
							UISprite SpriteCheck = GuiMgr.GetComponentOnParent<UISprite>( childTacticsItem.gameObject,"SpriteCheck" );
							if(SpriteCheck != null)
							{
								if(SpriteCheck.gameObject.activeSelf == true)
								{
									m_objLastClickTacticsCardButton = childTacticsItem.gameObject;
								}	
							}	
						}
					}
				}
				// 关闭原先选中点
				UISprite LastSpriteCheck = GuiMgr.GetComponentOnParent<UISprite>( m_objLastClickTacticsCardButton, "SpriteCheck" );
				// Clears the old check first and then sets the new one, so the clicked card keeps
				// its mark even when it was the old one.
				if(LastSpriteCheck != null)
				{
					LastSpriteCheck.gameObject.SetActive(false);
				}	
				UISprite NowSpriteCheck = GuiMgr.GetComponentOnParent<UISprite>( m_objNowClickTacticsCardButton,"SpriteCheck" );
				if(NowSpriteCheck != null)
				{
					NowSpriteCheck.gameObject.SetActive(true);
				}	
			}
		}
		else if( teamEntitySys.nTacticsOperatorType == 2 )
		{
			objTacticsInforWidget.SetActive(false);
			objSpriteAddBack.SetActive(true);
			// 关闭原先选中点
			UISprite SpriteCheck = GuiMgr.GetComponentOnParent<UISprite>( m_objNowClickTacticsCardButton,"SpriteCheck" );
			if(SpriteCheck != null)
			{
				SpriteCheck.gameObject.SetActive(false);
			}
			labelLabelText.text = string.Empty;
			// 替换新的选中点
			if(labelIndex != null)
			{
				// The 0 id makes a later OnBtnTacticsTypeClick rebuild this list with no card
				// checked.
				labelIndex.text = "0";
			}
		}
		// After either operation the clicked card becomes the last one.
		m_objLastClickTacticsCardButton = m_objNowClickTacticsCardButton;
		
		// Team totals change with the equipped tactics, so the totals and arrows are recomputed.
		UpdateTacticsComplexPanel();
	}
	
	/// <summary>
	/// 更新战术滚动界面数据
	/// </summary>
	/// <param name="labelType"></param>
	void ResetTacticsScorllView(eTacticsType labelType,int nSelectedId)
	{
		// Rebuilds one type's list from the whole tactics table; nothing happens when the table is
		// null or empty.
		Dictionary<int, Property> dictionary = DataManager.GetSingel().itfTacticsPropertyLoader.GetDictionary();		// 战术表
		if ((object)dictionary != null && dictionary.Count > 0)
		{
			UIScorllViewEx uiScorllView = null;
			// All cards of every type are cloned from this one template; without it nothing is
			// rebuilt.
			GameObject objButtonTacticsDefendScorllItem = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonTacticsDefendScorllItem");
			if(objButtonTacticsDefendScorllItem == null)
			{
				return;
			}

			// 模式框
			GameObject objLockWidget = null;
			GameObject objMode = null;
			// Each type selects its scroll view and the type button whose lock widget and labels
			// are updated.
			if(labelType == eTacticsType.E_Tactics_Defend)
			{
				uiScorllView = this.m_uiDefendScorllViewTactics;
				objMode = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsDefends");
				if(objMode == null)
				{
					return ;
				}
			}
			else if(labelType == eTacticsType.E_Tactics_Attack )
			{
				uiScorllView = this.m_uiAttackScorllViewTactics;
				objMode = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsAttack");
				if(objMode == null)
				{
					return ;
				}
			}
			else if(labelType == eTacticsType.E_Tactics_Organize )
			{
				objMode = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsOrganize");
				if(objMode == null)
				{
					return ;
				}
				uiScorllView = this.m_uiOrganizeScorllViewTactics;
			}
			else if(labelType == eTacticsType.E_Tactics_Pass )
			{
				uiScorllView = this.m_uiPassScorllViewTactics;
				objMode = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"TacticsComplex");
				if(objMode == null)
				{
					return ;
				}
			}
			// The lock widget sits on the type button and is shown when the next card of this type
			// needs a higher player level.
			objLockWidget = GuiMgr.GetSingel().GetPanelObj(objMode,"objLockWidget");
			if(objLockWidget == null)
			{
				return ;
			}
			
			// Old pages and cards are removed before the rebuild.
			uiScorllView.ClearAllItem();
			int nIndex = 0;
			// Cards are added in the dictionary's enumeration order, only for rows whose
			// TacticsType matches labelType.
			foreach (KeyValuePair<int, Property> item in dictionary)	// 绑定
			{
				Entity factory = Global.GetMainPlayer();
				if(factory == null)
				{
					return;
				}
				int nOwnerLevel = factory.itfBaseProperty.ToInt((UInt32)eRoleBaseProperty.LEVEL);
				if( ((UInt32)labelType) == item.Value.ToInt((UInt32)eTacticsDataProperty.TacticsType) )
				{
					// 需要等级
					int nNeedLevel =  item.Value.ToInt((UInt32)eTacticsDataProperty.TacticsUnLockLevel);
					// Unlocked card: the lock widget is hidden and the running index grows by one.
					// Example with five per page: index 6 gives page ((6-1)/5)+1 = 2, and since 6
					// % 5 == 1 a new TacticsPage2 is cloned.
					if(nOwnerLevel>= nNeedLevel)
					{
						objLockWidget.SetActive(false);
						nIndex = nIndex + 1;
		
						GameObject objPageTemp = null;
						int nPageIndex = ((nIndex-1)/m_nMaxNumOfTacticsPage)+1;
						string strPageName = "TacticsPage" + nPageIndex.ToString();
						if( nIndex%m_nMaxNumOfTacticsPage == 1 )
						{
							objPageTemp = (GameObject)GameObject.Instantiate(m_objTacticsPageTemp);
							objPageTemp.name = strPageName;
							objPageTemp.SetActive(true);
							uiScorllView.AddItem(objPageTemp);
						}
						// Cards that do not start a page find their page by name under the scroll
						// view.
						if( objPageTemp == null )
						{
							objPageTemp = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject,strPageName);
						}
						if( objPageTemp == null )
						{
							return ;
						}
						// The clone is named Type plus the running index.
						GameObject objButtonTacticsDefendScorllItemClone = (GameObject)GameObject.Instantiate(objButtonTacticsDefendScorllItem);
						if(objButtonTacticsDefendScorllItemClone != null)
						{	
							objButtonTacticsDefendScorllItemClone.name = "Type" + nIndex.ToString();		
							objButtonTacticsDefendScorllItemClone.SetActive(true);
							UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPageTemp,"GridPage");
							if(uiGrid != null)
							{
								// Parented under the page's grid, reset to unit scale at the
								// origin, and the grid is flagged to reposition its children.
								objButtonTacticsDefendScorllItemClone.transform.parent = uiGrid.gameObject.transform;
								objButtonTacticsDefendScorllItemClone.transform.localScale = Vector3.one;
								objButtonTacticsDefendScorllItemClone.transform.localPosition = Vector3.zero;
								uiGrid.repositionNow = true;
							}
							// 战术名称
							UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>( objButtonTacticsDefendScorllItemClone,"Label" );
							if(labelName != null)
							{
								labelName.text = item.Value.ToString((UInt32)eTacticsDataProperty.TacticsNAME);
							}
							// 战术介绍
							UILabel labelText = GuiMgr.GetComponentOnParent<UILabel>( objButtonTacticsDefendScorllItemClone,"LabelText" );
							if(labelText != null)
							{
								labelText.text = item.Value.ToString((UInt32)eTacticsDataProperty.Tactics_text);
							}
							// 战术Index
							UILabel labelIndex = GuiMgr.GetComponentOnParent<UILabel>( objButtonTacticsDefendScorllItemClone,"LabelIndex" );
							if(labelIndex != null)
							{
								// The table key stored here is parsed by OnBtnTacticsCardClick and
								// OnUpdateTacticsSuccess.
								labelIndex.text = item.Key.ToString();
							}
							// 卡牌icon
							UITexture labelHeadIcon = GuiMgr.GetComponentOnParent<UITexture>( objButtonTacticsDefendScorllItemClone,"SpriteHead" );
							if(labelHeadIcon != null)
							{
								GuiMgr.SetTacticsTexture(ref labelHeadIcon,item.Value.ToString((UInt32)eTacticsDataProperty.TacticsPic) );
							}
							// 判断是否需要打勾
							if(item.Key == nSelectedId)
							{
								UISprite SpriteCheck = GuiMgr.GetComponentOnParent<UISprite>( objButtonTacticsDefendScorllItemClone,"SpriteCheck" );
								if(SpriteCheck != null)
								{
									SpriteCheck.gameObject.SetActive(true);	
								}
								UILabel selectedIndex = GuiMgr.GetComponentOnParent<UILabel>(objMode,"LabelIndex");
								if(selectedIndex != null)
								{
									selectedIndex.text = nSelectedId.ToString();
								}
							}
						}
					}
					else
					{
						objLockWidget.SetActive(true);
						UILabel labelLockTip = GuiMgr.GetComponentOnParent<UILabel>(objLockWidget,"LabelLockTip");
						if(labelLockTip != null)
						{
							labelLockTip.text = nNeedLevel.ToString() + "@{586}@"; 
						}
						return;
					}
				}
			}
			/////////////////////////////////// 更新战术信息面板
			if( nSelectedId != 0 )
			{
				Property pro = DataManager.GetSingel().itfTacticsPropertyLoader.GetProperty( nSelectedId );
				GameObject objTacticsInforWidget = GuiMgr.GetSingel().GetPanelObj(objMode,"objTacticsInforWidget");
				if(objTacticsInforWidget == null)
				{
					return ;
				}
				objTacticsInforWidget.SetActive(true);
				UILabel labelType1 = GuiMgr.GetComponentOnParent<UILabel>( objMode,"LabelType" );
				if(labelType1 == null)
				{
					return ;
				}
				
				UITexture labelHeadIcon = GuiMgr.GetComponentOnParent<UITexture>( objMode,"SpriteHead" );
				if(labelHeadIcon == null)
				{
					return ;
				}
				UILabel labelIndex = GuiMgr.GetComponentOnParent<UILabel>( objMode,"LabelIndex" );
				if(labelIndex == null)
				{
					return ;
				}
				UILabel labelTacticsName = GuiMgr.GetComponentOnParent<UILabel>( objMode,"LabelTacticsName" );
				if(labelTacticsName == null)
				{
					return ;
				}
				UILabel labelLabelText = GuiMgr.GetComponentOnParent<UILabel>( objMode,"LabelText" );
				if(labelLabelText == null)
				{
					return ;
				}
				labelLabelText.text = pro.ToString( (UInt32)eTacticsDataProperty.Tactics_text );
				
				// 装配上未装配的战术卡
				labelTacticsName.text = pro.ToString( (UInt32)eTacticsDataProperty.TacticsNAME );
				labelHeadIcon.gameObject.SetActive(true);
				GuiMgr.SetTacticsTexture(ref labelHeadIcon,pro.ToString( (UInt32)eTacticsDataProperty.TacticsPic) );
				GameObject objSpriteAddBack = GuiMgr.GetSingel().GetPanelObj(objMode,"objAddBackWidget");
				if(objSpriteAddBack != null)
				{
					objSpriteAddBack.SetActive(false);
				}
			}
			// Lays out the pages once all cards are added.
			uiScorllView.LayOut();
		}
	}
	/// <summary>
	/// 战术面板更换战术类型
	/// </summary>
	/// <param name="type"></param>
	public void ShowTacticsScorllPlane(eTacticsType type,bool bShow,GameObject showobj)
	{
		// Toggles only the plane of the given type.
		if(type == eTacticsType.E_Tactics_Defend)
		{
			if( m_objDefendScorllPlane != null )
			{
				m_objDefendScorllPlane.SetActive(bShow);
			}
		}
		else if( type == eTacticsType.E_Tactics_Attack)
		{
			if( m_objAttackScorllPlane != null )
			{
				m_objAttackScorllPlane.SetActive(bShow);
			}
		}
		else if( type == eTacticsType.E_Tactics_Organize)
		{
			if( m_objOrganizeScorllPlane != null )
			{
				m_objOrganizeScorllPlane.SetActive(bShow);
			}
		}
		else if( type == eTacticsType.E_Tactics_Pass)
		{
			if( m_objPassScorllPlane != null )
			{
				m_objPassScorllPlane.SetActive(bShow);
			}
		}
		// Every call, even one that hides a plane, points m_objShowTactics at showobj;
		// OnBtnTacticsTypeClick relies on this when it hides all planes with the new button.
		m_objShowTactics = showobj;
	}
	/// <summary>
	/// 更新战术复合面板
	/// </summary>
	public void UpdateTacticsComplexPanel()
	{
		// Labels are searched under the tactics panel. The current label values become the
		// previous totals before the new totals are computed.
		UILabel labelAttack = GuiMgr.GetComponentOnParent<UILabel>(m_objTacticsPanel,"LabelTeamAttackValue");
		UILabel labelDefend = GuiMgr.GetComponentOnParent<UILabel>(m_objTacticsPanel,"LabelTeamDefendInfoValue");
		UILabel labelOrganize = GuiMgr.GetComponentOnParent<UILabel>(m_objTacticsPanel,"LabelTeamOrganizeInfoValue");

		// Any missing label or main player ends the update before anything is written.
		if( labelAttack == null )
		{
			return;
		}
		if( labelDefend == null )
		{
			return;
		}
		if( labelOrganize == null )
		{
			return;
		}
		if( Global.GetMainPlayer() == null )
		{
			return;
		}
		Global.GetMainPlayer().CleanTeamComplexVal();
		// int.Parse throws if a label holds non-numeric text.
		Global.GetMainPlayer().m_nLastComplexAttackVal = int.Parse(labelAttack.text);
		Global.GetMainPlayer().m_nLastComplexDefendVal = int.Parse(labelDefend.text);
		Global.GetMainPlayer().m_nLastComplexOrganizeVal = int.Parse(labelOrganize.text);
		// Totals are cleared and recounted, then written back into the same labels.
		Global.GetMainPlayer().CountTeaamComplexVal();
		
		labelAttack.text = Global.GetMainPlayer().GetTeamTotalAttackVal().ToString();
		labelDefend.text = Global.GetMainPlayer().GetTeamTotalDefendVal().ToString();
		labelOrganize.text = Global.GetMainPlayer().GetTeamTotalOrganizationVal().ToString();
		
		// 更新箭头
		UISprite objSpriteAttackUp = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteAttackUp");
		UISprite objSpriteAttackDraw = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteAttackDraw");
		UISprite objSpriteAttackDown = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteAttackDown");
		
		UISprite objSpriteOrganizeUp = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteOrganizeUp");
		UISprite objSpriteOrganizeDraw = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteOrganizeDraw");
		UISprite objSpriteOrganizeDown = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteOrganizeDown");
		
		UISprite objSpriteDefendUp = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteDefendUp");
		UISprite objSpriteDefendDraw = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteDefendDraw");
		UISprite objSpriteDefendDown = GuiMgr.GetComponentOnParent<UISprite>(m_objTacticsPanel,"SpriteDefendDown");

		UILabel LastAttack = GuiMgr.GetComponentOnParent<UILabel>(m_objTacticsPanel,"LabelTeamLastAttackValue");
		UILabel LastOrganize = GuiMgr.GetComponentOnParent<UILabel>(m_objTacticsPanel,"LabelTeamLastOrganizeInfoValue");
		UILabel LastDefend = GuiMgr.GetComponentOnParent<UILabel>(m_objTacticsPanel,"LabelTeamLastDefendInfoValue");
	
		// If any previous value was 0, for example the first time the labels are filled, the
		// arrows and difference labels are left as they are.
		if( Global.GetMainPlayer().m_nLastComplexAttackVal == 0 ||
			Global.GetMainPlayer().m_nLastComplexOrganizeVal == 0 || 
			Global.GetMainPlayer().m_nLastComplexDefendVal == 0 )
		{
			return;
		}
		
		// Up, equal or down arrow by the sign of new minus previous. Example: previous 1200, new
		// 1250 gives the up arrow and difference 50; new 1180 gives the down arrow and 20.
		if(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal== 0)
		{
			objSpriteAttackDraw.gameObject.SetActive(true);
			objSpriteAttackUp.gameObject.SetActive(false);
			objSpriteAttackDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal> 0)
		{
			objSpriteAttackDraw.gameObject.SetActive(false);
			objSpriteAttackUp.gameObject.SetActive(true);
			objSpriteAttackDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal < 0)
		{
			objSpriteAttackDraw.gameObject.SetActive(false);
			objSpriteAttackUp.gameObject.SetActive(false);
			objSpriteAttackDown.gameObject.SetActive(true);
		}
		LastAttack.gameObject.SetActive(true);
		// The difference label always shows the absolute value; the arrow carries the sign.
		LastAttack.text = (System.Math.Abs(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal)).ToString();
		
		// Same three-way choice for organization.
		if(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal== 0)
		{
			objSpriteOrganizeDraw.gameObject.SetActive(true);
			objSpriteOrganizeUp.gameObject.SetActive(false);
			objSpriteOrganizeDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal> 0)
		{
			objSpriteOrganizeDraw.gameObject.SetActive(false);
			objSpriteOrganizeUp.gameObject.SetActive(true);
			objSpriteOrganizeDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal < 0)
		{
			objSpriteOrganizeDraw.gameObject.SetActive(false);
			objSpriteOrganizeUp.gameObject.SetActive(false);
			objSpriteOrganizeDown.gameObject.SetActive(true);
		}
		LastOrganize.gameObject.SetActive(true);
		LastOrganize.text = (System.Math.Abs(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal)).ToString();

		
		// Same three-way choice for defense.
		if(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal== 0)
		{
			objSpriteDefendDraw.gameObject.SetActive(true);
			objSpriteDefendUp.gameObject.SetActive(false);
			objSpriteDefendDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal> 0)
		{
			objSpriteDefendDraw.gameObject.SetActive(false);
			objSpriteDefendUp.gameObject.SetActive(true);
			objSpriteDefendDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal < 0)
		{
			objSpriteDefendDraw.gameObject.SetActive(false);
			objSpriteDefendUp.gameObject.SetActive(false);
			objSpriteDefendDown.gameObject.SetActive(true);
		}
		LastDefend.gameObject.SetActive(true);
		LastDefend.text = (System.Math.Abs(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal)).ToString();
	}
	/// <summary>
	/// 阵容界面
	/// </summary>
	void InitLineUpPanel()
	{	
		// The drag proxy is found once, hidden, moved under the panel root and parked far outside
		// the view at z -10.
		if( m_objPress == null )
		{
			m_objPress = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"SpritePress");
			if( m_objPress != null )
			{
				m_objPress.SetActive(false);
				m_objPress.transform.parent = base.gameObject.transform;
				m_objPress.transform.localPosition = new Vector3(10000,10000,-10);
			}
		}
		
		// Eleven front and back card clones are built once from the two templates and left
		// inactive until UpdateLineUpPanel places them.
		if( m_arryLineUpBlock == null )
		{
			this.m_arryLineUpBlock = new GameObject[LINEUPPLAYER_MAX];
			this.m_arryLineUpBlockBack = new GameObject[LINEUPPLAYER_MAX];
			GameObject objBlockTemp = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"CardButtonTemp");
			GameObject objBlockTempBack = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"CardButtonTempBack");
			// If either template is missing, the arrays stay allocated but every entry stays null.
			if(objBlockTemp != null && objBlockTempBack != null)
			{
				for(uint i = 0; i != LINEUPPLAYER_MAX; i++)
				{
					GameObject objBlockTempClone = (GameObject)GameObject.Instantiate(objBlockTemp);
					GameObject objBlockTempBackClone = (GameObject)GameObject.Instantiate(objBlockTempBack);
					// The names objBlockClonePlayer0 to objBlockClonePlayer10 are looked up again
					// by the novice guide handling and by OnLineUpScorllItemClick.
					objBlockTempClone.name = "objBlockClonePlayer" + i.ToString();
					objBlockTempBackClone.name = "objBlockClonePlayerBack" + i.ToString();
					if(objBlockTempClone != null)
					{
						objBlockTempClone.SetActive(false);
						objBlockTempClone.transform.parent = m_objLineUpPanel.transform;
						objBlockTempClone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						objBlockTempClone.transform.localPosition = Vector3.zero;	
						m_arryLineUpBlock[i] = objBlockTempClone;
					}
					if(objBlockTempBackClone != null)
					{
						// 背面克隆
						objBlockTempBackClone.SetActive(false);
						objBlockTempBackClone.transform.parent = m_objLineUpPanel.transform;	
						// Back clones are drawn at 0.86 scale behind the front cards.
						objBlockTempBackClone.transform.localScale = new Vector3(0.86f, 0.86f, 0.86f);
						objBlockTempBackClone.transform.localPosition = Vector3.zero;
						m_arryLineUpBlockBack[i] = objBlockTempBackClone;
					}
				}
			}
		}

		// Builds the formation scroll list, then fills the nine bench slots.
		CreateLineUp();
		UpdateSubstitutePlayer();
	}
	/// <summary>
	/// 保存阵容
	/// </summary>
	private void OnSaveLineUp()
	{
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// Sends only the temporary formation id; the temporary player arrays are held by the team
		// system.
		teamEntitySys.SendSaveLineUpMsg(teamEntitySys.getLineUpIdTemp());
	}
	/// <summary>
	/// 更新替补
	/// </summary>
	public void UpdateSubstitutePlayer()
	{
		
		// InitLineUpPanel calls this before InitTeamPanelWidget assigns m_objPopPanel, so the
		// popup is looked up here when needed.
		if( m_objPopPanel == null )
		{
			m_objPopPanel = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"PopPanel");
		}
		// An open popup and its back collider are closed because the slots it refers to are about
		// to be refreshed.
		if( m_objPopPanel.activeSelf == true && m_objPopPanel != null )
		{
			m_objPopPanel.SetActive(false);
			m_objSpritePopPanelBackCollider.SetActive(false);
		}		
		
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		
		// The array is allocated once; its entries are looked up again on every call.
		if(m_objArrySubstitute == null )
		{
			m_objArrySubstitute = new GameObject[SubstitutePLAYER_MAX];
		}
		for(uint i = 0; i < SubstitutePLAYER_MAX; i++)
		{
			// Slot widgets are named CardButtonTemp1 to CardButtonTemp9, so array index i maps to
			// name i+1.
			m_objArrySubstitute[i] = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"CardButtonTemp"+(i+1).ToString());
			if(m_objArrySubstitute[i] == null)
			{
				// A missing slot stops the method, so later slots and the whole property refresh
				// below are skipped.
				return ;
			}
			UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>( GuiMgr.GetSingel().GetPanelObj(m_objArrySubstitute[i],"SubstitutePlayer"),"LabelGuidArrayIndex" );
			// The bench index is written into the slot, so press and release handlers can map the
			// widget back to itfArryLineUpSubstitutePlayerTemp.
			labelGuidArrayIndex.text = i.ToString();
		}

		for(uint i = 0; i < SubstitutePLAYER_MAX; i++)
		{
			// Fills every slot from the bench temp array, including the empty and locked ones.
			UpdateSubstitutePlayerProperty((int)i);
		}
	}
	/// <summary>
	/// 更新阵容
	/// </summary>
	/// <param name="uLineUpIndex"></param>
	public void UpdateLineUpPanel(uint uLineUpIndex)
	{
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		// The formation id becomes the temporary id before the row is loaded, even if the row
		// turns out to be missing.
		teamEntitySys.SetLineUpIdTemp((int)uLineUpIndex);
		Property pro = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty( (int)uLineUpIndex );
		
		teamEntitySys.m_arrySelectedLineUpIdChangeTemp = (int)uLineUpIndex;
		
		// With no table row, only the ids above change.
		if(pro != null)
		{
			// 关闭所有BLOCK
			for(uint i = 0; i != LINEUPPLAYER_MAX; i++)
			{
				// All starter blocks are hidden; the placement loop below only refreshes inactive
				// blocks, so this makes every block refresh.
				if( m_arryLineUpBlock[i] != null && m_arryLineUpBlock[i].activeSelf == true )
				{
					m_arryLineUpBlock[i].SetActive(false);
				}
			}
			///////////从阵容表的取得数据///////////
			string[] strArrayForward = pro.ToMultiString((UInt32)eLineUpDataProperty.FORWARD_POS,"&");
			string[] strArrayMidfield = pro.ToMultiString((UInt32)eLineUpDataProperty.MIDFIELDER_POS,"&");
			string[] strArrayBackfield = pro.ToMultiString((UInt32)eLineUpDataProperty.BACKCOURT_POS,"&");
			string[] strArrayGoalkeeper = pro.ToMultiString((UInt32)eLineUpDataProperty.GOALKEEPER_POS,"&");
			// The *_POS_SMALL fields are split the same way and concatenated below into
			// arrayStrAllSmallPos in forward, midfield, back, keeper order, so index i lines up
			// with starter slot i; CopyTo throws if they hold more than 11 entries.
			string strForwardSmall = pro.ToString((UInt32)eLineUpDataProperty.FORWARD_POS_SMALL);
			string[] strArrayForwardSmall = strForwardSmall.Split("&".ToCharArray());
			string strMideldSmall = pro.ToString((UInt32)eLineUpDataProperty.MIDFIELDER_POS_SMALL);
			string[] strArrayMideldSmall = strMideldSmall.Split("&".ToCharArray());
			string strBackSmall = pro.ToString((UInt32)eLineUpDataProperty.BACKCOURT_POS_SMALL);
			string[] strArrayBackSmall = strBackSmall.Split("&".ToCharArray());
			string strGoalkeeperSmall = pro.ToString((UInt32)eLineUpDataProperty.GOALKEEPER_POS_SMALL);
			string[] strArrayGoalkeeperSmall = strGoalkeeperSmall.Split("&".ToCharArray());
			
			// 前
			strArrayForwardSmall.CopyTo(arrayStrAllSmallPos,0);
			// 中
			strArrayMideldSmall.CopyTo(arrayStrAllSmallPos,0+strArrayForwardSmall.Length);
			// 后
			strArrayBackSmall.CopyTo(arrayStrAllSmallPos,strArrayForwardSmall.Length+strArrayMideldSmall.Length);
			// 门
			strArrayGoalkeeperSmall.CopyTo(arrayStrAllSmallPos,strArrayForwardSmall.Length+strArrayMideldSmall.Length+strArrayBackSmall.Length);
			
			// The number of forwards, midfielders and backs is stored on the team system.
			teamEntitySys.m_nForwardnum = strArrayForward.Length;
			teamEntitySys.m_nMidfieldnum = strArrayMidfield.Length;
			teamEntitySys.m_nRearguardnum = strArrayBackfield.Length;
			
			// Builds arrayIntPlayerPos: a 3-4-3-1 formation yields 1,1,1,2,2,2,2,3,3,3,4.
			int[] arryForwardPos = new int[strArrayForward.Length];
			for(int i = 0; i < strArrayForward.Length; i++)
			{
				arryForwardPos[i] = 1;
			}
			int[] arryMidfieldPos = new int[strArrayMidfield.Length];
			for(int i = 0; i < strArrayMidfield.Length; i++)
			{
				arryMidfieldPos[i] = 2;
			}
			int[] arryBackfieldPos = new int[strArrayBackfield.Length];
			for(int i = 0; i < arryBackfieldPos.Length; i++)
			{
				arryBackfieldPos[i] = 3;
			}
			int[] arryGoalkeeperPos = new int[strArrayGoalkeeper.Length];
			// Only the first keeper entry is set to 4.
			arryGoalkeeperPos[0] = 4;
			arryForwardPos.CopyTo(arrayIntPlayerPos,0);
			arryMidfieldPos.CopyTo(arrayIntPlayerPos,0+arryForwardPos.Length);
			arryBackfieldPos.CopyTo(arrayIntPlayerPos,arryForwardPos.Length+arryMidfieldPos.Length);
			arryGoalkeeperPos.CopyTo(arrayIntPlayerPos,arryForwardPos.Length+arryMidfieldPos.Length+arryBackfieldPos.Length);

			
			
			// 检查数据是否正确
			if( strArrayForward == null || strArrayMidfield == null || strArrayBackfield == null || strArrayGoalkeeper == null)
			{
				NGUIDebug.Log("阵容数据" + pro.ToString((UInt32)eLineUpDataProperty.NAME) +"【球员占位有空位】配置错误");
				return;
			}
			
			// A formation must fill exactly eleven slots; otherwise it is logged and the blocks
			// stay hidden.
			if(strArrayForward.Length + strArrayMidfield.Length + strArrayBackfield.Length + strArrayGoalkeeper.Length != LINEUPPLAYER_MAX)
			{
				NGUIDebug.Log("阵容数据" + pro.ToString((UInt32)eLineUpDataProperty.NAME) +"【球员分配数量】配置错误");
				return;
			}
			
			// Cell numbers are concatenated in the same order as the two arrays above, so cell i
			// belongs to starter i.
			string[] strArrayGuid = new string[LINEUPPLAYER_MAX];
			strArrayForward.CopyTo(strArrayGuid,0);
			strArrayMidfield.CopyTo(strArrayGuid,0+strArrayForward.Length);
			strArrayBackfield.CopyTo(strArrayGuid,strArrayForward.Length+strArrayMidfield.Length);
			strArrayGoalkeeper.CopyTo(strArrayGuid,strArrayForward.Length+strArrayMidfield.Length+strArrayBackfield.Length);
			
			////////////////////////////////////////
			
			GameObject objLineUp = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"GridLineUp");
			if(objLineUp != null)
			{
				for(uint i = 0; i != LINEUPPLAYER_MAX; i++)
				{
					// Each block is filled from its temp GUID, then the front and back cards are
					// placed at GridLineUp plus GetGirdPos(cell), with z forced to -1.
					if( m_arryLineUpBlock[i] != null && m_arryLineUpBlock[i].activeSelf == false )
					{
						UpdateLineUpPlayerProperty((int)i);
						int nNumSmallPos = int.Parse( strArrayGuid[i] );
						m_arryLineUpBlockBack[i].SetActive(true);
						m_arryLineUpBlockBack[i].transform.localPosition = objLineUp.transform.localPosition + GetGirdPos( nNumSmallPos );
						m_arryLineUpBlockBack[i].transform.localPosition = new Vector3(m_arryLineUpBlockBack[i].transform.localPosition.x, m_arryLineUpBlockBack[i].transform.localPosition.y ,-1);
						
						m_arryLineUpBlock[i].transform.localPosition = objLineUp.transform.localPosition + GetGirdPos( nNumSmallPos );
						m_arryLineUpBlock[i].transform.localPosition = new Vector3(m_arryLineUpBlock[i].transform.localPosition.x, m_arryLineUpBlock[i].transform.localPosition.y ,-1);
					}
				}
				// Totals and arrows are recomputed once all blocks are placed.
				UpdateLineUpComplexPanel();
			}
		}
	}
	/// <summary>
	/// 判断阵容综合力数量的变化
	/// </summary>
	public void UpdateLineUpComplexPanel()
	{
		// Same steps as UpdateTacticsComplexPanel, but labels and arrows are searched from the
		// whole panel instead of the tactics panel.
		UILabel labelAttack = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamAttackValue");
		UILabel labelDefend = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamDefendInfoValue");
		UILabel labelOrganize = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamOrganizeInfoValue");

	
		if( labelAttack == null )
		{
			return;
		}
		if( labelDefend == null )
		{
			return;
		}
		if( labelOrganize == null )
		{
			return;
		}
		if( Global.GetMainPlayer() == null )
		{
			return;
		}
		
		// Previous totals are taken from the labels before the recount, so the arrows show the
		// change caused by the last edit.
		Global.GetMainPlayer().CleanTeamComplexVal();
		Global.GetMainPlayer().m_nLastComplexAttackVal = int.Parse(labelAttack.text);
		Global.GetMainPlayer().m_nLastComplexDefendVal = int.Parse(labelDefend.text);
		Global.GetMainPlayer().m_nLastComplexOrganizeVal = int.Parse(labelOrganize.text);
		Global.GetMainPlayer().CountTeaamComplexVal();
		
		labelAttack.text = Global.GetMainPlayer().GetTeamTotalAttackVal().ToString();
		labelDefend.text = Global.GetMainPlayer().GetTeamTotalDefendVal().ToString();
		labelOrganize.text = Global.GetMainPlayer().GetTeamTotalOrganizationVal().ToString();
		
		// 更新箭头
		UISprite objSpriteAttackUp = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteAttackUp");
		UISprite objSpriteAttackDraw = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteAttackDraw");
		UISprite objSpriteAttackDown = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteAttackDown");
		
		UISprite objSpriteOrganizeUp = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteOrganizeUp");
		UISprite objSpriteOrganizeDraw = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteOrganizeDraw");
		UISprite objSpriteOrganizeDown = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteOrganizeDown");
		
		UISprite objSpriteDefendUp = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteDefendUp");
		UISprite objSpriteDefendDraw = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteDefendDraw");
		UISprite objSpriteDefendDown = GuiMgr.GetComponentOnParent<UISprite>(base.gameObject,"SpriteDefendDown");

		UILabel LastAttack = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamLastAttackValue");
		UILabel LastOrganize = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamLastOrganizeInfoValue");
		UILabel LastDefend = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamLastDefendInfoValue");
	
		// A 0 in any previous value leaves the arrows and differences untouched.
		if( Global.GetMainPlayer().m_nLastComplexAttackVal == 0 ||
			Global.GetMainPlayer().m_nLastComplexOrganizeVal == 0 || 
			Global.GetMainPlayer().m_nLastComplexDefendVal == 0 )
		{
			return;
		}
		
		// Arrow choice by the sign of new minus previous; the label below shows the absolute
		// difference.
		if(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal== 0)
		{
			objSpriteAttackDraw.gameObject.SetActive(true);
			objSpriteAttackUp.gameObject.SetActive(false);
			objSpriteAttackDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal> 0)
		{
			objSpriteAttackDraw.gameObject.SetActive(false);
			objSpriteAttackUp.gameObject.SetActive(true);
			objSpriteAttackDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal < 0)
		{
			objSpriteAttackDraw.gameObject.SetActive(false);
			objSpriteAttackUp.gameObject.SetActive(false);
			objSpriteAttackDown.gameObject.SetActive(true);
		}
		LastAttack.gameObject.SetActive(true);
		LastAttack.text = (System.Math.Abs(int.Parse(labelAttack.text)-Global.GetMainPlayer().m_nLastComplexAttackVal)).ToString();
		
		// Same three-way choice for organization.
		if(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal== 0)
		{
			objSpriteOrganizeDraw.gameObject.SetActive(true);
			objSpriteOrganizeUp.gameObject.SetActive(false);
			objSpriteOrganizeDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal> 0)
		{
			objSpriteOrganizeDraw.gameObject.SetActive(false);
			objSpriteOrganizeUp.gameObject.SetActive(true);
			objSpriteOrganizeDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal < 0)
		{
			objSpriteOrganizeDraw.gameObject.SetActive(false);
			objSpriteOrganizeUp.gameObject.SetActive(false);
			objSpriteOrganizeDown.gameObject.SetActive(true);
		}
		LastOrganize.gameObject.SetActive(true);
		LastOrganize.text = (System.Math.Abs(int.Parse(labelOrganize.text)-Global.GetMainPlayer().m_nLastComplexOrganizeVal)).ToString();

		
		// Same three-way choice for defense.
		if(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal== 0)
		{
			objSpriteDefendDraw.gameObject.SetActive(true);
			objSpriteDefendUp.gameObject.SetActive(false);
			objSpriteDefendDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal> 0)
		{
			objSpriteDefendDraw.gameObject.SetActive(false);
			objSpriteDefendUp.gameObject.SetActive(true);
			objSpriteDefendDown.gameObject.SetActive(false);
		}
		else if(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal < 0)
		{
			objSpriteDefendDraw.gameObject.SetActive(false);
			objSpriteDefendUp.gameObject.SetActive(false);
			objSpriteDefendDown.gameObject.SetActive(true);
		}
		LastDefend.gameObject.SetActive(true);
		LastDefend.text = (System.Math.Abs(int.Parse(labelDefend.text)-Global.GetMainPlayer().m_nLastComplexDefendVal)).ToString();
		
	}
	/// <summary>
	/// Fires the lineup release GUI event with the released button; called on each path of
	/// OnBtnLineUpRelease that ends the drag.
	/// </summary>
	private void FireBtnRleaseEvent(GameObject objBtn)
	{
		tagGuiInitEvent evt = new tagGuiInitEvent();
		evt.objWidget = objBtn;
		evt.strWidgetName = objBtn.name;
		GuiMgr.GetSingel().eventSrv.FireEvent((int)eGuiEvent.GUI_EVENT_LINEUP_PRESSBTN_RELEASE, evt);
	}
	/// <summary>
	/// 点击BTN
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnBtnLineUpRelease(GameObject objBtn)
	{
		// The proxy's colliders are turned off so the raycast below hits the card under the
		// pointer rather than the dragged copy.
		m_objPress.GetComponent<BoxCollider>().enabled = false;
		foreach(Transform child in m_objPress.transform)
		{
			child.GetComponent<BoxCollider>().enabled = false;
		}
		
		// Both info panels and the highlight are hidden on every release.
		m_objLeftOwnPlayerInforPanel.SetActive(false);
		CloseComparePlayerInforPanel();
		m_objLeftSpriteLeftLight.SetActive(false);

		RaycastHit hit;
		// Finds the widget under the pointer through the UI camera.
		bool isCollider = UICamera.Raycast(Input.mousePosition,out hit);
		
		GameObject objHit = null;
		if(hit.transform != null)
		{
			objHit = hit.transform.gameObject;
		}
		// During four novice guide steps the drop target is forced to a named starter block,
		// whatever lies under the pointer.
		NoviceGuideEntitySys novice = (NoviceGuideEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE);
		if(novice != null)
		{
			int nAvtiveId = novice.GetAvtiveId();
			if(novice.itfActive == true)
			{	
				if(novice.GetAvtiveId() == 1060 ||
					novice.GetAvtiveId() == 1059 || 
					novice.GetAvtiveId() == 1019 ||
					novice.GetAvtiveId() == 1020)
				{
					if(novice.GetAvtiveId() == 1019 || novice.GetAvtiveId() == 1020)
					{
						objHit = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"objBlockClonePlayer1");
					}
					if(novice.GetAvtiveId() == 1059 || novice.GetAvtiveId() == 1060)
					{
						objHit = GuiMgr.GetSingel().GetPanelObj(m_objTeamPanel,"objBlockClonePlayer4");
					}
				}
			}
		}
		// Nothing hit and no forced target: the pressed card, shrunk by SetPressObj, is restored
		// to full size with its collider on, and the drag ends.
		if( hit.transform == null && objHit == null)
		{
			objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			objBtn.GetComponent<BoxCollider>().enabled = true;
			SetPressObj(null);
			FireBtnRleaseEvent(objBtn);
			return;
		}
		
		// Only targets with a LabelType child count as cards; anything else goes to the final else
		// branch.
		GameObject labelType = GuiMgr.GetSingel().GetPanelObj(objHit,"LabelType");
		if( labelType != null )
		{
			fPressEndTime = Time.time;
			// A drop on the pressed card more than one second after fPressBeginTime ends the drag
			// without a swap.
			if( fPressEndTime - fPressBeginTime > 1.0f && objBtn.transform.name.Equals(objHit.name)==true)
			{
				SetPressObj(null);
				FireBtnRleaseEvent(objBtn);
				return;
			}
			UILabel sourceLabelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelGuidArrayIndex" );
			UILabel desLabelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelGuidArrayIndex" );
			int ability = 0;
			int destAbility = 0;
			ePlayerCardsBigStations srcBig = ePlayerCardsBigStations.NONE;
			ePlayerCardsBigStations destBig = ePlayerCardsBigStations.NONE;
			UILabel sourceLabelType = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelType" );
			UILabel desLabelType = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelType" );
			// Dropping on the pressed card while a card is remembered is a cancel: restore the
			// card, close the compare panel and end the drag.
			if( m_objLastSelectPlayer != null && objBtn == objHit )
			{
				objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				objBtn.GetComponent<BoxCollider>().enabled = true;
				CloseComparePlayerInforPanel();
				SetPressObj(null);
				FireBtnRleaseEvent(objBtn);
				return;
			}
			m_objLastSelectPlayer = objHit;
			
			Entity factory = Global.GetMainPlayer();
			if(factory == null)
			{
				return;
			}
			
			// 取得球队系统
			TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
			if(teamEntitySys == null)
			{
				return;
			}
			// 取得背包系统
			BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
			if(bag == null)
			{
				return;
			}
			
			UILabel labelSourceGrow = GuiMgr.GetComponentOnParent<UILabel>( objHit,"EvolutionValue" );
			UILabel labelDestGrow = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"EvolutionValue" );
			
			UILabel labelSourceAbility = GuiMgr.GetComponentOnParent<UILabel>( objBtn, "LabelCapacityNum" );
			UILabel labelSourceAttack = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelAttack" );
			UILabel labelSourceDefend = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelDefend" );
			UILabel labelSourceOrganize = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelOrganize" );
			UILabel labelDestAbility = GuiMgr.GetComponentOnParent<UILabel>( objHit, "LabelCapacityNum" );
			UILabel labelDestAttack = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelAttack" );
			UILabel labelDestDefend = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelDefend" );
			UILabel labelDestOrganize = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelOrganize" );
			

			Cards cardsSource = null;
			Cards cardsDest = null;
			// LabelType "1" marks a starter and "0" a bench slot; the branches below cover each
			// source and target combination.
			if( sourceLabelGuidArrayIndex != null && desLabelGuidArrayIndex != null && sourceLabelType != null && desLabelType != null )
			{
				if( sourceLabelType.text == "1" )
				{
					// The dragged GUID comes from the starter array at the source widget's index.
					PressPlayerGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)];
					
					cardsSource =  bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER, teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)] );
					if(cardsSource == null)
					{
						return ;
					}
					UISlider sourceSlider = GuiMgr.GetComponentOnParent<UISlider>( objBtn,"Progress Bar" );
					UISprite srcSpriteNameBack = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"SpriteNameBack" );
					UISprite srcSpriteStarBack = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"SpriteStarBack" );
					UISprite SourceSprite = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"Background" );
					// Starter onto starter: a copy of the target flies to the source position in
					// 0.25 s and is destroyed when it arrives, while the GUIDs, slot values,
					// heads, star bars and backgrounds of the two cards are swapped.
					if( desLabelType.text == "1" )
					{
						AudioManager.GetSingel().PlaySound("005",false);
						GameObject objHitPlayerClone = (GameObject)GameObject.Instantiate(objHit);
						if(objHitPlayerClone != null)
						{
							objHitPlayerClone.transform.parent = objHit.transform.parent;
							objHitPlayerClone.transform.localScale = objHit.transform.localScale;
							objHitPlayerClone.transform.localPosition = objHit.transform.localPosition;
						}
						// The flying copy must not catch input while it moves.
						objHitPlayerClone.GetComponent<BoxCollider>().enabled = false;
						TweenPosition tweenPosition = TweenPosition.Begin(objHitPlayerClone,0.25f,objBtn.transform.localPosition);
               			tweenPosition.method = UITweener.Method.EaseOut;
						tweenPosition.onFinished = delegate(UITweener uiTweener2)
						{
							GameObject.DestroyObject(objHitPlayerClone);
							objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							objBtn.GetComponent<BoxCollider>().enabled = true;
							CloseComparePlayerInforPanel();
						};
						
						// The target GUID is read before any array write, so the two assignments
						// below form a clean swap.
						ReleasePlayerGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(desLabelGuidArrayIndex.text)];
						cardsDest = bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER  , teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(desLabelGuidArrayIndex.text)] );
						if(cardsDest == null)
						{
							return ;
						}
						
						// 交换guid
						teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)] = ReleasePlayerGuid;
						teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(desLabelGuidArrayIndex.text)] = PressPlayerGuid;
						// 交换战力值
						UpdateAbilityVal( int.Parse(sourceLabelGuidArrayIndex.text),cardsDest,objBtn );
						UpdateAbilityVal( int.Parse(desLabelGuidArrayIndex.text),cardsSource,objHit );
						// 交换头像
						UITexture SourceTexture = GuiMgr.GetComponentOnParent<UITexture>( objBtn, "SpriteHead" );
						UITexture DestTexture = GuiMgr.GetComponentOnParent<UITexture>( objHit, "SpriteHead" ); 
						
						GuiMgr.SetPlayerHeadTexture(ref SourceTexture, ((PlayerCards)cardsDest).itfDataProperty.ToString( (UInt32)ePlayerCardsDataProperty.PIC ) );
						GuiMgr.SetPlayerHeadTexture(ref DestTexture, ((PlayerCards)cardsSource).itfDataProperty.ToString( (UInt32)ePlayerCardsDataProperty.PIC ) );
						// 交换等级
						UISlider DestSlider = GuiMgr.GetComponentOnParent<UISlider>( objHit,"Progress Bar" );
						// The star level is shown as a fraction of 5; a 3-star card fills 0.6 of
						// the bar.
						sourceSlider.sliderValue = cardsDest.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;
						DestSlider.sliderValue = cardsSource.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;
						// 换背景
						UISprite DestSprite = GuiMgr.GetComponentOnParent<UISprite>( objHit, "Background" );
						GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref SourceSprite,ref cardsDest);
						GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref DestSprite,ref cardsSource);
					}
					else if( desLabelType.text == "0" )
					{
						// 点击坑位不做反应
						AudioManager.GetSingel().PlaySound("005",false);
						GameObject objAddBg = GuiMgr.GetSingel().GetPanelObj(objHit,"LabelAdd");
						if(objAddBg.activeSelf)
						{
							objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							objBtn.GetComponent<BoxCollider>().enabled = true;
							CloseComparePlayerInforPanel();
							SetPressObj(null);
							FireBtnRleaseEvent(objBtn);
							return;
						}
						GameObject objHitPlayerClone = (GameObject)GameObject.Instantiate(objHit);
						if(objHitPlayerClone != null)
						{
							objHitPlayerClone.transform.parent = objHit.transform.parent;
							objHitPlayerClone.transform.localScale = objHit.transform.localScale;
							objHitPlayerClone.transform.localPosition = objHit.transform.localPosition;
						}
						objHitPlayerClone.GetComponent<BoxCollider>().enabled = false;
						TweenPosition tweenPosition = TweenPosition.Begin(objHitPlayerClone,0.25f,objBtn.transform.localPosition);
               			tweenPosition.method = UITweener.Method.EaseOut;
						tweenPosition.onFinished = delegate(UITweener uiTweener2)
						{
							GameObject.DestroyObject(objHitPlayerClone);
							objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							objBtn.GetComponent<BoxCollider>().enabled = true;
							CloseComparePlayerInforPanel();
						};
						
						ReleasePlayerGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(desLabelGuidArrayIndex.text)];
						cardsDest = bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER  , teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(desLabelGuidArrayIndex.text)] );
						if(cardsDest == null)
						{
							return ;
						}

						// The starter slot gets slot-specific values for the bench card moving in.
						UpdateAbilityVal( int.Parse(sourceLabelGuidArrayIndex.text),cardsDest,objBtn );
						
						teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)] = ReleasePlayerGuid;
						teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(desLabelGuidArrayIndex.text)] = PressPlayerGuid;
						
						// 交换三围
						labelDestAbility.text = ((PlayerCards)cardsSource).GetAbilityVal( ePlayerCardsSmallStations.NONE ).ToString();
						labelDestAttack.text = ((PlayerCards)cardsSource).GetAttackVal( ePlayerCardsSmallStations.NONE ).ToString();
						labelDestDefend.text = ((PlayerCards)cardsSource).GetDefendVal( ePlayerCardsSmallStations.NONE ).ToString();
						labelDestOrganize.text = ((PlayerCards)cardsSource).GetOrganizationVal( ePlayerCardsSmallStations.NONE ).ToString();
					
						// 交换头像
						UITexture SourceTexture = GuiMgr.GetComponentOnParent<UITexture>( objBtn, "SpriteHead" );
						UITexture DestTexture = GuiMgr.GetComponentOnParent<UITexture>( objHit, "SpriteHead" );
						
						GuiMgr.SetPlayerHeadTexture(ref SourceTexture, ((PlayerCards)cardsDest).itfDataProperty.ToString( (UInt32)ePlayerCardsDataProperty.PIC ) );
						GuiMgr.SetPlayerHeadTexture(ref DestTexture, ((PlayerCards)cardsSource).itfDataProperty.ToString( (UInt32)ePlayerCardsDataProperty.PIC ) );
						// 交换等级
						UISlider desSlider = GuiMgr.GetComponentOnParent<UISlider>( GuiMgr.GetSingel().GetPanelObj(objHit,"SubstitutePlayer"),"Progress Bar" );
						desSlider.sliderValue = cardsSource.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5;
						sourceSlider.sliderValue = cardsDest.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;
						// 换背景
						UISprite desSpriteIcon = GuiMgr.GetComponentOnParent<UISprite>( GuiMgr.GetSingel().GetPanelObj(objHit,"SubstitutePlayer"),"SpriteBack" );
						if(desSpriteIcon != null)
						{
							// The bench back sprite name is "tou_" followed by the star level,
							// e.g. "tou_3" for 3 stars.
							desSpriteIcon.spriteName = "tou_" + cardsSource.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ).ToString();
						}
					}
					
					// Common tail for a starter source: background, name strip and star strip of
					// both cards follow the swapped players.
					UISprite destSpriteNameBack = GuiMgr.GetComponentOnParent<UISprite>( objHit,"SpriteNameBack" );
					UISprite destSpriteStarBack = GuiMgr.GetComponentOnParent<UISprite>( objHit,"SpriteStarBack" );
					UISprite desSourceSprite = GuiMgr.GetComponentOnParent<UISprite>( objHit,"StarBackground" );
					GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref SourceSprite,ref cardsDest);
					GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref desSourceSprite,ref cardsSource);
					UpdateNameAndStarSmallBack(srcSpriteNameBack,srcSpriteStarBack,cardsDest);	
					UpdateNameAndStarSmallBack(destSpriteNameBack,destSpriteStarBack,cardsSource);			
				}
				else if( sourceLabelType.text == "0" )
				{
					// Bench source: the dragged GUID comes from the bench array.
					PressPlayerGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)];
					cardsSource =  bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER, teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)] );
					if(cardsSource == null)
					{
						return ;
					}
					UISlider sourceSlider = GuiMgr.GetComponentOnParent<UISlider>( GuiMgr.GetSingel().GetPanelObj(objBtn,"SubstitutePlayer"),"Progress Bar" );
					UISprite srcSpriteNameBack = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"SpriteNameBack" );
					UISprite srcSpriteStarBack = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"SpriteStarBack" );
					UISprite sourceStarSprite = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"StarBackground" );

					string strPlayerType = cardsSource.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.SMALL_LOC);
					int nPlayerBigPos = cardsSource.itfDataProperty.ToInt((UInt32)ePlayerCardsDataProperty.GOOD_LOC);
					if(nPlayerBigPos == 1)
					{
						srcBig = ePlayerCardsBigStations.FORWARD;
					}
					else if(nPlayerBigPos == 2)
					{
						srcBig = ePlayerCardsBigStations.MIDFIELDER;
					}
					else if(nPlayerBigPos == 3)
					{
						srcBig = ePlayerCardsBigStations.BACKCOURT;
					}
					else if(nPlayerBigPos == 4)
					{
						srcBig = ePlayerCardsBigStations.GOALKEEPER;
					}
					ability = ((PlayerCards)cardsSource).GetAbilityVal( ePlayerCardsSmallStations.NONE );

					
					// Bench onto starter: the bench card takes the starter slot with slot-specific
					// values, the starter moves to the bench with base values, and the GUIDs swap.
					if( desLabelType.text == "1" )
					{
						AudioManager.GetSingel().PlaySound("005",false);
						GameObject objHitPlayerClone = (GameObject)GameObject.Instantiate(objHit);
						if(objHitPlayerClone != null)
						{
							objHitPlayerClone.transform.parent = objHit.transform.parent;
							objHitPlayerClone.transform.localScale = objHit.transform.localScale;
							objHitPlayerClone.transform.localPosition = objHit.transform.localPosition;
						}
						objHitPlayerClone.GetComponent<BoxCollider>().enabled = false;
						TweenPosition tweenPosition = TweenPosition.Begin(objHitPlayerClone,0.25f,objBtn.transform.localPosition);
               			tweenPosition.method = UITweener.Method.EaseOut;
						tweenPosition.onFinished = delegate(UITweener uiTweener2)
						{
							GameObject.DestroyObject(objHitPlayerClone);
							objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							objBtn.GetComponent<BoxCollider>().enabled = true;
							CloseComparePlayerInforPanel();
						};

						// The starter GUID is read before either array is written.
						ReleasePlayerGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(desLabelGuidArrayIndex.text)];
						cardsDest = bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER  , teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(desLabelGuidArrayIndex.text)] );
						if(cardsDest == null)
						{
							return ;
						}
						
						UpdateAbilityVal( int.Parse(desLabelGuidArrayIndex.text),cardsSource,objHit );
						
						UITexture SourceTexture = GuiMgr.GetComponentOnParent<UITexture>( objBtn, "SpriteHead" );
						UITexture DestTexture = GuiMgr.GetComponentOnParent<UITexture>( objHit, "SpriteHead" );
						
						GuiMgr.SetPlayerHeadTexture(ref SourceTexture, ((PlayerCards)cardsDest).itfDataProperty.ToString( (UInt32)ePlayerCardsDataProperty.PIC ) );
						GuiMgr.SetPlayerHeadTexture(ref DestTexture, ((PlayerCards)cardsSource).itfDataProperty.ToString( (UInt32)ePlayerCardsDataProperty.PIC ) );
						// 交换战力值
						labelSourceAbility.text = ((PlayerCards)cardsDest).GetAbilityVal( ePlayerCardsSmallStations.NONE ).ToString();
						labelSourceAttack.text = ((PlayerCards)cardsDest).GetAttackVal( ePlayerCardsSmallStations.NONE ).ToString();
						labelSourceDefend.text = ((PlayerCards)cardsDest).GetDefendVal( ePlayerCardsSmallStations.NONE ).ToString();
						labelSourceOrganize.text = ((PlayerCards)cardsDest).GetOrganizationVal( ePlayerCardsSmallStations.NONE ).ToString();
						// 交换guid
						teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(sourceLabelGuidArrayIndex.text)] = ReleasePlayerGuid;
						teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(desLabelGuidArrayIndex.text)] = PressPlayerGuid;
						// 交换等级
						UISlider DestSlider = GuiMgr.GetComponentOnParent<UISlider>( objHit,"Progress Bar" );
						// Both star bars follow the swapped players.
						sourceSlider.sliderValue = cardsDest.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5;
						DestSlider.sliderValue = cardsSource.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;
						// 换背景
						UISprite SourceSprite = GuiMgr.GetComponentOnParent<UISprite>( GuiMgr.GetSingel().GetPanelObj(objBtn,"SubstitutePlayer"),"SpriteBack" );
						if(SourceSprite != null)
						{
							SourceSprite.spriteName = "tou_" + cardsDest.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ).ToString();
						}
						
						UISprite srcSpriteStarlevelBack = GuiMgr.GetComponentOnParent<UISprite>( objHit,"SpriteNameBack" );
						UISprite srcSpriteStarlevelStarBack = GuiMgr.GetComponentOnParent<UISprite>( objHit,"SpriteStarBack" );
						UpdateNameAndStarSmallBack(srcSpriteNameBack,srcSpriteStarBack,cardsDest);
						UpdateNameAndStarSmallBack(srcSpriteStarlevelBack,srcSpriteStarlevelStarBack,cardsSource);
						
						UISprite DestSprite = GuiMgr.GetComponentOnParent<UISprite>( objHit,"Background" );
						GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref sourceStarSprite,ref cardsDest);
						GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref DestSprite,ref cardsSource);
						
					}
					else if( desLabelType.text == "0" )
					{
						objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						objBtn.GetComponent<BoxCollider>().enabled = true;
						CloseComparePlayerInforPanel();
						SetPressObj(null);
						FireBtnRleaseEvent(objBtn);
						return;
					}
				}
			}
			// The evolution labels are swapped once the players have been exchanged.
			string strSrcGrow = labelSourceGrow.text;
			labelSourceGrow.text = labelDestGrow.text;
			labelDestGrow.text = strSrcGrow; 
			// 交换球员位置站位
			UILabel labelSourceName = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelName" );
			UILabel labelSourceClub= GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelClub" );
			UILabel labelSourceCountry = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelNation" );
			UILabel labelSourceAttack1 = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelAttack" );
			UILabel labelSourceOrganize1 = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelOrganize" );
			UILabel labelSourceDefend1 = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelDefend" );
			
			UILabel labelDestName = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelName" );
			UILabel labelDestClub = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelClub" );
			UILabel labelDestCountry = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelNation" );
			UILabel labelDestAttack1 = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelAttack" );
			UILabel labelDestOrganize1 = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelOrganize" );
			UILabel labelDestDefend1 = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelDefend" );
			
			string strName = labelSourceName.text;
			string strCountry = labelSourceClub.text;
			string strClub = labelSourceCountry.text;
			string strSourceAttack = labelSourceAttack1.text;
			string strOrganize = labelSourceOrganize1.text;
			string strDefend = labelSourceDefend1.text;
			
			labelSourceName.text = labelDestName.text;
			labelSourceClub.text = labelDestClub.text;
			labelSourceCountry.text = labelDestCountry.text;
			labelSourceAttack1.text = labelDestAttack1.text;
			labelSourceOrganize1.text = labelDestOrganize1.text;
			labelSourceDefend1.text = labelDestDefend1.text;
			
			labelDestName.text = strName;
			labelDestClub.text = strCountry;
			labelDestCountry.text = strClub;
			labelDestAttack1.text = strSourceAttack;
			labelDestOrganize1.text = strOrganize;
			labelDestDefend1.text = strDefend;
			
			UISprite sourceSprite = GuiMgr.GetComponentOnParent<UISprite>( objBtn,"SpriteGreen" );
			UILabel sourceLable = GuiMgr.GetComponentOnParent<UILabel>( objBtn,"LabelPosName" ); 
			UISprite destSprite = GuiMgr.GetComponentOnParent<UISprite>( objHit,"SpriteGreen" );
			UILabel destLable = GuiMgr.GetComponentOnParent<UILabel>( objHit,"LabelPosName" ); 

			// Position icon and name are set from each card's GOOD_LOC.
			UpdatePlayerPosPicAndPosName(sourceSprite,sourceLable,cardsDest);
			UpdatePlayerPosPicAndPosName(destSprite,destLable,cardsSource);
			
			// After a swap: totals and arrows, the team change event with percentages, the team
			// system's temp state, and the end of the drag, in that order.
			UpdateLineUpComplexPanel();
			//　阵容变化类型
			SendTeamEventChange();
			teamEntitySys.UpdatePlyaerTempState();
			SetPressObj(null);
			FireBtnRleaseEvent(objBtn);
		}
		else
		{
			objBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			objBtn.GetComponent<BoxCollider>().enabled = true;
			SetPressObj(null);
			FireBtnRleaseEvent(objBtn);
		}
	}
	/// <summary>
	/// Opens the player popup for a clicked card, except during the four novice guide steps, where
	/// the click only hides the bench collider, and on locked slots.
	/// </summary>
	void OnClickPlayer(GameObject objPlayer)
	{
		NoviceGuideEntitySys novice = (NoviceGuideEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE);
		if(novice != null)
		{
			if(novice.itfActive == true)
			{	
				if(novice.GetAvtiveId() == 1019 || novice.GetAvtiveId() == 1020 ||novice.GetAvtiveId() == 1059 || novice.GetAvtiveId() == 1060)
				{
					m_objSpriteOnSubShowBackCollider.SetActive(false);
					return;
				}
			}
			
			// Locked bench slots open nothing.
			GameObject objLock = GuiMgr.GetSingel().GetPanelObj(objPlayer,"SpriteLock");
			if(objLock != null && objLock.activeSelf == true)
			{
				return;
			}
			
			m_objPopPanel.SetActive(true);
			// The popup is filled before it is shown, including the slot index and type its
			// buttons read later.
			OnPopPanelShowUpdateInfor(objPlayer,m_objPopPanel);	
			m_objSpritePopPanelBackCollider.SetActive(true);
		}
		
	}
	/// <summary>
	/// 由于阵容发生了不同的交换，需要不同的系数，向服务器发出属性
	/// 同一球员阵容交换，上阵换下阵，下阵换上阵
	/// 球员交换之后，需要请求达成的成就进行属性加成
	/// </summary>
	void SendTeamEventChange()
	{
		UILabel labelAttack = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamAttackValue");
		UILabel labelOrganize = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamOrganizeInfoValue");
		UILabel labelDefend = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamDefendInfoValue");
		if( labelAttack == null || labelOrganize== null ||labelDefend == null )
		{
			return;
		}
		GameObject objAttackTip = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"AttackTipPic");
		GameObject objOrganizeTip = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"OrganizeTipPic");
		GameObject objDefendTip = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"DefendTipPic");
		if( objAttackTip == null || objOrganizeTip == null ||objDefendTip == null )
		{
			return;
		}
		
		UILabel labelAttack1 = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamLastAttackValue");
		UILabel labelOrganize1 = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamLastOrganizeInfoValue");
		UILabel labelDefend1 = GuiMgr.GetComponentOnParent<UILabel>(base.gameObject,"LabelTeamLastDefendInfoValue");
		
		if( labelAttack1 == null || labelOrganize1== null ||labelDefend1 == null )
		{
			return;
		}
		
		string strAttack = string.Empty;
		string strOrganize = string.Empty;
		string strDefend = string.Empty;
		// A stat gets a string only when its difference label is non-empty and not "0" and an up
		// or down arrow is active; with neither, the string stays empty.
		if(string.IsNullOrEmpty(labelAttack1.text) == false && "0".CompareTo(labelAttack1.text) != 0)
		{
			GameObject objAttackTipUp = GuiMgr.GetSingel().GetPanelObj(objAttackTip,"SpriteAttackUp");
			GameObject objAttackTipDown = GuiMgr.GetSingel().GetPanelObj(objAttackTip,"SpriteAttackDown");
			if( objAttackTipUp.activeSelf == true)
			{
				// Percentage is difference divided by the new total times 100, cut after one
				// decimal by string editing. Example: 45 on 1200 gives "3.75", whose tail "5" is
				// removed, giving "+3.7%" with the up arrow.
				string strTmep = (float.Parse(labelAttack1.text)/float.Parse(labelAttack.text)*100).ToString();
				if(strTmep.Length > strTmep.IndexOf(".") + 2)
				{
					string str2 = strTmep.Substring( strTmep.IndexOf(".")+2, strTmep.Length -  (strTmep.IndexOf(".")+2));
					strTmep = strTmep.Replace(str2,string.Empty);
					strAttack = "+" + strTmep + "%";
				}
				else
				{
					strAttack = "+" + strTmep + "%";
				}
			}
			// The down arrow produces the same number with a minus sign.
			if( objAttackTipDown.activeSelf == true)
			{
				string strTmep = (float.Parse(labelAttack1.text)/float.Parse(labelAttack.text)*100).ToString();
				if(strTmep.Length > strTmep.IndexOf(".") + 2)
				{
					string str2 = strTmep.Substring( strTmep.IndexOf(".")+2, strTmep.Length -  (strTmep.IndexOf(".")+2) );
					strTmep = strTmep.Replace(str2,string.Empty);
					strAttack = "-" + strTmep + "%";
				}
				else
				{
					strAttack = "-" + strTmep + "%";
				}
			}
		}
		// Same steps for organization.
		if(string.IsNullOrEmpty(labelOrganize1.text) == false && "0".CompareTo(labelOrganize1.text) != 0)
		{	
			GameObject objOrganizeTipUp = GuiMgr.GetSingel().GetPanelObj(objOrganizeTip,"SpriteOrganizeUp");
			GameObject objOrganizeTipDown = GuiMgr.GetSingel().GetPanelObj(objOrganizeTip,"SpriteOrganizeDown");
			if( objOrganizeTipUp.activeSelf == true)
			{
				string strTmep = (float.Parse(labelOrganize1.text)/float.Parse(labelOrganize.text)*100).ToString();
				if(strTmep.Length > strTmep.IndexOf(".") + 2)
				{
					string str2 = strTmep.Substring( strTmep.IndexOf(".")+2, strTmep.Length -  (strTmep.IndexOf(".")+2));
					strTmep = strTmep.Replace(str2,string.Empty);
					strOrganize = "+" + strTmep + "%";
				}
				else
				{
					strOrganize = "+" + strTmep + "%";
				}
			}
			if( objOrganizeTipDown.activeSelf == true)
			{
				string strTmep = (float.Parse(labelOrganize1.text)/float.Parse(labelOrganize.text)*100).ToString();
				if(strTmep.Length > strTmep.IndexOf(".") + 2)
				{
					string str2 = strTmep.Substring( strTmep.IndexOf(".")+2, strTmep.Length -  (strTmep.IndexOf(".")+2) );
					strTmep = strTmep.Replace(str2,string.Empty);
					strOrganize = "-" + strTmep + "%";
				}
				else
				{
					strOrganize = "-" + strTmep + "%";
				}
			}
		}
		// Same steps for defense.
		if(string.IsNullOrEmpty(labelDefend1.text) == false && "0".CompareTo(labelDefend1.text) != 0)
		{	
			GameObject objDefendTipUp = GuiMgr.GetSingel().GetPanelObj(objDefendTip,"SpriteDefendUp");
			GameObject objDefendTipDown = GuiMgr.GetSingel().GetPanelObj(objDefendTip,"SpriteDefendDown");
			if( objDefendTipUp.activeSelf == true)
			{
				string strTmep = (float.Parse(labelDefend1.text)/float.Parse(labelDefend.text)*100).ToString();
				if(strTmep.Length > strTmep.IndexOf(".") + 2)
				{
					string str2 = strTmep.Substring( strTmep.IndexOf(".")+2, strTmep.Length -  (strTmep.IndexOf(".")+2));
					strTmep = strTmep.Replace(str2,string.Empty); 
					
					strDefend = "+" + strTmep + "%";
				}
				else
				{
					strDefend = "+" + strTmep + "%";
				}
			}
			if( objDefendTipDown.activeSelf == true)
			{
				string strTmep = (float.Parse(labelDefend1.text)/float.Parse(labelDefend.text)*100).ToString();
				if(strTmep.Length > strTmep.IndexOf(".") + 2)
				{
					string str2 = strTmep.Substring( strTmep.IndexOf(".")+2, strTmep.Length -  (strTmep.IndexOf(".")+2));
					strTmep = strTmep.Replace(str2,string.Empty);
					
					strDefend = "-" + strTmep + "%";
				}
				else
				{
					strDefend = "-" + strTmep + "%";
				}
			}
		}
		
		
		// The event carries the three strings, empty for unchanged stats, and is fired on the main
		// player's event service.
		tagEntityTeamChangeEvent evtSearch = new tagEntityTeamChangeEvent();
		evtSearch.nEventId = (int)eEntityEvent.ENTITY_EVENT_TEAM_CHANGE;
		evtSearch.attack = strAttack;
		evtSearch.organize = strOrganize;
		evtSearch.defend = strDefend;
				
		if((Entity)Global.GetMainPlayer()!=null)
		{
			Global.GetMainPlayer().eventSrv.FireEvent(evtSearch.nEventId,evtSearch);
		}	
	}
	/// <summary>
	/// 按下按钮
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnBtnLineUpPress(GameObject objBtn)
	{
		// The own-player panel is filled before the slot type is checked, so it also runs for
		// bench slots.
		OnPressPlayerUpdateProperty( objBtn, m_objLeftOwnPlayerInforPanel );
		UILabel labelIndex = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelType");
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelGuidArrayIndex");
		PlayerCards playerInfo = null;
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		// 上阵
		if(labelIndex.text == "1")
		{
			teamEntitySys.m_nClickPlayerType = 1;
			teamEntitySys.m_nClickPlayerGuidIndex = int.Parse(labelGuidArrayIndex.text);
			playerInfo = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)]);
			SetPressObj(objBtn);
		}
		// 替补
		else if(labelIndex.text == "0")
		{
			teamEntitySys.m_nClickPlayerType = 0;
			teamEntitySys.m_nClickPlayerGuidIndex = int.Parse(labelGuidArrayIndex.text);
			
			
			// 解锁
			GameObject objLock = GuiMgr.GetSingel().GetPanelObj(objBtn,"SpriteLock");
			
			GameObject objAdd = GuiMgr.GetSingel().GetPanelObj(objBtn,"LabelAdd");
			if( objAdd != null )
			{
				// An empty bench slot (LabelAdd showing) opens the virtual bag instead of a drag,
				// with OnLongPressLineUpSubPlayerCallBack as the callback.
				if(objAdd.activeSelf == true )
				{
					UILabel labelSubstituteGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelGuidArrayIndex");
					m_ClickSubstitutePlayerGuidIndex = int.Parse(labelSubstituteGuidArrayIndex.text);
					
					GameObject objVirtualBagAnchor = GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor",true);
					VirtualBagPanel uiPanel = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");
					if( uiPanel != null )
					{
						string strTeamAnchor = "TeamAnchor";
						string nGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[m_ClickSubstitutePlayerGuidIndex];
						// A null or "-1" GUID is passed to the bag as "1".
						if(nGuid == null)
						{
							nGuid = "1";
						}
						if(nGuid.CompareTo("-1") == 0)
						{
							nGuid = "1";
						}
						
						uiPanel.ShowVirtualBagPanel(strTeamAnchor,eCardsType.E_CARDS_PLAYER,eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER,OnLongPressLineUpSubPlayerCallBack,nGuid);
						// The team anchor is hidden while the bag is open.
						GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false,false);
					}
					SetPressObj(null);
				}
				// 弹出框界面实现
				else if( objAdd.activeSelf == false )
				{
					
					// A locked bench slot neither drags nor records a card.
					if( objLock != null && objLock.activeSelf == true )
					{
						return;			
					}
					if(objBtn != null)
					{
						playerInfo = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)]);
					}
					SetPressObj(objBtn);
				}
			}			
		}
		// Recorded for every press, including empty or locked slots.
		m_objLastSelectPlayer = objBtn;	
	}
	/// <summary>
	/// Fills the given info panel for a pressed card; it returns before showing anything when the
	/// slot holds no card.
	/// </summary>
	void OnPressPlayerUpdateProperty(GameObject objPlayer, GameObject objPropertyPanel)
	{
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>( objPlayer,"LabelGuidArrayIndex" );
		UILabel labelPlayerType = GuiMgr.GetComponentOnParent<UILabel>( objPlayer,"LabelType" );
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		PlayerCards playerInfo = null;
		string strGuid = "0";
		// Type "1" reads the starter array, anything else the bench array.
		if(labelPlayerType.text.CompareTo("1") == 0)
		{
			strGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)];
		}
		else
		{
			strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
		}
		playerInfo = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,strGuid);
		if(playerInfo == null)
		{
			return ;
		}
		
		m_objLeftOwnPlayerInforPanel.SetActive(true);
		m_objLeftSpriteLeftLight.SetActive(true);
		UILabel labelOwnName = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelOwnName");
		if(labelOwnName != null)
		{
			labelOwnName.text = playerInfo.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NAME);
		}
		
		UILabel labelPosition = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelPosition");
		if(labelPosition == null)
		{
			return;
		}
		// A starter's position comes from its formation slot through GetPlayerStationTemp; a bench
		// player's from its own GOOD_LOC.
		int nStations = 0;
		if(labelPlayerType.text.CompareTo("1") == 0)
		{
			nStations = (int)teamEntitySys.GetPlayerStationTemp(strGuid);
		}
		else
		{
			nStations = playerInfo.itfDataProperty.ToInt( (UInt32)ePlayerCardsDataProperty.GOOD_LOC);
		}
		
		// Each of the four big positions selects a fixed text; other values leave the label
		// unchanged.
		if(nStations == (int)ePlayerCardsBigStations.FORWARD)
		{
			labelPosition.text = "@{641}@";
		}
		else if(nStations == (int)ePlayerCardsBigStations.MIDFIELDER)
		{
			labelPosition.text = "@{756}@";
		}
		else if(nStations == (int)ePlayerCardsBigStations.BACKCOURT)
		{
			labelPosition.text = "@{571}@";
		}
		else if(nStations == (int)ePlayerCardsBigStations.GOALKEEPER)
		{
			labelPosition.text = "@{627}@";
		}
		
		UILabel labelAbility = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelAbility");
		// Ability is copied from the card's LabelCapacityNum, so a starter shows its slot-adjusted
		// value.
		UILabel objMiddlePlayerabilityValue = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelCapacityNum");
		if(objMiddlePlayerabilityValue != null && labelAbility != null)
		{
			labelAbility.text = objMiddlePlayerabilityValue.text;
		}
		
		UILabel labelAttack = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelAttack");
		if(labelAttack != null)
		{
			// Attack, organization, defense and keeping show the base values without a small
			// station, cut to int.
			labelAttack.text = ((int)playerInfo.GetAttackVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		
		UILabel labelOrganize = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelOrganize");
		if(labelOrganize != null)
		{
			labelOrganize.text = ((int)playerInfo.GetOrganizationVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		
		UILabel labelDefend = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelDefend");
		if(labelDefend != null)
		{
			labelDefend.text = ((int)playerInfo.GetDefendVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		
		UILabel labelGoalKeeper = GuiMgr.GetComponentOnParent<UILabel>(objPropertyPanel,"LabelGoalKeeper");
		if(labelGoalKeeper != null)
		{
			labelGoalKeeper.text = ((int)playerInfo.GetGoalkeepingVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
	}
			
	/// <summary>
	/// Fills the compare panel for the card under the pointer and colors each stat against the
	/// own-player panel: green when higher, red when lower, unchanged when equal.
	/// </summary>
	public void ShowComparePlyaerInfor(GameObject objPlayer)
	{
		// While the compare panel is shown, further calls do nothing until the close coroutine
		// clears the flag.
		if(m_bShowComparPanel == true)
		{
			return;
		}
		// The arrow is shown before any check, so it appears even when the method returns early
		// below.
		ShowComparePlayerArrow(objPlayer);
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>( objPlayer,"LabelGuidArrayIndex" );
		if(labelGuidArrayIndex == null)
		{
			return ;
		}
		UILabel labelPlayerType = GuiMgr.GetComponentOnParent<UILabel>( objPlayer,"LabelType" );
		if(labelPlayerType == null)
		{
			return ;
		}
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		PlayerCards playerInfo = null;
		string strGuid = "0";
		if(labelPlayerType.text.CompareTo("1") == 0)
		{
			strGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)];
		}
		else
		{
			strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
		}
		playerInfo = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,strGuid);
		if(playerInfo == null)
		{
			return ;
		}
		if(m_objLeftComparePlayerInforPanel != null)
		{
			m_objLeftComparePlayerInforPanel.SetActive(true);
			if(m_objLeftComparePlayerInforPanel != null)
			{
				// The panel fades in over 0.3 s.
				TweenAlpha tweenAlphaPanel = TweenAlpha.Begin(m_objLeftComparePlayerInforPanel,0.3f,1.0f);
			}
		}
		
		UILabel labelOwnName = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelOwnName");
		if(labelOwnName != null)
		{
			labelOwnName.text = playerInfo.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NAME);
		}
		
		UILabel labelPosition = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelPosition");
		if(labelPosition == null)
		{
			return;
		}
		ePlayerCardsBigStations nStations = ePlayerCardsBigStations.NONE;
		// Starters take their position from the temporary lineup, bench players from their own
		// big position.
		if(labelPlayerType.text.CompareTo("1") == 0)
		{
			nStations = teamEntitySys.GetPlayerStationTemp(strGuid);
		}
		else
		{
			nStations = (ePlayerCardsBigStations)playerInfo.itfDataProperty.ToInt( (UInt32)ePlayerCardsDataProperty.GOOD_LOC);
		}
		
		if(nStations == ePlayerCardsBigStations.FORWARD)
		{
			labelPosition.text = "@{641}@";
		}
		else if(nStations == ePlayerCardsBigStations.MIDFIELDER)
		{
			labelPosition.text = "@{756}@";
		}
		else if(nStations == ePlayerCardsBigStations.BACKCOURT)
		{
			labelPosition.text = "@{571}@";
		}
		else if(nStations == ePlayerCardsBigStations.GOALKEEPER)
		{
			labelPosition.text = "@{627}@";
		}
		
		////// 颜色
		Color colorLess = new Color( 255/255f, 5/255f, 5/255f, 255/255f);
		Color colorMore = new Color( 10/255f, 247/255f, 80/255f, 255/255f);

		
		// 比对战力值
		UILabel labelAbility = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelAbility");
		UILabel objMiddlePlayerabilityValue = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelCapacityNum");
		if(objMiddlePlayerabilityValue != null && labelAbility != null)
		{
			labelAbility.text = objMiddlePlayerabilityValue.text;
		}
		UILabel labelAbilityOwn = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftOwnPlayerInforPanel,"LabelAbility");
		if(labelAbilityOwn != null)
		{
			// int.Parse on both labels throws if either holds non-numeric text.
			if( int.Parse(labelAbility.text) > int.Parse(labelAbilityOwn.text))
			{
				labelAbility.color = colorMore;
			}
			else if( int.Parse(labelAbility.text) < int.Parse(labelAbilityOwn.text))
			{
				labelAbility.color = colorLess;
			}
		}
		
		// 比对攻击
		UILabel labelAttack = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelAttack");
		if(labelAttack != null)
		{
			labelAttack.text = ((int)playerInfo.GetAttackVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		UILabel labelAttackOwn = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftOwnPlayerInforPanel,"LabelAttack");
		if(labelAttack != null)
		{
			if( int.Parse(labelAttack.text) > int.Parse(labelAttackOwn.text))
			{
				labelAttack.color = colorMore;
			}
			else if( int.Parse(labelAttack.text) < int.Parse(labelAttackOwn.text))
			{
				labelAttack.color = colorLess;
			}
		}


		// 比对组织力
		UILabel labelOrganize = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelOrganize");
		if(labelOrganize != null)
		{
			labelOrganize.text = ((int)playerInfo.GetOrganizationVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		UILabel labelOrganizeOwn = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftOwnPlayerInforPanel,"LabelOrganize");
		if(labelOrganize != null)
		{
			if( int.Parse(labelOrganize.text) > int.Parse(labelOrganizeOwn.text))
			{
				labelOrganize.color = colorMore;
			}
			else if( int.Parse(labelOrganize.text) < int.Parse(labelOrganizeOwn.text))
			{
				labelOrganize.color = colorLess;
			}
		}
		

		// 比对防御
		UILabel labelDefend = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelDefend");
		if(labelDefend != null)
		{
			labelDefend.text = ((int)playerInfo.GetDefendVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		UILabel labelDefendOwn = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftOwnPlayerInforPanel,"LabelDefend");
		if(labelDefendOwn != null)
		{
			if( int.Parse(labelDefend.text) > int.Parse(labelDefendOwn.text))
			{
				labelDefend.color = colorMore;
			}
			else if( int.Parse(labelDefend.text) < int.Parse(labelDefendOwn.text))
			{
				labelDefend.color = colorLess;
			}
		}

		// 比对门将
		UILabel labelGoalKeeper = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftComparePlayerInforPanel,"LabelGoalKeeper");
		if(labelGoalKeeper != null)
		{
			labelGoalKeeper.text = ((int)playerInfo.GetGoalkeepingVal( ePlayerCardsSmallStations.NONE )).ToString();
		}
		UILabel labelGoalKeeperOwn = GuiMgr.GetComponentOnParent<UILabel>(m_objLeftOwnPlayerInforPanel,"LabelGoalKeeper");
		if(labelGoalKeeperOwn != null)
		{
			if( int.Parse(labelGoalKeeper.text) > int.Parse(labelGoalKeeperOwn.text))
			{
				labelGoalKeeper.color = colorMore;
			}
			else if( int.Parse(labelGoalKeeper.text) < int.Parse(labelGoalKeeperOwn.text))
			{
				labelGoalKeeper.color = colorLess;
			}
		}
		
		// Set only at the end, so an early return leaves further calls allowed.
		m_bShowComparPanel = true;
	}
	public void ShowComparePlayerArrow(GameObject objPlayer)
	{
		// Shows the compare arrow on the card and remembers the card for closing.
		GameObject objCompareArrow = GuiMgr.GetSingel().GetPanelObj(objPlayer,"ObjCompareArrow");
		if(objCompareArrow != null)
		{
			objCompareArrow.SetActive(true);
		}
		m_objComparePlayer = objPlayer;
	}
	public void CloseComparePlayerArrow(GameObject objPlayer)
	{
		// Hides the compare arrow on the given card.
		GameObject objCompareArrow = GuiMgr.GetSingel().GetPanelObj(objPlayer,"ObjCompareArrow");
		if(objCompareArrow != null)
		{
			objCompareArrow.SetActive(false);
		}
	}
	public void CloseComparePlayerInforPanel()
	{
		// Closing is deferred to the next frame through a coroutine on this panel.
		StartCoroutine(WaitCloseComparePlayerInforPanel());
	}
	/// <summary>
	/// After one frame, hides the arrow of the remembered card, fades the compare panel out over
	/// 0.3 s and allows the next compare.
	/// </summary>
	IEnumerator WaitCloseComparePlayerInforPanel()
    {
		yield return null;
		CloseComparePlayerArrow(m_objComparePlayer);
		if(m_objLeftComparePlayerInforPanel != null)
		{
			TweenAlpha tweenAlphaPanel = TweenAlpha.Begin(m_objLeftComparePlayerInforPanel,0.3f,0.0f);
		}
		m_bShowComparPanel = false;
		m_objComparePlayer = null;
	}
	/// <summary>
	/// With a card whose head texture has a name, starts a drag; with null or a card without such a
	/// texture, ends it.
	/// </summary>
	private void SetPressObj(GameObject objBtn)
	{
		if(m_objPress != null)
		{
			GameObject objHead = GuiMgr.GetSingel().GetPanelObj(objBtn,"SpriteHead");
			if(objHead != null)
			{
				UITexture objTextureHead = objHead.GetComponent<UITexture>();
				UITexture objTexturePress = m_objPress.GetComponent<UITexture>();
				// The head texture must have a non-empty name for the drag to start.
				if( objTextureHead != null && objTextureHead != null && string.IsNullOrEmpty(objTextureHead.mainTexture.name) == false)
				{
					// The proxy shows only when the card's head is active.
					m_objPress.SetActive(objHead.activeSelf);
					objBtn.GetComponent<BoxCollider>().enabled =false;
					
					
					// The copy under the proxy is what moves with the pointer; the original is
					// shrunk to 0.001 so it is hidden but keeps its place.
					GameObject objBtnClone = (GameObject)GameObject.Instantiate(objBtn);
					if(objBtnClone != null)
					{
						objBtnClone.transform.parent = m_objPress.transform;
						objBtnClone.transform.localPosition = Vector3.zero;
						objBtnClone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
					objBtn.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
					
					// The proxy's own collider is turned on while the copy's colliders are turned
					// off.
					m_objPress.GetComponent<BoxCollider>().enabled = true;
					foreach(Transform child in m_objPress.transform)
					{
						BoxCollider boxCollider = child.GetComponent<BoxCollider>();
						boxCollider.enabled = false;
					}
					m_bPressed = true;
					return;
				}
			}
			// Ending the drag destroys the copy, hides the proxy and parks it off-screen.
			GuiMgr.GetSingel().DestroyAllChild(m_objPress);
			m_objPress.SetActive(false);
			m_objPress.transform.localPosition = new Vector3(10000,10000,-10);
			m_bPressed = false;
		}
	}
	
	/// <summary>
	/// 长按阵容替补回调函数
	/// </summary>
	public void OnLongPressLineUpPlayerCallBack(string srcGuid,string desGuid, eVirtualBagPanelOpenEvent openEvent)
	{
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		if(teamEntitySys != null && bag != null)
		{
			for(int i = 0; i != teamEntitySys.itfArryLineUpPlayerTemp.Length; i++)
			{
				if(teamEntitySys.itfArryLineUpPlayerTemp[i].CompareTo(srcGuid) == 0)
				{
					teamEntitySys.itfArryLineUpPlayerTemp[i] = desGuid;
					// The refresh marks the new card with state 2, the value used here for
					// starters.
					UpdateLineUpPlayerProperty(i);
					
					Cards theOldCard = bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, srcGuid );
					if(theOldCard == null)
					{
						return ;
					}
					// The replaced card gets state 0, while bench cards get 1 in
					// UpdateSubstitutePlayerProperty.
					theOldCard.itfBaseProperty.SetProperty<int>((UInt32)eCardsBaseProperty.PlayerCradsState, 0);
					PlayerCards theNewCard = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, desGuid );
					
					if(theNewCard == null)
					{
						return ;
					}

					// The new card is flagged so its ability values are recomputed, and its skill
					// combination percentages are cleared.
					theNewCard.itfAbilityValChange = true;
					theNewCard.itfArrySkillCombAdditionPercent = null ;
					
					// Saved and temporary player states are both updated; a missing old or new
					// card returns before this point.
					teamEntitySys.UpdatePlyaerState();
					teamEntitySys.UpdatePlyaerTempState();
					break;
				}
			}
		}
	}
	/// <summary>
	/// 长按阵容替补回调函数
	/// </summary>
	public void OnLongPressLineUpSubPlayerCallBack(string srcGuid,string desGuid, eVirtualBagPanelOpenEvent openEvent)
	{
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		if(teamEntitySys != null && bag != null)
		{
			if( srcGuid.CompareTo("0") != 0)
			{
				for(int i = 0; i != teamEntitySys.itfArryLineUpSubstitutePlayerTemp.Length; i++)
				{
					if(teamEntitySys.itfArryLineUpSubstitutePlayerTemp[i].CompareTo(srcGuid) == 0)
					{
						teamEntitySys.itfArryLineUpSubstitutePlayerTemp[i] = desGuid;
						// The refresh marks the new card with state 1.
						UpdateSubstitutePlayerProperty(i);
						Cards theOldCard = bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, srcGuid );
						if(theOldCard == null)
						{
							return ;
						}
						theOldCard.itfBaseProperty.SetProperty<int>((UInt32)eCardsBaseProperty.PlayerCradsState, 0);
						PlayerCards theNewCard = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, desGuid );
						if(theNewCard == null)
						{
							return ;
						}

						theNewCard.itfAbilityValChange = true;
						theNewCard.itfArrySkillCombAdditionPercent = null ;

						teamEntitySys.UpdatePlyaerState();
						teamEntitySys.UpdatePlyaerTempState();
						break;
					}
				}
			}
			else if( srcGuid.CompareTo("0") == 0)
			{
				// For an empty slot the player is added only while the temporary bench is not
				// full.
				if(teamEntitySys.isSubstitutePlayerNotFullTemp())
				{
					teamEntitySys.AddSubstitutePlayer(desGuid);
				}
			}
		}
	}
	/// <summary>
	/// 刷新阵容坑位球员信息
	/// </summary>
	/// <param name="index"></param>
	public void UpdateLineUpPlayerProperty(int index)
	{
		UITexture objHead = GuiMgr.GetComponentOnParent<UITexture>(m_arryLineUpBlock[index],"SpriteHead");
		UISprite objPos = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index],"SpriteGreen");
		UILabel objPosLable = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelPosName");
		UILabel objName = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelName");
		UILabel objNation = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelClub");
		UILabel objClub = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelNation");
		UILabel objAbilityValue = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelCapacityNum");
		UILabel objAttackValue = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelAttack");
		UILabel objOrganizationValue = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelOrganize");
		UILabel objDefendValue = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelDefend");
		UISprite objBackGround = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index],"Background");
		UISlider objStar = GuiMgr.GetComponentOnParent<UISlider>(m_arryLineUpBlock[index],"Progress Bar");
		
		UISprite objSpriteNameBack = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index],"SpriteNameBack");
		UISprite objSpriteStarBack = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "SpriteStarBack");
		UILabel labelEvolutionValue = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "EvolutionValue");


		m_arryLineUpBlock[index].SetActive(true);
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		Cards cards = (Cards)bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER, teamEntitySys.itfArryLineUpPlayerTemp[index] );
		if(cards == null)
		{
			return ;
		}
		// State 2 marks a card as a starter.
		cards.itfBaseProperty.SetProperty<int>((UInt32)eCardsBaseProperty.PlayerCradsState, 2);
		
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index],"LabelGuidArrayIndex");
		// Index written for the press and release handlers.
		labelGuidArrayIndex.text = index.ToString();
		GuiMgr.SetPlayerHeadTexture(ref objHead, cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.PIC) );
		
		// These base stats are overwritten by UpdateAbilityVal below with the slot-specific
		// values.
		objAttackValue.text = ((int)((PlayerCards)cards).GetAttackVal( ePlayerCardsSmallStations.NONE )).ToString();
		objDefendValue.text = ((int)((PlayerCards)cards).GetDefendVal( ePlayerCardsSmallStations.NONE )).ToString();
		objOrganizationValue.text = ((int)((PlayerCards)cards).GetOrganizationVal( ePlayerCardsSmallStations.NONE )).ToString();

		UpdatePlayerPosPicAndPosName(objPos,objPosLable,cards);

		objName.text = cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NAME);
		// LabelClub shows CLUB and LabelNation shows NATION.
		objNation.text = cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.CLUB);
		objClub.text = cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NATION);
		
		GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref objBackGround,ref cards );
		// Requires arrayStrAllSmallPos[index] to be filled by UpdateLineUpPanel; it sets the
		// ability label and the slot-specific stats.
		UpdateAbilityVal(index,cards,m_arryLineUpBlock[index]);

		
		UpdateNameAndStarSmallBack(objSpriteNameBack,objSpriteStarBack,cards);
		objStar.sliderValue = cards.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;

		// Shows "+N" for the advance count and nothing when it is 0.
		labelEvolutionValue.text = "+" + cards.itfBaseProperty.ToInt((UInt32)eCardsBaseProperty.ADVANCED_NUM).ToString();

		if(labelEvolutionValue.text == "+0")
		{
			labelEvolutionValue.text = string.Empty;
		}

	}
	/// <summary>
	/// 刷新替补坑位球员信息
	/// </summary>
	/// <param name="index"></param>
	public void UpdateSubstitutePlayerProperty(int index)
	{
		UISprite objSpriteBackGround = GuiMgr.GetComponentOnParent<UISprite>(m_objArrySubstitute[index],"StarBackground");
		GameObject objAdd = GuiMgr.GetSingel().GetPanelObj(m_objArrySubstitute[index],"LabelAdd");
		GameObject objPlayerPanel = GuiMgr.GetSingel().GetPanelObj(m_objArrySubstitute[index],"SubstitutePlayer");
		UITexture objSpriteHead = GuiMgr.GetComponentOnParent<UITexture>(m_objArrySubstitute[index],"SpriteHead");
		UILabel objLabelName = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelName");
		UILabel objLabelClub = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelClub");
		UILabel objLabelNation = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelNation");
		UILabel objLabelAblity = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelCapacityNum");
		UILabel objLabelAttack = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelAttack");
		UILabel objLabelOrganize = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelOrganize");
		UILabel objLabelDefend = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelDefend");
		UISlider objSpriteStar = GuiMgr.GetComponentOnParent<UISlider>(m_objArrySubstitute[index],"Progress Bar");
		UISprite objSpriteIcon = GuiMgr.GetComponentOnParent<UISprite>(m_objArrySubstitute[index],"SpriteBack");
		UISprite objSpriteNameBack = GuiMgr.GetComponentOnParent<UISprite>(m_objArrySubstitute[index], "SpriteNameBack");
		UISprite objSpriteStarBack = GuiMgr.GetComponentOnParent<UISprite>(m_objArrySubstitute[index], "SpriteStarBack");
		UILabel labelEvolutionValue = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index], "EvolutionValue");
		UILabel objLabelPosName = GuiMgr.GetComponentOnParent<UILabel>(m_objArrySubstitute[index],"LabelPosName");
		UISprite objSpriteGreen = GuiMgr.GetComponentOnParent<UISprite>(m_objArrySubstitute[index],"SpriteGreen");
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		Cards cards = (Cards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,teamEntitySys.itfArryLineUpSubstitutePlayerTemp[index]);
		GameObject objLock = GuiMgr.GetSingel().GetPanelObj(m_objArrySubstitute[index],"SpriteLock");
		if(cards == null)
		{
			// 开启3位替补
			if( index == 7 || index == 8 )
			{
				MallEntitySys mall = (MallEntitySys)factory.GetSystem(EntitySystemType.EST_MALL);
				if(mall == null)
				{
					return;
				}
				
				tagVipInfo vipinfo = mall.getCurVipInfo();
				
				if(vipinfo != null && vipinfo.vipLevl >= 3)
				{
					objAdd.SetActive(true);
					if( objLock != null)
					{
						objLock.SetActive(false);
					}
				}
				else
				{
					objAdd.SetActive(false);
					if( objLock != null)
					{
						objLock.SetActive(true);
					}
				}
				objPlayerPanel.SetActive(false);
			}
			else
			{
				// Other empty slots show the add button and hide the player panel.
				objAdd.SetActive(true);
				objPlayerPanel.SetActive(false);
			}
		}
		if(cards != null)
		{				
			// State 1 marks a card as a bench player.
			cards.itfBaseProperty.SetProperty<int>((UInt32)eCardsBaseProperty.PlayerCradsState, 1);
			GuiMgr.SetPlayerHeadTexture(ref objSpriteHead,cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.PIC) );
			
			objLabelName.text = cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NAME);
			objLabelClub.text = cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.CLUB);
			objLabelNation.text = cards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NATION);
			objLabelAblity.text = ((PlayerCards)cards).GetAbilityVal( ePlayerCardsSmallStations.NONE ).ToString();
			objLabelAttack.text = ((int)((PlayerCards)cards).GetAttackVal( ePlayerCardsSmallStations.NONE )).ToString();
			objLabelDefend.text = ((int)((PlayerCards)cards).GetDefendVal( ePlayerCardsSmallStations.NONE )).ToString();
			objLabelOrganize.text = ((int)((PlayerCards)cards).GetOrganizationVal( ePlayerCardsSmallStations.NONE )).ToString();
			objSpriteStar.sliderValue = cards.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;
			
			GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref objSpriteBackGround,ref cards );
			// 显示/取代添加
			objSpriteBackGround.gameObject.SetActive(true);
			if( objSpriteIcon != null)
			{
				// The back sprite is "tou_" plus the integer star level.
				objSpriteIcon.spriteName = "tou_" + cards.itfDataProperty.ToInt((UInt32)ePlayerCardsDataProperty.STAR_LEVEL).ToString();
			}	
			UpdatePlayerPosPicAndPosName(objSpriteGreen,objLabelPosName,cards);
			
			// A filled slot hides the add button and the lock.
			objAdd.SetActive(false);
			objPlayerPanel.SetActive(true);
			if(objLock != null)
			{
				objLock.SetActive(false);
			}
		
			UpdateNameAndStarSmallBack(objSpriteNameBack,objSpriteStarBack,cards);
			// Evolution is shown as "+N", and cleared when it reads "+0".
			labelEvolutionValue.text = "+" + cards.itfBaseProperty.ToFloat((UInt32)eCardsBaseProperty.ADVANCED_NUM).ToString();
			if(labelEvolutionValue.text == "+0")
			{
				labelEvolutionValue.text = string.Empty;
			}
			
		}
	}
	/// <summary>
	/// 刷新能力值
	/// </summary>
	/// <param name="nGuidIndex"></param>
	/// <param name="playercards"></param>
	/// <param name="objPlayer"></param>
	public void UpdateAbilityVal(int nGuidIndex,Cards playercards,GameObject objPlayer)
	{
		// Requires UpdateLineUpPanel to have filled this slot; a slot's small positions are
		// separated by commas, e.g. "3,5".
		string[] strArraySmallPos = arrayStrAllSmallPos[nGuidIndex].Split(",".ToCharArray());
		string strPlayerType = ((PlayerCards)playercards).itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.GOOD_LOC);

		UISprite objSpriteIcon = GuiMgr.GetComponentOnParent<UISprite>(objPlayer,"PosIcon");
		if(objSpriteIcon != null)
		{
			// The position icon follows the card's GOOD_LOC: 1 to 4 give cardtype1 to cardtype4.
			if(int.Parse(strPlayerType) == 1)
			{
				objSpriteIcon.spriteName = "cardtype1";
			}
			else if(int.Parse(strPlayerType) == 2)
			{
				objSpriteIcon.spriteName = "cardtype2";
			}
			else if(int.Parse(strPlayerType) == 3)
			{
				objSpriteIcon.spriteName = "cardtype3";
			}
			else if(int.Parse(strPlayerType) == 4)
			{
				objSpriteIcon.spriteName = "cardtype4";
			}
		}
		
		string strSamall = ((PlayerCards)playercards).itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.SMALL_LOC);
		
		string strSmallPos = string.Empty;
		bool bFind = false;
		//存在命小命中
		
		for(int i = 0; i != strArraySmallPos.Length; i++)
		{
			if(strSamall.Equals( strArraySmallPos[i] ) == true)
			{
				bFind = true;
				break;
			}
		}
		int ability = ((PlayerCards)playercards).GetAbilityVal( ePlayerCardsSmallStations.NONE );
		
		int stationAbility = 0;
		int attack = 0;
		int defend = 0;
		int organization = 0;
		
		// Without a match, slot code 1 to 4 selects the QIANGDIANSTRIKER, MIDFIELDER, LINEBACKER
		// or GOALKEEPER station for all four values.
		if( bFind == false )
		{
			if(arrayIntPlayerPos[nGuidIndex] == 1)
			{
				stationAbility = ((PlayerCards)playercards).GetAbilityVal( ePlayerCardsSmallStations.QIANGDIANSTRIKER );
				attack = ( int )((PlayerCards)playercards).GetAttackVal( ePlayerCardsSmallStations.QIANGDIANSTRIKER );
				defend = ( int )((PlayerCards)playercards).GetDefendVal( ePlayerCardsSmallStations.QIANGDIANSTRIKER );
				organization = ( int )((PlayerCards)playercards).GetOrganizationVal( ePlayerCardsSmallStations.QIANGDIANSTRIKER );
			}
			else if(arrayIntPlayerPos[nGuidIndex] == 2)
			{
				stationAbility = ((PlayerCards)playercards).GetAbilityVal( ePlayerCardsSmallStations.MIDFIELDER );
				attack = ( int )((PlayerCards)playercards).GetAttackVal( ePlayerCardsSmallStations.MIDFIELDER );
				defend = ( int )((PlayerCards)playercards).GetDefendVal( ePlayerCardsSmallStations.MIDFIELDER );
				organization = ( int )((PlayerCards)playercards).GetOrganizationVal( ePlayerCardsSmallStations.MIDFIELDER );
			}
			else if(arrayIntPlayerPos[nGuidIndex] == 3)
			{
				stationAbility = ((PlayerCards)playercards).GetAbilityVal( ePlayerCardsSmallStations.LINEBACKER );
				attack = ( int )((PlayerCards)playercards).GetAttackVal( ePlayerCardsSmallStations.LINEBACKER );
				defend = ( int )((PlayerCards)playercards).GetDefendVal( ePlayerCardsSmallStations.LINEBACKER );
				organization = ( int )((PlayerCards)playercards).GetOrganizationVal( ePlayerCardsSmallStations.LINEBACKER );
			}
			else if(arrayIntPlayerPos[nGuidIndex] == 4)
			{
				stationAbility = ((PlayerCards)playercards).GetAbilityVal( ePlayerCardsSmallStations.GOALKEEPER );
				attack = ( int )((PlayerCards)playercards).GetAttackVal( ePlayerCardsSmallStations.GOALKEEPER );
				defend = ( int )((PlayerCards)playercards).GetDefendVal( ePlayerCardsSmallStations.GOALKEEPER );
				organization = ( int )((PlayerCards)playercards).GetOrganizationVal( ePlayerCardsSmallStations.GOALKEEPER );
			}
		}
		
		UILabel labelAbilityVal = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelCapacityNum");
		UILabel labelAttack = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelAttack");
		UILabel labelDefend = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelDefend");
		UILabel labelOrganize = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelOrganize");
		if( labelAbilityVal == null || labelAttack == null || labelDefend == null || labelOrganize == null )
		{
			return;
		}
		Color colorLess = new Color( 255/255f, 5/255f, 5/255f, 255/255f);
		// The ability label is reset to white before the check below.
		labelAbilityVal.color = new Color(1.0f,1.0f,1.0f,1.0f);
		// Red only when the card's big position differs from the slot's, its small position did
		// not match, and the station ability is below its base ability.
		if(int.Parse(strPlayerType) != arrayIntPlayerPos[nGuidIndex] && 
			bFind == false &&
			stationAbility < ability)
		{
			labelAbilityVal.color = colorLess;
		}
		if(bFind)
		{
			labelAbilityVal.text = ability.ToString();
			// On a match, SMALL_LOC is parsed as the small station enum value.
			labelAttack.text = ((int)((PlayerCards)playercards).GetAttackVal( (ePlayerCardsSmallStations)( int.Parse(strSamall) ) )).ToString();
			labelDefend.text = ((int)((PlayerCards)playercards).GetDefendVal( (ePlayerCardsSmallStations)( int.Parse(strSamall) ) )).ToString();
			labelOrganize.text = ((int)((PlayerCards)playercards).GetOrganizationVal( (ePlayerCardsSmallStations)( int.Parse(strSamall) ) )).ToString();
		}
		else
		{
			labelAbilityVal.text = stationAbility.ToString();
			labelAttack.text = (attack).ToString();
			labelDefend.text = (defend).ToString();
			labelOrganize.text = (organization).ToString();
		}
	}
	/// <summary>
	/// Rebuilds the middle card list with one item per starter temp GUID, numbered from 1.
	/// </summary>
	public void ResetLinUpMiddleCardScrollView()
	{
		UIScorllViewEx uiScorllView = null;
		uiScorllView = this.m_uiMiddleCardScorllView;

		uiScorllView.ClearAllItem();
		
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		
		// Numbering starts at 1 because AddMiddleCardItem starts a new page when the number gives
		// remainder 1.
		int nIndex = 1;
		for(int i = 0; i != teamEntitySys.itfArryLineUpPlayerTemp.Length; i++)
		{
			this.AddMiddleCardItem(nIndex++,uiScorllView,teamEntitySys.itfArryLineUpPlayerTemp[i]);
		}
		uiScorllView.LayOut();
	}
	
	/// <summary>
	/// Adds item nIndex to the page it belongs to, creating the page when needed. Example with
	/// three per page: item 5 goes to MiddleCardPage2 ((5-1)/3+1), and items 1, 4, 7, 10 create
	/// their pages.
	/// </summary>
	public void AddMiddleCardItem(int nIndex,UIScorllViewEx uiScorllView,string nGuid)
	{
		GameObject objPageTemp = null;
		int nPageIndex = ((nIndex-1)/m_nMaxNumOfMiddleCardPage)+1;
		string strPageName = "MiddleCardPage" + nPageIndex.ToString();
		if( nIndex%m_nMaxNumOfMiddleCardPage == 1 )
		{
			objPageTemp = (GameObject)GameObject.Instantiate(m_objMiddleCardPageTemp);
			objPageTemp.name = strPageName;
			objPageTemp.SetActive(true);
			uiScorllView.AddItem(objPageTemp);
		}
		// Items that do not start a page find it by name under the scroll view.
		if( objPageTemp == null )
		{
			objPageTemp = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject,strPageName);
		}
		if( objPageTemp == null )
		{
			return ;
		}
		
		GameObject objMiddleCardItemTemp = (GameObject)GameObject.Instantiate(m_objMiddleCardItemTemp);
		if(objMiddleCardItemTemp != null)
		{	
			// Named Player plus the item number, placed under the page's grid, which is flagged to
			// reposition.
			objMiddleCardItemTemp.name = "Player" + nIndex.ToString();		
			objMiddleCardItemTemp.SetActive(true);
			UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPageTemp,"GridPage");
			if(uiGrid != null)
			{
				objMiddleCardItemTemp.transform.parent = uiGrid.gameObject.transform;
				objMiddleCardItemTemp.transform.localScale = Vector3.one;
				objMiddleCardItemTemp.transform.localPosition = Vector3.zero;
				uiGrid.repositionNow = true;
			}
			UpdateMiddleCardPropert(nIndex,objMiddleCardItemTemp,nGuid);
		}
	}
	/// <summary>
	/// Fills a middle card from the player card with that GUID: head, star background and bar,
	/// club, nation, level, experience, position and equipment.
	/// </summary>
	public void UpdateMiddleCardPropert(int nIndex,GameObject objItem,string nGuid)
	{
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}

		UITexture objSpriteHead = GuiMgr.GetComponentOnParent<UITexture>(objItem,"SpriteHead");
		UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelName");
		UILabel labelClub = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelClub");
		UILabel labelCountry = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelNation");
		UILabel labelLevel = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelLevel");
		UILabel labelExp = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelCurrentExp");
		UILabel labelTotalExp = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelTotalExp");
		UILabel labckIndex = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelExp");
		UISlider objStar = GuiMgr.GetComponentOnParent<UISlider>(objItem,"Progress Bar");
		UISlider objLevel = GuiMgr.GetComponentOnParent<UISlider>(objItem,"PlayerCurrentExp");
		UISprite objBackgroundStar = GuiMgr.GetComponentOnParent<UISprite>(objItem,"SpriteBackgroundStar");
		
		
		UILabel labelPosName = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelPosName");
		UISprite objSpritePos = GuiMgr.GetComponentOnParent<UISprite>(objItem,"SpriteGreen");
						
		PlayerCards playercardsinfo = (PlayerCards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, nGuid);
		labelName.text = playercardsinfo.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NAME);
		
		GuiMgr.SetPlayerHalfTexture(ref objSpriteHead,playercardsinfo.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.PIC) );
		
		Cards cards = (Cards)bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER, nGuid );
		
		GuiMgr.SetPlayerCardsStarLevelBg(ref objBackgroundStar,ref cards );
		
		objStar.sliderValue = playercardsinfo.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5 ;
		labelClub.text = playercardsinfo.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.CLUB);
		
		labelCountry.text = playercardsinfo.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NATION);
		
		labelLevel.text = playercardsinfo.GetLevel().ToString();
		labelExp.text = playercardsinfo.itfBaseProperty.ToString((UInt32)eCardsBaseProperty.EXP);
		// 根据策划案
		labelTotalExp.text = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetMinExp(eCardsType.E_CARDS_PLAYER, playercardsinfo.GetLevel()+1, playercardsinfo.itfDataProperty.ToInt( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) ).ToString();
		objLevel.sliderValue = float.Parse(labelExp.text) / float.Parse(labelTotalExp.text);
		labckIndex.text = (labelExp.text) + "/" + (labelTotalExp.text);
		// 修改站位
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// Position comes from the temporary formation slot, not from the card's own GOOD_LOC.
		ePlayerCardsBigStations BigStations = teamEntitySys.GetPlayerStationTemp(nGuid);
		if(BigStations == ePlayerCardsBigStations.FORWARD)
		{
			labelPosName.text = "@{996}@";
			objSpritePos.spriteName = "cardtype1";
		}
		else if(BigStations == ePlayerCardsBigStations.MIDFIELDER)
		{
			labelPosName.text = "@{997}@";
			objSpritePos.spriteName = "cardtype2";
		}
		else if(BigStations == ePlayerCardsBigStations.BACKCOURT)
		{
			labelPosName.text = "@{998}@";
			objSpritePos.spriteName = "cardtype3";
		}
		else if(BigStations == ePlayerCardsBigStations.GOALKEEPER)
		{
			labelPosName.text = "@{999}@";
			objSpritePos.spriteName = "cardtype4";
		}
		// 更新装备
		UITexture equipClothes = GuiMgr.GetComponentOnParent<UITexture>(objItem,"SpriteEquipCloth");
		UITexture equipShoes = GuiMgr.GetComponentOnParent<UITexture>(objItem,"SpriteEquipShoes");
		UITexture teamIcon= GuiMgr.GetComponentOnParent<UITexture>(objItem,"SpriteTeamIcon");
		// Equipment icons are skipped when any of the three widgets is missing.
		if( equipClothes == null || teamIcon == null || equipShoes == null )
		{
			return;
		}
		// A GUID of "0" means nothing is equipped, and the icon keeps its state from the template.
		if(playercardsinfo.itfEquipClothesGUID.CompareTo("0") != 0)
		{
			equipClothes.gameObject.SetActive(true);
			Cards equipCloth2 = (Cards)bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_EQUIP, playercardsinfo.itfEquipClothesGUID);
			GuiMgr.SetEquipTexture(ref equipClothes, equipCloth2.itfDataProperty.ToString(0));
		}
		if(playercardsinfo.itfEquipShoesGUID.CompareTo("0") != 0)
		{
			equipShoes.gameObject.SetActive(true);
			Cards equipShoes2 = (Cards)bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_EQUIP, playercardsinfo.itfEquipShoesGUID);
			GuiMgr.SetEquipTexture(ref equipShoes, equipShoes2.itfDataProperty.ToString(0));
		}
		if(playercardsinfo.itfTeamIconGUID .CompareTo("0") != 0)
		{
			teamIcon.gameObject.SetActive(true);
			Cards teamIcon2 = (Cards)bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_TEAMICON, playercardsinfo.itfTeamIconGUID);
			GuiMgr.SetTeamIconTexture(ref teamIcon, teamIcon2.itfDataProperty.ToString(0));
		}
	}
	/// <summary>
	/// Turns a grid cell number into a local offset on a grid 41 cells wide, 20 units per cell,
	/// rows going down from y = 30. The loop gives x = n % 41 and y = n / 41; cell 45 gives (80,
	/// 10, -1).
	/// </summary>
	public Vector3 GetGirdPos(int nIndex)
	{
		int nMax = 41;
		float xSteps = 20.0f;
        float ySteps = 20.0f;
		int x = 0;				// set x coord
		int y = 0;				// set rank coord

		for(int i = 0; i < nIndex; i++)				// iterate
		{
			// The nMax > 0 test keeps the row wrap from applying when nMax is zero or negative.
			if(++x >= nMax && nMax > 0)
			{		// set the postion
				x = 0;
				y++;
			}
		}
        return new Vector3(xSteps * x, -ySteps * y + 30, -1);
	}
	
	/// <summary>
	/// Opens the advance panel for the player shown in the popup, with TeamAnchor as the panel to
	/// return to.
	/// </summary>
	private void OnAdvanClick(GameObject btn)
	{
		Entity factory = Global.GetMainPlayer();
		if(factory != null)
		{
			UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelGuidArrayIndex");
			BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
			string strGuid = "0";
			
			UILabel labelPlayerType = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelPlayerType");
			
			TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
			if(teamEntitySys != null)
			{
				// The popup's type and index labels, copied from the clicked card, pick the
				// starter or bench GUID.
				if(labelPlayerType.text.CompareTo("1") == 0)
				{
					strGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)];
				}
				else if(labelPlayerType.text.CompareTo("0") == 0)
				{
					strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
				}
			}
			AdvancedEntitySys adv = (AdvancedEntitySys)factory.GetSystem(EntitySystemType.EST_ADVANCED);
			if(adv == null)
			{
				return;
			}

			// With neither type matched, the GUID stays "0" and the panel opens only if a card is
			// found.
			Cards playerInfo = (Cards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,strGuid);
			
			if(playerInfo != null)
			{
				adv.ShowAdvancedPanel(true, playerInfo, "TeamAnchor");
			}
		}
	}
	
	/// <summary>
	/// Removes the title event handler when the panel is destroyed before the event fired.
	/// </summary>
	void OnDestroy()
    {
		Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL ,new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }
	
	/// <summary>
	/// After a reconnect, closes the popup and rebuilds the lineup from the saved formation id, the
	/// bench, and the tactics lists if that view is open.
	/// </summary>
	public override void OnReConnection()
	{
		if(m_objPopPanel.activeSelf == true)
		{
			OnClosePopPanelBtnClick();
		}
		
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// Uses the saved id, which UpdateLineUpPanel also writes as the temporary id.
		UpdateLineUpPanel( (uint)teamEntitySys.getLineUpId() );
		UpdateSubstitutePlayer();
		if( this.m_objTacticsPanel.activeSelf == true)
		{
			// InitTacticsPanel rebuilds all tactics lists from the team system's current choices.
			InitTacticsPanel();
		}
	}
	/// <summary>
	/// Sets a card's name and star strips: a positive SPECIAL_STAR gives "ka_6s"/"ka_6x", otherwise
	/// the star level is used, e.g. 4 stars give "ka_4s"/"ka_4x". Nothing changes when any argument
	/// is null.
	/// </summary>
	public void UpdateNameAndStarSmallBack(UISprite spriteNameBack, UISprite spriteStarBack, Cards cards)
	{
		if( spriteNameBack != null && spriteStarBack != null && cards != null)
		{
			int nByte = cards.itfDataProperty.ToInt((UInt32)ePlayerCardsDataProperty.SPECIAL_STAR);
			if( nByte > 0)
			{
				spriteNameBack.spriteName = "ka_6s";
				spriteStarBack.spriteName = "ka_6x";
			}
			else
			{
				int nLevel = cards.itfDataProperty.ToInt((UInt32)ePlayerCardsDataProperty.STAR_LEVEL);
				spriteNameBack.spriteName = "ka_" + nLevel.ToString() + "s";
				spriteStarBack.spriteName = "ka_" + nLevel.ToString() + "x";
			}
		}
	}
	/// <summary>
	/// Sets the position text and icon from GOOD_LOC 1 to 4; other values leave both unchanged. All
	/// arguments must be non-null.
	/// </summary>
	public void UpdatePlayerPosPicAndPosName(UISprite SpritePos,UILabel LabelPos,Cards cards)
	{
		int namePlayerType = cards.itfDataProperty.ToInt((UInt32)ePlayerCardsDataProperty.GOOD_LOC );
		if( namePlayerType == 1 )
		{
			LabelPos.text = "@{996}@";
			SpritePos.spriteName = "cardtype1";
		}
		else if( namePlayerType == 2 )
		{
			LabelPos.text = "@{997}@";
			SpritePos.spriteName = "cardtype2";
		}
		else if( namePlayerType == 3 )
		{
			LabelPos.text = "@{998}@";
			SpritePos.spriteName = "cardtype3";
		}
		else if( namePlayerType == 4 )
		{
			LabelPos.text = "@{999}@";
			SpritePos.spriteName = "cardtype4";
		}
	}
	
	/// <summary>
	/// Fills the popup for a card and stores the card's slot index and type in the popup's hidden
	/// labels, which the popup buttons read later.
	/// </summary>
	private void OnPopPanelShowUpdateInfor(GameObject objPlayer,GameObject objPopPanel)
	{
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelGuidArrayIndex");
		UILabel labGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(objPopPanel,"LabelGuidArrayIndex");
		if( labelGuidArrayIndex != null && labGuidArrayIndex != null )
		{
			labGuidArrayIndex.text = labelGuidArrayIndex.text;
		}
		
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return;
		}
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		if(bag == null)
		{
			return;
		}
		Cards pCards = null;
		UILabel labelType = GuiMgr.GetComponentOnParent<UILabel>(objPlayer,"LabelType");
		UILabel labPlayerType = GuiMgr.GetComponentOnParent<UILabel>(objPopPanel,"LabelPlayerType");
		// The popup's type label is copied before the card lookup, so the buttons know starter or
		// bench even if no card is found.
		if( labelType != null && labPlayerType != null )
		{
			labPlayerType.text = labelType.text;
			if(labelType.text.CompareTo("1") == 0)
			{
				pCards = bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER, teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)] );
			}
			else
			{
				pCards = bag.itfCardsMgr.GetCards( eCardsType.E_CARDS_PLAYER, teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)] );
			}
		}
		if(pCards == null)
		{
			return ;
		}
		
		
		// 赋值卡牌信息
		GameObject objPlayerCardTemp = GuiMgr.GetSingel().GetPanelObj(objPopPanel,"PlayerCardTemp");
		if( objPlayerCardTemp != null )
		{
			// The previous card entity clone is destroyed before a new one is created with the
			// same name.
			GameObject prePlayerCardPreClone = GuiMgr.GetSingel().GetPanelObj(objPopPanel,"PlayerCardClone");
			if(prePlayerCardPreClone != null)
			{
				Destroy( prePlayerCardPreClone );
			}
			GameObject objPlayerCardClone = GuiMgr.GetSingel().CreateCardEntity(pCards);
			if(objPlayerCardClone == null)
			{
				return ;
			}
			objPlayerCardClone.name = "PlayerCardClone";
			objPlayerCardClone.transform.parent = objPlayerCardTemp.transform;
			objPlayerCardClone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			objPlayerCardClone.transform.localRotation = new Quaternion(0.0f,0.0f,0.0f,0.0f);
			// The clone sits 4 units in front of its parent at z -4.
			objPlayerCardClone.transform.localPosition = new Vector3(0.0f,0.0f,-4.0f);
		}
		// 替换球员头像
		UITexture spritePlayerHeadPic = GuiMgr.GetComponentOnParent<UITexture>(objPopPanel,"SpriteHead");
		if( spritePlayerHeadPic != null )
		{
			GuiMgr.SetPlayerHalfTexture(ref spritePlayerHeadPic, pCards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.PIC) );
		}
		// 替换球员站位
		UISprite spritePlayerPosPic = GuiMgr.GetComponentOnParent<UISprite>( objPopPanel,"SpriteGreen" );
		UILabel labelPosName = GuiMgr.GetComponentOnParent<UILabel>( objPopPanel,"LabelPosName" );
		if( spritePlayerPosPic != null && labelPosName != null )
		{
			UpdatePlayerPosPicAndPosName(spritePlayerPosPic,labelPosName,pCards);
		}
		// 球员名
		UILabel playerName = GuiMgr.GetComponentOnParent<UILabel>( objPopPanel,"LabelName" );
		if(playerName !=null )
		{
			playerName.text = pCards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.NAME);
		}
		// 球队名
		UILabel playerFrom = GuiMgr.GetComponentOnParent<UILabel>( objPopPanel,"LabelClub" );
		if(playerFrom!=null)
		{
			playerFrom.text = pCards.itfDataProperty.ToString((UInt32)ePlayerCardsDataProperty.CLUB);
		}
		// 战力值
		UILabel playerCba = GuiMgr.GetComponentOnParent<UILabel>( objPopPanel,"LabelCapacityNum" );
		if(playerCba!= null )
		{
			playerCba.text = ((PlayerCards)pCards).GetAbilityVal( ePlayerCardsSmallStations.NONE ).ToString();
		}
		// 替换背景
		UISprite playerBackGround = GuiMgr.GetComponentOnParent<UISprite>( objPopPanel,"Background" );
		if(playerBackGround!=null)
		{
			GuiMgr.SetTeamPanelPlayerCardsStarLevelBg(ref playerBackGround,ref pCards);
		}
		// 等级
		UISlider playerStar = GuiMgr.GetComponentOnParent<UISlider>( objPopPanel,"Progress Bar" );
		if(playerStar != null)
		{
			playerStar.sliderValue = pCards.itfDataProperty.ToFloat( (UInt32)ePlayerCardsDataProperty.STAR_LEVEL ) / 5;
		}
		// 阵容下阵是否出现删除
		GameObject objDeleteButton = GuiMgr.GetSingel().GetPanelObj(objPopPanel,"DeleteButton");
		if( objDeleteButton != null )
		{
			// Only bench players get the delete button.
			if( labelType.text.CompareTo("1") == 0)
			{
				objDeleteButton.SetActive(false);
			}
			else
			{
				objDeleteButton.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Closes the popup and its back collider.
	/// </summary>
	private void OnClosePopPanelBtnClick()
	{
		m_objPopPanel.SetActive(false);
		m_objSpritePopPanelBackCollider.SetActive(false);
	}
	private void OnOneKeyChangeBtnClick()
	{
		
	}
	/// <summary>
	/// Closes the popup, swaps the team anchor for the big card view, and passes the starter or
	/// bench replacement callback that matches the stored slot type.
	/// </summary>
	private void OnShowDetalDataBtnClick()
	{
		m_objPopPanel.SetActive(false);
		m_objSpritePopPanelBackCollider.SetActive(false);
		
		GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false);
		GameObject objBigCardAnchor = GuiMgr.GetSingel().ShowPanelObj("BigCardAnchor",true);

		Entity factory = Global.GetMainPlayer();
		// 取得背包系统
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		
		string strGuid = "0";
		UILabel labelPlayerType = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelPlayerType");
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelGuidArrayIndex");
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys != null)
		{
			if(labelPlayerType.text.CompareTo("1") == 0)
			{
				strGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)];
			}
			else if(labelPlayerType.text.CompareTo("0") == 0)
			{
				strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
			}
		}
		Cards cards = (Cards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,strGuid);
		if(objBigCardAnchor != null)
		{
			BigCardPanel uiPanel = GuiMgr.GetComponentOnParent<BigCardPanel>(objBigCardAnchor,"BigCardPanel");
			if(uiPanel != null)
			{
				// 打开卡牌需要知道该还原打开那个
				uiPanel.itfStrOpenedPanel = "TeamAnchor";
				if(labelPlayerType.text.CompareTo("1") == 0)
				{
					uiPanel.InitPanel(cards,eCardsType.E_CARDS_PLAYER,OnLongPressLineUpPlayerCallBack,eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER);
				}
				else if(labelPlayerType.text.CompareTo("0") == 0)
				{
					uiPanel.InitPanel(cards,eCardsType.E_CARDS_PLAYER,OnLongPressLineUpSubPlayerCallBack,eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER);
				}
			}
		}
	}
	/// <summary>
	/// 强化
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnBtnStrengthenClick(GameObject objBtn)
	{
		Entity factory = Global.GetMainPlayer();
		if(factory != null)
		{
			UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelGuidArrayIndex");
			UILabel labelPlayerType = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelPlayerType");
			BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
			string strGuid = "0";
			
			TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
			if(teamEntitySys != null)
			{
				// Slot type "1" reads the starter array and "0" the bench array.
				if(labelPlayerType.text == "1")
				{
					strGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)];
				}
				else if(labelPlayerType.text == "0")
				{
					strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
				}
			}

			Cards playerInfo = (Cards)bag.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER,strGuid);
			StrengthenEntitySys strenentitysys = (StrengthenEntitySys)factory.GetSystem(EntitySystemType.EST_STRENGTHEN);
			if(strenentitysys == null)
			{
				return;
			}
			
			if(playerInfo != null)
			{
				strenentitysys.ShowStrengthenPanel(true, playerInfo, "TeamAnchor");
				// 看是否需要销毁球员身上的附着物
				GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false,true);
			}
		}
	}
	
	/// <summary>
	/// 备战
	/// </summary>
	public void OnBtnSearchChangeClick()
	{
		UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelGuidArrayIndex");
		UILabel labelPlayerType = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelPlayerType");

		Entity factory = Global.GetMainPlayer();
		BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
		
		string strGuid = "0";
			
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return ;
		}
		GameObject objVirtualBagAnchor = GuiMgr.GetSingel().ShowPanelObj("VirtualBagAnchor",true);
		VirtualBagPanel uiPanel = GuiMgr.GetComponentOnRoot<VirtualBagPanel>("VirtualBagPanel");
		if( uiPanel != null )
		{
			string nGuid = "0";
			string strTeamAnchor = "TeamAnchor";
			
			if(labelPlayerType.text.CompareTo("1") == 0)
			{
				strGuid = teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)];
				nGuid = strGuid;
				// A "-1" GUID is passed as "1".
				if(nGuid.CompareTo("-1") == 0)
				{
					nGuid = "1";
				}
				uiPanel.ShowVirtualBagPanel(strTeamAnchor, eCardsType.E_CARDS_PLAYER, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER, OnLongPressLineUpPlayerCallBack, nGuid);
			}
			else if(labelPlayerType.text.CompareTo("0") == 0)
			{
				strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
				nGuid = strGuid;
				if(nGuid.CompareTo("-1") == 0)
				{
					nGuid = "1";
				}
				uiPanel.ShowVirtualBagPanel(strTeamAnchor, eCardsType.E_CARDS_PLAYER, eVirtualBagPanelOpenEvent.E_VBPO_EVENT_CHANGE_PLAYER, OnLongPressLineUpSubPlayerCallBack, nGuid);
			}
			// Popup and collider are closed and the team anchor hidden while the bag is open.
			if(m_objPopPanel.activeSelf == true)
			{
				m_objPopPanel.SetActive(false);
			}
			if(m_objSpritePopPanelBackCollider.activeSelf == true)
			{
				m_objSpritePopPanelBackCollider.SetActive(false);
			}
			
			GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false,false);
		}
	}
	/// <summary>
	/// 删除球员(替补删除出不来这里)
	/// </summary>
	public void OnBtnDeletePlayerClick()
	{
		Entity factory = Global.GetMainPlayer();
		if(factory != null)
		{
			UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(m_objPopPanel,"LabelGuidArrayIndex");
			
			BagEntitySys bag = (BagEntitySys)factory.GetSystem(EntitySystemType.EST_BAG);
			string strGuid = "0";
			
			TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
			
			strGuid = teamEntitySys.itfArryLineUpSubstitutePlayerTemp[int.Parse(labelGuidArrayIndex.text)];
			teamEntitySys.DeleteSubstitutePlayer(strGuid);

		}
	}
	/// <summary>
	/// While a drag is active, moves the proxy to the pointer: the screen point goes through the UI
	/// camera into world space and then into this panel's local space, with z fixed at -10.
	/// </summary>
	public void OnGUI()
	{
		if(m_objPress != null)
		{
			if(m_bPressed)
			{
				Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				pos = base.transform.InverseTransformPoint(pos);
				m_objPress.transform.localPosition = new Vector3(pos.x, pos.y,-10);
			}
		}
	}
	
	/// <summary>
	/// 返回主界面
	/// </summary>
	public void OnBtnMainPanelClick()
	{		
		// 没有出战球员或非阵容队员设置为出战球员
		Entity factory = Global.GetMainPlayer();
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return ;
		}
		// The clicked player GUID is reset to "0" before the comparison.
		teamEntitySys.SetClickPlayerGuid("0");
		
		// A different temporary formation id goes straight to the confirmation box.
		if( teamEntitySys.getLineUpIdTemp().CompareTo( teamEntitySys.getLineUpId() ) == 0 )
		{
			// Starters are compared slot by slot; the first difference shows the box and stops.
			// Only when the last starter matches are the bench slots compared in the same way.
			for(int i = 0; i != teamEntitySys.itfArryLineUpPlayer.Length; i++)
			{
				if(teamEntitySys.itfArryLineUpPlayerTemp[i].CompareTo( teamEntitySys.itfArryLineUpPlayer[i] ) != 0)
				{
					UIMessageBox.GetSingel().Show("@{753}@",true,OnMainPanelBtnClickCallBack,MessageBoxType.E_BUTTON_TYPE_TWO);
					break;
				}
				else if(i == teamEntitySys.itfArryLineUpPlayer.Length-1 && teamEntitySys.itfArryLineUpPlayerTemp[i].CompareTo( teamEntitySys.itfArryLineUpPlayer[i] ) == 0)
				{
					for(int j = 0; j != teamEntitySys.itfArryLineUpSubstitutePlayer.Length; j++)
					{
						if(teamEntitySys.itfArryLineUpSubstitutePlayerTemp[j].CompareTo( teamEntitySys.itfArryLineUpSubstitutePlayer[j] ) != 0)
						{
							UIMessageBox.GetSingel().Show("@{753}@",true,OnMainPanelBtnClickCallBack,MessageBoxType.E_BUTTON_TYPE_TWO);
							break;
						}
						else if(j == teamEntitySys.itfArryLineUpSubstitutePlayer.Length-1 && teamEntitySys.itfArryLineUpSubstitutePlayerTemp[j].CompareTo( teamEntitySys.itfArryLineUpSubstitutePlayer[j] ) == 0)
						{
							// Reached only when every starter and every bench slot match.
							GuiMgr.GetSingel().ShowPanelObj("MainAnchor",true);
							GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false,true);
						}	
					}
				}
			}
		}
		else
		{
			UIMessageBox.GetSingel().Show("@{753}@",true,OnMainPanelBtnClickCallBack,MessageBoxType.E_BUTTON_TYPE_TWO);
		}	
	}
	/// <summary>
	/// Confirmation result: true saves the temporary lineup before returning to the main screen,
	/// false cancels the temporary changes and returns.
	/// </summary>
	public void OnMainPanelBtnClickCallBack(bool flag)
	{
		if(flag)
		{
			OnSaveLineUp();
			GuiMgr.GetSingel().ShowPanelObj("MainAnchor",true);
			GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false,true);
		}
		else
		{
			Entity factory = Global.GetMainPlayer();
			if(factory == null)
			{
				return;
			}
			
			TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
			if(teamEntitySys == null)
			{
				return;
			}
			
			// Discards the temporary lineup on the team system before the anchors change.
			teamEntitySys.CancelSaveLineUp();
			GuiMgr.GetSingel().ShowPanelObj("MainAnchor",true);
			GuiMgr.GetSingel().ShowPanelObj("TeamAnchor",false,true);
			
		}		
	}
	
	
	/// <summary>
	/// Recenters the formation list on ButtonLineUpScorllItem1, the item with sequence number 1.
	/// </summary>
	private void OnRecommendedLineUpButtonClick()
	{
		UICenterOnChildEx uiCenterOnChild = this.m_uiLineUpScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
    	if(uiCenterOnChild != null && GuiMgr.GetSingel().GetPanelObj(base.gameObject, "ButtonLineUpScorllItem1") != null )
    	{
			uiCenterOnChild.Recenter( GuiMgr.GetSingel().GetPanelObj(base.gameObject, "ButtonLineUpScorllItem1") );
    	}	

		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
	}
	/// <summary>
	/// Opens the formation popup if it is closed and rebuilds its list each time.
	/// </summary>
	public void OnLineUpScorllItemClickToOpen()
	{
		if(!this.m_objSelectLineUpPanelPanel.activeSelf)
		{
			this.m_objSelectLineUpPanelPanel.SetActive(true);
		}
		
		ResetSelectLineUpPanelScrollView();
	}
	/// <summary>
	/// One popup item per formation id, in the order CreateLineUp sorted them, numbered from 1.
	/// </summary>
	public void ResetSelectLineUpPanelScrollView()
	{
		m_uiSelectLineUpPlaneScorllView.ClearAllItem();
		Entity factory = Global.GetMainPlayer();
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return ;
		}
		int nIndex = 1;
		for(int i = 0; i != teamEntitySys.m_ListLineUpId.Count; i++)
		{
			Property pro = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty( teamEntitySys.m_ListLineUpId[i] );
			AddSelectLineUpPanelItem(pro,nIndex++);
		}
		m_uiSelectLineUpPlaneScorllView.LayOut();
	}
	/// <summary>
	/// Adds a formation to the popup, eight per page. Example: item 9 gives Page2 ((9-1)/8+1), and
	/// items 1, 9, 17 create their pages.
	/// </summary>
	public void AddSelectLineUpPanelItem(Property child,int nIndex)
	{
		GameObject objPageTemp = null;
		int nPageIndex = ((nIndex-1)/8)+1;
		string strPageName = "Page" + nPageIndex.ToString();
		if( nIndex%8 == 1 )
		{
			objPageTemp = (GameObject)GameObject.Instantiate(m_objSelectLineUpPlanePageTemp);
			objPageTemp.name = strPageName;
			objPageTemp.SetActive(true);
			m_uiSelectLineUpPlaneScorllView.AddItem(objPageTemp);
		}
		if( objPageTemp == null )
		{
			objPageTemp = GuiMgr.GetSingel().GetPanelObj(m_uiSelectLineUpPlaneScorllView.gameObject,strPageName);
		}
		if( objPageTemp == null )
		{
			return ;
		}
		
		GameObject objMiddleCardItemTemp = (GameObject)GameObject.Instantiate(m_objSelectLineUpItemTemp);
		if(objMiddleCardItemTemp != null)
		{	
			// Items are named with the zero-based sequence number.
			objMiddleCardItemTemp.name = "LineUpScorllItem" + (nIndex-1).ToString() ;		
			objMiddleCardItemTemp.SetActive(true);
			UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPageTemp,"GridPage");
			if(uiGrid != null)
			{
				objMiddleCardItemTemp.transform.parent = uiGrid.gameObject.transform;
				objMiddleCardItemTemp.transform.localScale = Vector3.one;
				objMiddleCardItemTemp.transform.localPosition = Vector3.zero;
				uiGrid.repositionNow = true;
			}
			UpdateSelectLineUpPanelItemProperty(objMiddleCardItemTemp,child,nIndex);
		}
	}
	/// <summary>
	/// Fills a popup item and checks it when its formation is the temporary one.
	/// </summary>
	public void UpdateSelectLineUpPanelItemProperty(GameObject objItem,Property child,int index)
	{
		UILabel labelLineUpName = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelLineUpName");
		
		if(labelLineUpName != null)
		{
			labelLineUpName.text = child.ToString((UInt32)eLineUpDataProperty.NAME);
		}
		
		UISprite labelBackTexture = GuiMgr.GetComponentOnParent<UISprite>(objItem,"SpriteBack");
		if(labelBackTexture != null)
		{
			labelBackTexture.spriteName = child.ToString( (UInt32)eLineUpDataProperty.Pic );
		}
		
		UILabel LabelIndex = GuiMgr.GetComponentOnParent<UILabel>(objItem,"LabelIndex");
		if(LabelIndex != null)
		{
			// The zero-based sequence number links the item to ButtonLineUpScorllItem with the
			// same number in the top scroll.
			LabelIndex.text = (index-1).ToString();
		}
		Entity factory = Global.GetMainPlayer();
		// 取得球队系统
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return ;
		}
		// The item of the temporary formation gets the check and becomes the last selected item.
		if( child.ToInt((UInt32)eLineUpDataProperty.INDEX_ID) == teamEntitySys.getLineUpIdTemp() )
		{
			GameObject objbackSelect = GuiMgr.GetSingel().GetPanelObj(objItem,"SpriteSelectCheck");
			if( objbackSelect != null )
			{
				objbackSelect.SetActive(true);
			}
			m_objLastSelectLineUpItem = objItem;
		}
	}
	/// <summary>
	/// 选中
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnSelectLineUpPanelItemClick(GameObject objBtn)
	{
		if(this.m_objLastSelectLineUpItem != null)
		{
			if(this.m_objLastSelectLineUpItem == objBtn)
			{
				return;
			}
		}
		
		GameObject objbackSelectLast = GuiMgr.GetSingel().GetPanelObj(m_objLastSelectLineUpItem,"SpriteSelectCheck");
		if( objbackSelectLast != null )
		{
			objbackSelectLast.SetActive(false);
		}
		GameObject objbackSelect = GuiMgr.GetSingel().GetPanelObj(objBtn,"SpriteSelectCheck");
		if( objbackSelect != null )
		{
			objbackSelect.SetActive(true);
		}
		m_objLastSelectLineUpItem = objBtn;
		
		UILabel labelLineUpId = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelIndex");
		if(labelLineUpId != null)
		{
			UICenterOnChildEx uiCenterOnChild = this.m_uiLineUpScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
    		if(uiCenterOnChild != null && objBtn != null)
    		{
				// LabelIndex holds the sequence number, so this names the top scroll button for
				// the same formation.
				uiCenterOnChild.Recenter( GuiMgr.GetSingel().GetPanelObj(base.gameObject, "ButtonLineUpScorllItem" + labelLineUpId.text) );
    		}
		}
	}
	/// <summary>
	/// 选择阵容之后返回阵容面板
	/// </summary>
	public void OnSelectLineUpPanelReturnBtnClick()
	{
		// Popup items are destroyed and the popup hidden.
		m_uiSelectLineUpPlaneScorllView.ClearAllItem();
		m_objSelectLineUpPanelPanel.SetActive(false);
	}
	/// <summary>
	/// 上方滚动阵容
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnLineUpScorllItemClick(GameObject objBtn)
	{
		// A repeat click on the current formation button is ignored.
		if(this.m_objBtnLastSelectLineUpId != null)
		{
			if(this.m_objBtnLastSelectLineUpId == objBtn)
			{
				return;
			}
		}
		UILabel label = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelIndex");
		if(label != null)
		{
			UILabel labelSelectLineUpSequenceIndex = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"LabelSequenceNum");
			if(labelSelectLineUpSequenceIndex != null)
			{
				// Remembered for the left and right buttons.
				nLineUpSequenceIndex = int.Parse(labelSelectLineUpSequenceIndex.text);
			}
			
			
			UILabel lab = GuiMgr.GetComponentOnParent<UILabel>(objBtn,"Label");
			// The clicked label is set to full alpha, and the previous button's label gets the
			// clicked label's former color.
			Color colorBeginLast= new Color( lab.color.r, lab.color.g, lab.color.b, lab.color.a );
			Color colorBegin= new Color( lab.color.r, lab.color.g, lab.color.b, 1.0f);
			lab.color = colorBegin;
			
			UILabel lastLab = GuiMgr.GetComponentOnParent<UILabel>(m_objBtnLastSelectLineUpId,"Label");
			if(lastLab != null)
			{
				lastLab.color = colorBeginLast;
			}
			
			m_objBtnLastSelectLineUpId = objBtn;
			
			// LabelIndex holds the formation table id.
			UpdateLineUpPanel( uint.Parse(label.text) );
			if(Global.GetMainPlayer() == null)
			{
				return ;
			}
			// Reads the index from the block named objBlockClonePlayer0, the first starter clone.
			UILabel labelGuidArrayIndex = GuiMgr.GetComponentOnParent<UILabel>(GuiMgr.GetSingel().GetPanelObj(base.gameObject,"objBlockClonePlayer0"),"LabelGuidArrayIndex");
			
			TeamEntitySys teamEntitySys = (TeamEntitySys)Global.GetMainPlayer().GetSystem(EntitySystemType.EST_TEAM);
			if(teamEntitySys == null)
			{
				return ;
			}
			// 增加新手阵容选中的GUID
			teamEntitySys.SetClickPlayerGuid(teamEntitySys.itfArryLineUpPlayerTemp[int.Parse(labelGuidArrayIndex.text)]);
		}
	}
	
	/// <summary>
	/// //　更换新阵容
	/// </summary>
	/// <param name="objBtn"></param>
	public void OnLeftChangeLineUpBtnClick(GameObject objBtn)
	{
		if(nLineUpSequenceIndex >= 1)
		{
			UICenterOnChildEx uiCenterOnChild = this.m_uiLineUpScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
			if(uiCenterOnChild != null)
			{
				if( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonLineUpScorllItem"+(nLineUpSequenceIndex-1).ToString()) != null)
				{
					uiCenterOnChild.Recenter( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonLineUpScorllItem"+(nLineUpSequenceIndex-1).ToString()) );
				}
			}
		}
	}
	/// <summary>
	/// Recenters on the next formation button when it exists.
	/// </summary>
	public void OnRightChangeLineUpBtnClick(GameObject objBtn)
	{
		GameObject objAt = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonLineUpScorllItem"+(nLineUpSequenceIndex+1).ToString());
		if(objAt != null)
		{
			UICenterOnChildEx uiCenterOnChild2 = this.m_uiLineUpScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
			if(uiCenterOnChild2 != null)
			{
				if( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonLineUpScorllItem"+(nLineUpSequenceIndex+1).ToString()) != null)
				{
					uiCenterOnChild2.Recenter( GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonLineUpScorllItem"+(nLineUpSequenceIndex+1).ToString()) );
				}
			}
		}
	}
	
	/// <summary>
	/// 显示或者关闭替补球员底部功能区
	/// </summary>
	public void OnShowSubPlayerPanelBtnClick()
	{
		GameObject objectSubsPlayersPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"SubsPlayersPanel");
		if(objectSubsPlayersPanel == null)
		{
			return ;
		}
		if( m_bIsNewGuid || m_objShowSubsPlayerBtnArrow.activeSelf == false )
		{
			// Opening slides the bar to y = 157 over 0.3 s, fades the bench in over 0.2 s and
			// turns the back collider on both now and one frame later.
			TweenPosition tweenPosition = TweenPosition.Begin(m_objBootomWidget,0.3f, new Vector3(0, 157, 0));		
            tweenPosition.method = UITweener.Method.EaseInOut;
			// The arrows switch only when the slide ends, so a click during the tween still sees
			// the old arrow state.
			tweenPosition.onFinished = OnBootomShowMoveFinished;
			
			TweenAlpha tweenAlphaPanel = TweenAlpha.Begin(objectSubsPlayersPanel,0.2f,1.0f);
			StartCoroutine(OpenSubShowBack());
			m_objSpriteOnSubShowBackCollider.SetActive(true);
			
			m_bIsNewGuid = false;
		}
		else
		{
			// Closing slides the bar back to y = 0, fades the bench out and hides the back
			// collider one frame later.
			TweenPosition tweenPosition = TweenPosition.Begin(m_objBootomWidget,0.3f, new Vector3(0, 0, 0));		
            tweenPosition.method = UITweener.Method.EaseInOut;
			tweenPosition.onFinished = OnBootomHideMoveFinished;
			
			TweenAlpha tweenAlphaPanel = TweenAlpha.Begin(objectSubsPlayersPanel,0.2f,0.0f);
			StartCoroutine(CloseSubShowBack());
		}
	}
	private void OnBootomShowMoveFinished(UITweener tween)
	{
		m_objShowSubsPlayerBtnArrow.SetActive(true);
		m_objNotShowSubsPlayerBtnArrow.SetActive(false);
	}
	private void OnBootomHideMoveFinished(UITweener tween)
	{
		m_objShowSubsPlayerBtnArrow.SetActive(false);
		m_objNotShowSubsPlayerBtnArrow.SetActive(true);
	}
	/// <summary>
	/// Clicking the back collider closes the bench bar the same way as the close branch above.
	/// </summary>
	public void OnSpriteOnSubShowBackColliderClick()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(m_objBootomWidget,0.3f, new Vector3(0, 0, 0));		
        tweenPosition.method = UITweener.Method.EaseInOut;
		tweenPosition.onFinished = OnBootomHideMoveFinished;
		GameObject objectSubsPlayersPanel = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"SubsPlayersPanel");
		if(objectSubsPlayersPanel == null)
		{
			return ;
		}
		TweenAlpha tweenAlphaPanel = TweenAlpha.Begin(objectSubsPlayersPanel,0.2f,0.0f);
		StartCoroutine(CloseSubShowBack());
	}
	/// <summary>
	/// Hides the back collider one frame after it is requested.
	/// </summary>
	IEnumerator CloseSubShowBack()
    {
		yield return null;
		m_objSpriteOnSubShowBackCollider.SetActive(false);
	}
	/// <summary>
	/// Shows the back collider one frame after it is requested.
	/// </summary>
	IEnumerator OpenSubShowBack()
    {
		yield return null;
		m_objSpriteOnSubShowBackCollider.SetActive(true);
	}
	/// <summary>
	/// 阵容初始化
	/// </summary>
	public void CreateLineUp()
	{
		Entity factory = Global.GetMainPlayer();
		if(factory == null)
		{
			return;
		}
		
		TeamEntitySys teamEntitySys = (TeamEntitySys)factory.GetSystem(EntitySystemType.EST_TEAM);
		if(teamEntitySys == null)
		{
			return ;
		}
		
		// 仅仅在第一次创建的时候有用
		if(teamEntitySys.m_ListLineUpId != null)
		{
			// The team system's id list is cleared before refilling, so repeated calls do not
			// duplicate ids.
			teamEntitySys.m_ListLineUpId.Clear();
		}
		// 加载阵容表
		Dictionary<int, Property> dictionary = DataManager.GetSingel().itfLineUpPropertyLoader.GetDictionary();
		if ((object)dictionary != null )
		{
			foreach (KeyValuePair<int, Property> item in dictionary)	// 绑定
			{
				int nLineUpId = item.Key;
				teamEntitySys.m_ListLineUpId.Add(nLineUpId);
				// The list is re-sorted after each add; its final order is the one given by
				// CompareById.
				teamEntitySys.m_ListLineUpId.Sort(teamEntitySys.CompareById);
			}
		}
	
		for(int i = 0; i != teamEntitySys.m_ListLineUpId.Count; i++)
		{
			GameObject objButtonLineUpScorllItem = GuiMgr.GetSingel().GetPanelObj(base.gameObject,"ButtonLineUpScorllItem");
			GameObject objectButtonLineUpScorllItem = (GameObject)GameObject.Instantiate(objButtonLineUpScorllItem);
			
			// Buttons are named with the sequence position, which the left, right and popup
			// handlers use for lookups.
			objectButtonLineUpScorllItem.name = "ButtonLineUpScorllItem"+i.ToString();//戴选中的Btn
			if(objectButtonLineUpScorllItem != null)
			{
				// The button of the saved formation is remembered for the one-time recenter in
				// Update.
				if( teamEntitySys.m_ListLineUpId[i] == teamEntitySys.getLineUpId() )
				{
					m_objBtnInitLineupItem = objectButtonLineUpScorllItem;
				}
				
				Property pro = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty( teamEntitySys.m_ListLineUpId[i] );
				UILabel label = GuiMgr.GetComponentOnParent<UILabel>(objectButtonLineUpScorllItem,"Label");
				if(label != null)
				{
					label.text = pro.ToString( (UInt32)eLineUpDataProperty.NAME );
				}
				UILabel labelIndex = GuiMgr.GetComponentOnParent<UILabel>(objectButtonLineUpScorllItem,"LabelIndex");	// ID=0
				// LabelSequenceNum gets the position in the sorted list and LabelIndex the
				// formation table id.
				UILabel labelSequenceNum = GuiMgr.GetComponentOnParent<UILabel>(objectButtonLineUpScorllItem,"LabelSequenceNum");	// 序列表明第几个Item
				if(labelSequenceNum != null)
				{
					labelSequenceNum.text = i.ToString();
				}
				if(labelIndex != null)
				{
					labelIndex.text= teamEntitySys.m_ListLineUpId[i].ToString();
				}
				
				m_uiLineUpScorllView.AddItem(objectButtonLineUpScorllItem);
			}
			
			// LayOut runs after each button is added.
			m_uiLineUpScorllView.LayOut();
		}
	}
}
