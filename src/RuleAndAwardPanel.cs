/*
 * Shows one of five rule or award sub-panels (league rule, league guess rule, league award, ladder
 * rule and ladder award), switched by a row of tab buttons. Init finds the sub-panels by child
 * name, and Start then opens the tab given by itfFirstShowPlaneType through ClickBtnTitle.
 * ClickBtnTitle maps the enum to a button by name and passes it to OnBtnTitleClick.
 * OnBtnTitleClick hides every sub-panel, shows the one named by the button's LabelType label, and
 * moves the selection look from the last clicked button to this one. The main page button goes
 * back to the panel named by itfFromPlaneName.
 */
using UnityEngine;
using System.Collections;

public class RuleAndAwardPanel : BasePanel
{
    /// <summary>
    /// Child panels found by name under this object in Init; each stays null if the lookup fails,
    /// and ShowPanel skips null ones.
    /// </summary>
    private GameObject m_objLeagueRulePanel = null;
    private GameObject m_objLeagueAwardPanel = null;
    private GameObject m_objLeagueGuessRulePanel = null;
    private GameObject m_objLadderRulePanel = null;
    private GameObject m_objLadderAwardPanel = null;

    /// <summary>
    /// Holds the tab button last passed to OnBtnTitleClick, not a content panel; it lets a repeat
    /// click be ignored and lets the previous button's look be restored.
    /// </summary>
    private GameObject m_objLastClickPanel = null;
    /// <summary>
    /// Panel name passed to GuiMgr.ShowPanelObj when the main page button is clicked, so the caller
    /// sets it to the panel it came from.
    /// </summary>
    private string m_strFromPanelName = string.Empty;
    /// <summary>
    /// Tab opened by Start, so it must be set before Start runs to take effect.
    /// </summary>
    private eRuleAndAwardPanelType m_firstShowPlaneType;

    public string itfFromPlaneName
    {
        get
        {
            return m_strFromPanelName;
        }
        set
        {
            m_strFromPanelName =value ;
        }
    }
    public eRuleAndAwardPanelType itfFirstShowPlaneType
    {
        get
        {
            return m_firstShowPlaneType;
        }
        set
        {
            m_firstShowPlaneType = value;
        }
    }

	// Use this for initialization
	void Start ()
    {
        Init();
        ClickBtnTitle(itfFirstShowPlaneType);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
    }
    /// <summary>
    /// Waits one frame, then builds and opens the tab as Start does; the this != null check relies
    /// on Unity reporting a destroyed component as null, so a panel destroyed during the wait skips
    /// that setup.
    /// </summary>
    IEnumerator Initialization()
    {
        yield return null;
        if (this != null)
        {
            Init();
            ClickBtnTitle(itfFirstShowPlaneType);
        }

        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }

    void Init()
    {
        // Each lookup runs only while its field is null, so a second call to Init searches only
        // for panels not yet found.
        if (m_objLeagueRulePanel == null)
        {
            m_objLeagueRulePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LeagueRulePanel");
        }
        if (m_objLeagueGuessRulePanel == null)
        {
            m_objLeagueGuessRulePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LeagueGuessRulePanel");
        }
        if (m_objLeagueAwardPanel == null)
        {
            m_objLeagueAwardPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LeagueAwardPanel");
        }

        if (m_objLadderRulePanel == null)
        {
            m_objLadderRulePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LadderRulePanel");
        }
        if (m_objLadderAwardPanel == null)
        {
            m_objLadderAwardPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LadderAwardPanel");
        }
    }

    public void ClickBtnTitle(eRuleAndAwardPanelType ePanelType)
    {
        // The button is found by name from the enum's byte value, for example a type whose byte
        // value is 3 looks for "Image ButtonTitel3"; no match leaves the view unchanged.
        GameObject objBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel" + (byte)ePanelType);
        if (objBtn != null)
        {
            OnBtnTitleClick(objBtn);
        }
    }
    public void OnBtnTitleClick(GameObject objBtn)
    {
        // Clicking the tab that is already selected does nothing, so its panel is not hidden and
        // shown again.
        if (m_objLastClickPanel != null && m_objLastClickPanel == objBtn)
        {
            return;
        }
        // All five panels are hidden first so that only the chosen one is visible afterwards.
        ShowPanel(eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LADDER_AWARD, false);
        ShowPanel(eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LADDER_RULE, false);
        ShowPanel(eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_AWARD, false);
        ShowPanel(eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_GUESS_RULE, false);
        ShowPanel(eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_RULE, false);

        UILabel uiLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelType");
        if (uiLabel != null)
        {
            // The panel to show comes from the button's LabelType text, parsed as an int and cast
            // through byte to the enum; text "4" shows the panel whose byte value is 4, and
            // non-numeric text makes int.Parse throw before the button styling below runs.
            ShowPanel((eRuleAndAwardPanelType)((byte)(int.Parse(uiLabel.text))), true);
        }

        // The previous button gets its Background back and loses its selection sprite before the
        // new button takes them.
        if (m_objLastClickPanel != null)
        {
            GameObject objBg2 = GuiMgr.GetSingel().GetPanelObj(m_objLastClickPanel, "Background");
            if (objBg2 != null)
            {
                objBg2.SetActive(true);
            }
            GameObject objSel2 = GuiMgr.GetSingel().GetPanelObj(m_objLastClickPanel, "Sprite (bagbtnselect_1)");
            if (objSel2 != null)
            {
                objSel2.SetActive(false);
            }
        }

        GameObject objBg = GuiMgr.GetSingel().GetPanelObj(objBtn, "Background");
        if (objBg != null)
        {
            objBg.SetActive(false);
        }
        GameObject objSel = GuiMgr.GetSingel().GetPanelObj(objBtn, "Sprite (bagbtnselect_1)");
        if (objSel != null)
        {
            objSel.SetActive(true);
        }
        m_objLastClickPanel = objBtn;
    }

    public void ShowPanel(eRuleAndAwardPanelType type, bool bShow)
    {
        // A type matching none of the five branches changes nothing.
        if (type == eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LADDER_AWARD)
        {
            if (m_objLadderAwardPanel != null)
            {
                m_objLadderAwardPanel.SetActive(bShow);
            }
        }
        else if (type == eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LADDER_RULE)
        {
            if (m_objLadderRulePanel != null)
            {
                m_objLadderRulePanel.SetActive(bShow);
            }
        }
        else if (type == eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_AWARD)
        {
            if (m_objLeagueAwardPanel != null)
            {
                m_objLeagueAwardPanel.SetActive(bShow);
            }
        }
        else if (type == eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_GUESS_RULE)
        {
            if (m_objLeagueGuessRulePanel != null)
            {
                m_objLeagueGuessRulePanel.SetActive(bShow);
            }
        }
        else if (type == eRuleAndAwardPanelType.E_RULE_AWARD_PANEL_LEAGUE_RULE)
        {
            if (m_objLeagueRulePanel != null)
            {
                m_objLeagueRulePanel.SetActive(bShow);
            }
        }
    }
    public void OnMianPageBtnClick()
    {
        // Returns to the panel named by itfFromPlaneName and hides this panel's anchor.
        GuiMgr.GetSingel().ShowPanelObj(itfFromPlaneName, true);
        GuiMgr.GetSingel().ShowPanelObj("RuleAndAwardAnchor", false, true);
    }
}
