/*
 * Drives the novice-guide overlay. Awake finds two panel roots, one for controls used in both
 * layouts and one for the stretch-width layout, and caches the child widgets under each. Public
 * methods take boxed or string arguments, convert them with ToString and then float.Parse or
 * int.Parse, and use the results to place and activate those widgets, so text that does not parse
 * throws. The Close methods hide a widget chosen by eGuideControlsType, then a coroutine fires a
 * global close-widget event carrying that type as a byte. Several show methods wait in coroutines
 * before activating, either for the team panel or for a given delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoviceGuideAnchorPanel : MonoBehaviour
{
    /// <summary>
    /// Root of the controls shared by both layouts; Awake looks up every "Both" field under it.
    /// </summary>
    GameObject m_objBothPanel = null;
    /// <summary>
    /// Root of the stretch-width layout; the "Width" fields are children found under it.
    /// </summary>
    GameObject m_objWidthPanel = null;

    /* 两窗口都会出现的控件*/
    GameObject m_objBlockHollowBoth = null;
    /// <summary>
    /// This field is assigned in Awake from the BothPanel child "OjbGuideArrow", and is used by
    /// ShowGuideArrowBoth and by closing E_CONTROLS_GUIDE_ARROW through CloseControlsBoth.
    /// </summary>
    GameObject m_objGuideArrowBoth = null;
    GameObject m_objTournamentInformPanelBoth = null;
    /// <summary>
    /// Positioned and scaled by ShowContainFrameBoth; closing E_CONTROLS_GUIDE_CONTAINFRAME on the
    /// both side hides it together with m_ObjJumpGuideBoth.
    /// </summary>
    GameObject m_objContainFramePanelBoth = null;

    /* 宽窗口的控件*/
    GameObject m_objBlockHollowWidth = null;
    /// <summary>
    /// Message box whose LabelTellContent child is filled by ShowGuideGameMasterTall after a delay.
    /// </summary>
    GameObject m_objTellTheirWidth = null;
    GameObject m_objGuideArrowWidth = null;
    /// <summary>
    /// Shown by ShowmTeamChangeWidthLate; E_CONTROLS_GUIDE_TEAMCHANGE hides it together with
    /// m_objGuideTeamChange2Width.
    /// </summary>
    GameObject m_objGuideTeamChangeWidth = null;
    GameObject m_objGuideTeamChange2Width = null;
    /// <summary>
    /// Holds the TeamChangeVuale label that both ShowTeamChangeValue and ShowBabyChangeValue write,
    /// so whichever runs last sets the text.
    /// </summary>
    GameObject m_objGuideTeamChangeValueWidth = null;
    GameObject m_objGuideFootBallRoadCutGoldWidth = null;
    GameObject m_objContainFramePanelWidth = null;
    /// <summary>
    /// Found under the name OjbGuideMatchDisabel; LaterClickMatchGuide renames it two seconds after
    /// it is shown.
    /// </summary>
    GameObject m_objMatchGuidePanelWidth = null;

    /// <summary>
    /// Looked up under the both-layout root, but shown by both ShowContainFrame methods and hidden
    /// by both container-frame closes, so the two layouts share it.
    /// </summary>
    GameObject m_ObjJumpGuideBoth = null;
    

    // Use this for initialization
    void Awake()
    {
        // 获取两个窗口对象
        m_objBothPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "BothPanel");
        m_objWidthPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "StretchWidthPanel");
        // If either root is missing, Awake stops here and every widget field stays null.
        if (m_objBothPanel == null || m_objWidthPanel == null)
        {
            return;
        }

        /* 两个窗口都生成的控件*/
        m_objBlockHollowBoth = GuiMgr.GetSingel().GetPanelObj(m_objBothPanel, "GuiderBlockHollow");
        m_objTournamentInformPanelBoth = GuiMgr.GetSingel().GetPanelObj(m_objBothPanel, "TournamentInformPanel");
        m_objContainFramePanelBoth = GuiMgr.GetSingel().GetPanelObj(m_objBothPanel, "ContainFramePanel");
        m_ObjJumpGuideBoth = GuiMgr.GetSingel().GetPanelObj(m_objBothPanel, "ButtonCloseGuide");
        m_objGuideArrowBoth = GuiMgr.GetSingel().GetPanelObj(m_objBothPanel, "OjbGuideArrow");
        // A failure here skips all width-layout lookups. m_objGuideArrowBoth has already been
        // assigned and is not part of this check.
        if (m_objBlockHollowBoth == null ||
            m_objTournamentInformPanelBoth == null ||
            m_objContainFramePanelBoth == null ||
            m_ObjJumpGuideBoth == null)
        {
            return;
        }

        /*宽窗口*/
        m_objBlockHollowWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "GuiderBlockHollow");
        m_objTellTheirWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "GuiderTellTheir");
        m_objGuideArrowWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "OjbGuideArrow");
        m_objGuideTeamChangeWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "OjbGuideTeamChange");
        m_objGuideTeamChangeValueWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "TeamChangePanel");
        m_objGuideTeamChange2Width = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "OjbGuideTeamChange2");
        m_objGuideFootBallRoadCutGoldWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "FootBallRoadCutGold");
        m_objContainFramePanelWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "ContainFramePanel");
        m_objMatchGuidePanelWidth = GuiMgr.GetSingel().GetPanelObj(m_objWidthPanel, "OjbGuideMatchDisabel");
        if (m_objBlockHollowWidth == null ||
            m_objTellTheirWidth == null ||
            m_objGuideArrowWidth == null ||
            m_objGuideTeamChangeWidth == null ||
            m_objGuideTeamChangeValueWidth == null ||
            m_objGuideFootBallRoadCutGoldWidth == null ||
            m_objContainFramePanelWidth == null ||
            m_objMatchGuidePanelWidth == null ||
            m_objGuideTeamChange2Width == null
            )
        {
            return;
        }
    }
    void Start()
    {
        
    }

	// Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 锦标信息
    /// </summary>
    public void ShowmTournamentInformPanelBoth()
    {
        m_objTournamentInformPanelBoth.SetActive(true);
    }

    /// <summary>
    /// 比赛描述
    /// </summary>
    public void MatchDescription()
    {
        // Shows the match guide panel, then starts the coroutine that renames it.
        m_objMatchGuidePanelWidth.SetActive(true);
        StartCoroutine(LaterClickMatchGuide(m_objMatchGuidePanelWidth));
    }
    /// <summary>
    /// After 2 seconds the object is renamed, so any later lookup by name finds OjbGuideMatch
    /// instead of OjbGuideMatchDisabel. The null check covers the object being destroyed during the
    /// wait, because Unity's equality treats destroyed objects as null.
    /// </summary>
    IEnumerator LaterClickMatchGuide(GameObject btn)
    {
        yield return new WaitForSeconds(2.0f);
        if (btn != null)
            btn.name = "OjbGuideMatch";

    }
    /// <summary>
    /// 扣除金币显示
    /// </summary>
    /// <param name="cutNum"></param>
    public void ShowGuideFootBallRoadCutGold(object cutNum)
    {
        // A missing label or a null amount returns before anything changes.
        UILabel cutGoldLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objGuideFootBallRoadCutGoldWidth, "LabelCutGold");
        if (cutGoldLabel == null || cutNum == null)
            return;
        
        // Shows the ToString text of whatever was passed, e.g. an int 50 appears as "50".
        cutGoldLabel.text = cutNum.ToString();
        // Each call restores full opacity and moves the label to the fixed local position (-572,
        // 194, -5) before the widget is activated.
        cutGoldLabel.alpha = 1;
        cutGoldLabel.gameObject.transform.localPosition = new Vector3(-572, 194, -5);
        m_objGuideFootBallRoadCutGoldWidth.SetActive(true);
    }

    /// <summary>
    /// Moves the stretch-width frame to (x, y, -5) and scales it, then shows it with the shared
    /// skip button. The scale is 1 only when w and h both parse to exactly 1; any other pair gives
    /// 0.5 on both axes. For example, w=1 and h=2 yield scale (0.5, 0.5, 1), while w=1 and h=1
    /// yield (1, 1, 1).
    /// </summary>
    public void ShowContainFrameWidth(object x, object y, object w, object h)
    {
        if (x == null || y == null || w == null || h == null)
            return;

        float bgW = 0;
        float bgH = 0;

        // w and h are parsed here, so an empty or non-numeric w or h throws FormatException at
        // this point.
        if (float.Parse(w.ToString()) != 1 || float.Parse(h.ToString()) != 1)
        {
            bgW = 0.5f;
            bgH = 0.5f;
        }
        else
        {
            bgW = float.Parse(w.ToString());
            bgH = float.Parse(h.ToString());
        }

        if (string.IsNullOrEmpty(x.ToString()) ||
            string.IsNullOrEmpty(y.ToString()) ||
            string.IsNullOrEmpty(w.ToString()) ||
            string.IsNullOrEmpty(h.ToString()))
            return;

        UISprite bgSprite = GuiMgr.GetComponentOnParent<UISprite>(m_objContainFramePanelWidth, "SpriteContainFrame");

        m_objContainFramePanelWidth.transform.localPosition = new Vector3(float.Parse(x.ToString()), float.Parse(y.ToString()), -5);
        m_objContainFramePanelWidth.transform.localScale = new Vector3(bgW, bgH, 1);
        m_objContainFramePanelWidth.SetActive(true);
        // The skip button lives under the both-layout root but is activated here as well.
        m_ObjJumpGuideBoth.SetActive(true);
    }

    /// <summary>
    /// Same steps as ShowContainFrameWidth, applied to the frame under the both-layout root; the
    /// same scale rule and parse behaviour hold.
    /// </summary>
    public void ShowContainFrameBoth(object x, object y, object w, object h)
    {
        if (x == null || y == null || w == null || h == null)
            return;

        float bgW = 0;
        float bgH = 0;

        if (float.Parse(w.ToString()) != 1 || float.Parse(h.ToString()) != 1)
        {
            bgW = 0.5f;
            bgH = 0.5f;
        }
        else
        {
            bgW = float.Parse(w.ToString());
            bgH = float.Parse(h.ToString());
        }

        if (string.IsNullOrEmpty(x.ToString()) ||
            string.IsNullOrEmpty(y.ToString()) ||
            string.IsNullOrEmpty(w.ToString()) ||
            string.IsNullOrEmpty(h.ToString()))
            return;

        UISprite bgSprite = GuiMgr.GetComponentOnParent<UISprite>(m_objContainFramePanelBoth, "SpriteContainFrame");

        m_objContainFramePanelBoth.transform.localPosition = new Vector3(float.Parse(x.ToString()), float.Parse(y.ToString()), -5);
        m_objContainFramePanelBoth.transform.localScale = new Vector3(bgW, bgH, 1);
        m_objContainFramePanelBoth.SetActive(true);
        m_ObjJumpGuideBoth.SetActive(true);
    }

    /// <summary>
    /// 调整摆放位置
    /// </summary>
    /// <param name="attact"></param>
    /// <param name="organ"></param>
    /// <param name="defend"></param>
    public void ShowTeamChangeValue(object attact, object organ, object defend)
    {
        string str_AllValue = DataManager.GetLanguage(648);

        if (attact != null && !string.IsNullOrEmpty(attact.ToString()))
        {
            str_AllValue = str_AllValue + DataManager.GetLanguage(604) + attact.ToString();
        }

        if (organ != null && !string.IsNullOrEmpty(organ.ToString()))
        {
            str_AllValue = str_AllValue + DataManager.GetLanguage(765) + organ.ToString();
        }

        if (defend != null && !string.IsNullOrEmpty(defend.ToString()))
        {
            str_AllValue = str_AllValue + DataManager.GetLanguage(559) + defend.ToString();
        }

        // If the label is missing, nothing is shown. Unlike ShowBabyChangeValue, its tweens are
        // not restarted here.
        UILabel uiAllValue = GuiMgr.GetComponentOnParent<UILabel>(m_objGuideTeamChangeValueWidth, "TeamChangeVuale");
        if (uiAllValue == null)
            return;
        uiAllValue.alpha = 1.0f;
        uiAllValue.text = str_AllValue;
        m_objGuideTeamChangeValueWidth.SetActive(true);
    }
    /// <summary>
    ///  宝宝调整摆放位置
    /// </summary>
    public void ShowBabyChangeValue(object propertyType,object showValue)
    {
        // A null or empty argument returns before any text is built.
        if (propertyType == null || showValue == null)
            return;
        if (string.IsNullOrEmpty(propertyType.ToString()) ||
            string.IsNullOrEmpty(showValue.ToString()) )
            return;

        string str_Value = DataManager.GetLanguage(576);
        // The text is parsed as an int and truncated to a byte before the enum cast, so 257
        // becomes 1. Non-numeric text throws FormatException.
        eBabyCardsDataProperty eProperty = (eBabyCardsDataProperty)(byte)int.Parse(propertyType.ToString());
        // A value matching none of the four cases leaves only string 576, without showValue.
        switch (eProperty)
        {
            case eBabyCardsDataProperty.POWER:
                str_Value = DataManager.GetLanguage(856) + str_Value + showValue;
                break;
            case eBabyCardsDataProperty.ENERGY:
                str_Value = DataManager.GetLanguage(857) + str_Value + showValue; ;
                break;
            case eBabyCardsDataProperty.EXP:
                str_Value = DataManager.GetLanguage(792) + str_Value + showValue; ;
                break;
            case eBabyCardsDataProperty.MONEY:
                str_Value = DataManager.GetLanguage(859) + str_Value + showValue; ;
                break;
        }
        UILabel uiAllValue = GuiMgr.GetComponentOnParent<UILabel>(m_objGuideTeamChangeValueWidth, "TeamChangeVuale");
        if (uiAllValue == null)
            return;
        uiAllValue.alpha = 1.0f;
        uiAllValue.text = str_Value;
        // Resetting and then enabling TweenAlpha and TweenPosition replays both animations from
        // their start on every call.
        uiAllValue.gameObject.GetComponent<TweenAlpha>().Reset();
        uiAllValue.gameObject.GetComponent<TweenAlpha>().enabled = true;
        uiAllValue.gameObject.GetComponent<TweenPosition>().Reset();
        uiAllValue.gameObject.GetComponent<TweenPosition>().enabled = true;
        m_objGuideTeamChangeValueWidth.SetActive(true);

    }
    /// <summary>
    /// 关闭控件
    /// </summary>
    void CloseControlsBoth(eGuideControlsType controlType)
    {
        switch (controlType)
        {
            case eGuideControlsType.E_CONTROLS_GUIDE_ARROW:
                m_objGuideArrowBoth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_BLOCK_HOLLOW:
                m_objBlockHollowBoth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_GUIDE_INFORM_TOURNAMENT:
                m_objTournamentInformPanelBoth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_GUIDE_CONTAINFRAME:
                m_objContainFramePanelBoth.SetActive(false);
                m_ObjJumpGuideBoth.SetActive(false);
                break;
        }
        // The event carries the enum value as a byte so listeners can tell which widget was
        // closed.
        tagGlobalGuideWidgetCloseEvent panelEvent = new tagGlobalGuideWidgetCloseEvent();
        panelEvent.widgetType = (byte)controlType;
        StartCoroutine(SendGuideCloseWidgetEvent(panelEvent));
    }

    /// <summary>
    /// In a Unity coroutine, yielding a plain int waits one frame regardless of its value, so the
    /// event fires on the frame after the widget was hidden.
    /// </summary>
    IEnumerator SendGuideCloseWidgetEvent(tagGlobalGuideWidgetCloseEvent panelEvent)
    {
        yield return 10;
        if (panelEvent != null)
            Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_CLOSE_WIDGET, panelEvent);
    }
    /// <summary>
    /// 关闭控件
    /// </summary>
    void CloseControlsWidth(eGuideControlsType controlType)
    {
        switch (controlType)
        {
            case eGuideControlsType.E_CONTROLS_GUIDE_ARROW:
                m_objGuideArrowWidth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_BLOCK_HOLLOW:
                m_objBlockHollowWidth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_TELL_THEIR:
                m_objTellTheirWidth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_GUIDE_TEAMCHANGE:
                m_objGuideTeamChangeWidth.SetActive(false);
                m_objGuideTeamChange2Width.SetActive(false);
                break;
           
            case eGuideControlsType.E_CONTROLS_GUIDE_TEAMCHANGE_VALUE:
                m_objGuideTeamChangeValueWidth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_GUIDE_FOOTBALLRODA_CUTGOLD:
                m_objGuideFootBallRoadCutGoldWidth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_GUIDE_CONTAINFRAME:
                m_objContainFramePanelWidth.SetActive(false);
                m_ObjJumpGuideBoth.SetActive(false);
                break;
            case eGuideControlsType.E_CONTROLS_GUIDE_MATCH:
                m_objMatchGuidePanelWidth.SetActive(false);
                break;
        }
        tagGlobalGuideWidgetCloseEvent panelEvent = new tagGlobalGuideWidgetCloseEvent();
        panelEvent.widgetType = (byte)controlType;
        StartCoroutine(SendGuideCloseWidgetEvent(panelEvent));
    }

    /// <summary>
    /// 关闭控件
    /// </summary>
    public void CloseControlsBoth(object typeValue)
    {
        int paramValue = int.Parse(typeValue.ToString());
        eGuideControlsType controlType = (eGuideControlsType)(byte)paramValue;

        if ((byte)controlType < 0 ||
            (byte)controlType > 10)
            return;


        CloseControlsBoth(controlType);
    }

    /// <summary>
    /// 关闭控件
    /// </summary>
    public void CloseControlsWidth(object typeValue)
    {
        int paramValue = int.Parse(typeValue.ToString());
        eGuideControlsType controlType = (eGuideControlsType)(byte)paramValue;

        if ((byte)controlType < 0 ||
            (byte)controlType > 10)
            return;


        CloseControlsWidth(controlType);
    }

    /// <summary>
    /// The arrow is activated from a coroutine so the team panel has time to appear first.
    /// </summary>
    public void ShowmTeamChangeWidth()
    {
        StartCoroutine(ShowmTeamChangeWidthLate());
    }

    public void ShowmTeamChange2Width()
    {
        StartCoroutine(ShowmTeamChangeWidth2Late());
    }
    
    /// <summary>
    /// After 0.8 seconds, acts only when the novice system and the TeamAnchor panel both exist;
    /// otherwise nothing is shown. When the active guide id is 1059, 1060, 1019 or 1020, it first
    /// hides the team panel's child "Sprite (bagbtnselect_2)", sets m_bIsNewGuid and calls
    /// OnShowSubPlayerPanelBtnClick. It then shows the second team-change arrow.
    /// </summary>
    IEnumerator ShowmTeamChangeWidth2Late()
    {
        yield return new WaitForSeconds(0.8f);  // 等待战队界面出现

        NoviceGuideEntitySys sysNovice = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE) as NoviceGuideEntitySys;

        if (sysNovice != null)
        {
            TeamPanel teamPanel = GuiMgr.GetSingel().GetBasePanelOnList("TeamAnchor") as TeamPanel;

            if ((m_objGuideTeamChange2Width != null) &&
                teamPanel != null)
            {
                if (sysNovice.GetAvtiveId() == 1059 ||
                    sysNovice.GetAvtiveId() == 1060 ||
                    sysNovice.GetAvtiveId() == 1019 ||
                    sysNovice.GetAvtiveId() == 1020)
                {
                    GameObject m_objShowSubsPlayerBtnArrow = GuiMgr.GetSingel().GetPanelObj(teamPanel.gameObject, "Sprite (bagbtnselect_2)");
                    m_objShowSubsPlayerBtnArrow.SetActive(false);
                    teamPanel.m_bIsNewGuid = true;
                    teamPanel.OnShowSubPlayerPanelBtnClick();
                }

                m_objGuideTeamChange2Width.SetActive(true);
            }

        }

    }
    /// <summary>
    /// Same checks and steps as ShowmTeamChangeWidth2Late, but ends by showing
    /// m_objGuideTeamChangeWidth.
    /// </summary>
    IEnumerator ShowmTeamChangeWidthLate()
    {
        yield return new WaitForSeconds(0.8f);  // 等待战队界面出现

        NoviceGuideEntitySys sysNovice = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE) as NoviceGuideEntitySys;

        if (sysNovice != null)
        {
            TeamPanel teamPanel = GuiMgr.GetSingel().GetBasePanelOnList("TeamAnchor") as TeamPanel;

            if ((m_objGuideTeamChangeWidth != null) &&
                teamPanel != null)
            {
                if (sysNovice.GetAvtiveId() == 1059 ||
                    sysNovice.GetAvtiveId() == 1060 ||
                    sysNovice.GetAvtiveId() == 1019 ||
                    sysNovice.GetAvtiveId() == 1020)
                {
                    GameObject m_objShowSubsPlayerBtnArrow = GuiMgr.GetSingel().GetPanelObj(teamPanel.gameObject, "Sprite (bagbtnselect_2)");
                    m_objShowSubsPlayerBtnArrow.SetActive(false);
                    teamPanel.m_bIsNewGuid = true;
                    teamPanel.OnShowSubPlayerPanelBtnClick();
                }
             
                m_objGuideTeamChangeWidth.SetActive(true);
            }

        }

    }


    /// <summary>
    /// lateTime is a delay in whole seconds read with int.Parse inside the coroutine, so "2" waits
    /// two seconds and "1.5" throws FormatException.
    /// </summary>
    public void ShowTellTheirWidth(string tellContent, object lateTime)
    {
        StartCoroutine(ShowGuideGameMasterTall(tellContent, lateTime));
    }

    /// <summary>
    /// Empty content or a missing label ends the coroutine before any wait. Otherwise, after the
    /// delay the message box is activated and its label set.
    /// </summary>
    IEnumerator ShowGuideGameMasterTall(string tellContent, object lateTime)
    {
        if(string.IsNullOrEmpty(tellContent))
            yield break;
    
        UILabel contentLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objTellTheirWidth, "LabelTellContent");

        if (contentLabel == null)
            yield break;

        int shouldTime = int.Parse(lateTime.ToString());
        yield return new WaitForSeconds(shouldTime);
        m_objTellTheirWidth.SetActive(true);
        contentLabel.text = tellContent;
    }

    void ShowGuideArrowBoth( Vector3 position, float rotaValue)
    {
        m_objGuideArrowBoth.SetActive(true);
        m_objGuideArrowBoth.transform.localPosition = position;
        m_objGuideArrowBoth.transform.localRotation = new Quaternion(0, 0, rotaValue, 0);
    }

    void ShowGuideArrowWidth(Vector3 position, float rotaValue)
    {
        // The arrow is activated before it is moved, so it appears in the same frame as its new
        // position.
        m_objGuideArrowWidth.SetActive(true);
        m_objGuideArrowWidth.transform.localPosition = position;
        m_objGuideArrowWidth.transform.localRotation = new Quaternion(0, 0, 0, 0);
        // rotaValue is applied in degrees about z through Transform.Rotate after the rotation is
        // overwritten.
        m_objGuideArrowWidth.transform.Rotate(new Vector3(0, 0, rotaValue));
    }

    /// <summary>
    /// All four values go through float.Parse, so a null argument or non-numeric text throws before
    /// the arrow is touched.
    /// </summary>
    public void ShowGuideArrowBoth(object x, object y, object z,object rotaValue)
    {
        float posX = float.Parse(x.ToString());
        float posY = float.Parse(y.ToString());
        float posZ = float.Parse(z.ToString());
        float rotate = float.Parse(rotaValue.ToString());

        ShowGuideArrowBoth(new Vector3(posX, posY, posZ), rotate);
    }

    public void ShowGuideArrowWidth(object x, object y, object z, object rotaValue )
    {
        float posX = float.Parse(x.ToString());
        float posY = float.Parse(y.ToString());
        float posZ = float.Parse(z.ToString());
        float rotate = float.Parse(rotaValue.ToString());

        ShowGuideArrowWidth(new Vector3(posX, posY, posZ), rotate);
    }

    /// <summary>
    /// Places four corner sprites from point, width and hight, and shows nothing if any corner is
    /// missing. For example, point (100, 50), width 200 and hight 80 put upLeft at (99.5, -30),
    /// upRight at (100, 50), downLeft at (300, -30.5) and downRight at (300.5, 49.5).
    /// </summary>
    void ShowBlockHollowBoth(Vector2 point, float width, float hight)
    {
        GameObject upLeft = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowBoth, "SpriteUpLeft");
        GameObject upRight = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowBoth, "SpriteUpRight");
        GameObject downLeft = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowBoth, "SpriteDownLeft");
        GameObject downRight = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowBoth, "SpriteDownRight");

        if (upLeft == null || upRight == null || downLeft == null || downRight == null)
        {
            return;
        }

        m_objBlockHollowBoth.SetActive(true);

        upLeft.transform.localPosition = new Vector3(point.x - 0.5f, point.y - hight, 0);
        upRight.transform.localPosition = new Vector3(point.x, point.y, 0);
        downLeft.transform.localPosition = new Vector3(point.x + width, point.y - hight - 0.5f, 0);
        downRight.transform.localPosition = new Vector3(point.x + width + 0.5f, point.y - 0.5f, 0);
    }

    /// <summary>
    /// Same corner layout as ShowBlockHollowBoth, using the sprites under the stretch-width root.
    /// </summary>
    void ShowBlockHollowWidth(Vector2 point, float width, float hight)
    {
        GameObject upLeft = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowWidth, "SpriteUpLeft");
        GameObject upRight = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowWidth, "SpriteUpRight");
        GameObject downLeft = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowWidth, "SpriteDownLeft");
        GameObject downRight = GuiMgr.GetSingel().GetPanelObj(m_objBlockHollowWidth, "SpriteDownRight");

        if (upLeft == null || upRight == null || downLeft == null || downRight == null)
        {
            return;
        }

        m_objBlockHollowWidth.SetActive(true);

        upLeft.transform.localPosition = new Vector3(point.x - 0.5f, point.y - hight, 0);
        upRight.transform.localPosition = new Vector3(point.x, point.y, 0);
        downLeft.transform.localPosition = new Vector3(point.x + width, point.y - hight - 0.5f, 0);
        downRight.transform.localPosition = new Vector3(point.x + width + 0.5f, point.y - 0.5f, 0);
    }

    /// <summary>
    /// 清晰区域  至少959px 至少539px
    /// </summary>
    /// <param name="x">起点（中心点）x</param>
    /// <param name="y">起点（中心点）y</param>
    /// <param name="width">区域宽</param>
    /// <param name="hight">区域高</param>
    public void ShowBlockHollowBoth(object x, object y, object width, object hight)
    {
        float posX = float.Parse(x.ToString());
        float posY = float.Parse(y.ToString());
        float mWidth = float.Parse(width.ToString());
        float mHight = float.Parse(hight.ToString());

        ShowBlockHollowBoth(new Vector2(posX, posY), mWidth, mHight);
    }

    /// <summary>
    /// 清晰区域  至少959px 至少539px
    /// </summary>
    /// <param name="x">起点（中心点）x</param>
    /// <param name="y">起点（中心点）y</param>
    /// <param name="width">区域宽</param>
    /// <param name="hight">区域高</param>
    public void ShowBlockHollowWidth(object x, object y, object width, object hight)
    {
        float posX = float.Parse(x.ToString());
        float posY = float.Parse(y.ToString());
        float mWidth = float.Parse(width.ToString());
        float mHight = float.Parse(hight.ToString());

        ShowBlockHollowWidth(new Vector2(posX, posY), mWidth, mHight);
    }

    /// <summary>
    /// 回复技能位拉伸界面
    /// </summary>
    public void AtuoDragBagScrollView()
    {
        BagPanel basePanel = GuiMgr.GetComponentOnRoot<BagPanel>("BagPanel");
        if (basePanel != null)
        {
            UIScorllViewEx scorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(basePanel.gameObject, "PlayerPanelScorllView");
            if (scorllView != null)
            {
                scorllView.DragPanel.SetDragAmount(1f, 1f, false);
            }
        }
    }

    /// <summary>
    /// 进入 CardPanel 并移动到 i ，  0 - 5 界面显示 卡牌位置。6 - 9 显示  12  ,10 - 12 显示 5
    /// </summary>
    /// <param name="i"></param>
    public void AtuoDragMainPanel(object i)
    {
        // Indices outside 0 to 12 are ignored, e.g. 13 or -1 returns with no change. Non-numeric
        // text throws FormatException.
        int index = int.Parse(i.ToString());

        if (index > 12 || index < 0)
            return;

        DelayAtuoDragMainPanel(index);
    }

    /// <summary>
    /// Runs in the same frame, with no delay. It recenters the main panel on index, then disables
    /// dragging of the main scroll view; nothing in this class turns dragging back on.
    /// </summary>
    void DelayAtuoDragMainPanel(int index)
    {
        MainPanel mainPanel = GuiMgr.GetComponentOnRoot<MainPanel>("MainPanel");
        if (mainPanel != null)
        {
            mainPanel.Recenter(index);

            // 关闭其拉伸功能
            mainPanel.GetMainScrollView().DragPanel.enabled = false;
        }
    }

    /// <summary>
    /// 保存当前ID位置  意味着在该位置的事件完成了
    /// </summary>
    public void Save()
    {

        // Saves root id 0 through the novice guide system; nothing happens if the main player has
        // no such system.
        NoviceGuideEntitySys sysNovice = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE) as NoviceGuideEntitySys;
        if (sysNovice != null)
        {
            sysNovice.SaveCurRootId(0);
        }
    }
    /// <summary>
    /// 跳转到某个界面
    /// </summary>
    /// <param name="panelName">界面名称</param>
    public void JumpToPanel(object panelName)
    {

        // A null panelName throws on ToString, and an empty name is ignored.
        if (!string.IsNullOrEmpty(panelName.ToString()))
        {
            GuiMgr.GetSingel().JumpToPanel(panelName.ToString()); ;
        }
    }

    #region BtnClick

    /// <summary>
    /// 指示跳过
    /// </summary>
    void CloseGuide(GameObject btn)
    {
        // Sets m_bShouldLockGuide, saves root id -1 and hides the NoviceGuideAnchor panel; without
        // a novice system nothing happens.
        NoviceGuideEntitySys sysNovice = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_NOVICEGUIDE) as NoviceGuideEntitySys;
        if (sysNovice != null)
        {
            sysNovice.m_bShouldLockGuide = true;
            sysNovice.SaveCurRootId(-1);
            GuiMgr.GetSingel().ShowPanelObj("NoviceGuideAnchor", false, true);
        }

    }

    // 下一个
    void Next(GameObject btn)
    {
    }

    void  OnArrowClick(GameObject btn)
    {
    }

    #endregion

}
