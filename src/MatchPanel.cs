/*
 * Drives a match-replay panel. Each tagMatchEvnet passed to DoEvent becomes player cards, tweens,
 * 2D animations, sounds and full-screen movies, and the event is reported back through
 * FireFinishMatchEvent once its presentation ends. Start resolves the child widgets through Init,
 * and Update advances a match clock that pauses while goal sequences and movies play. DoEvent
 * stores the event in m_eventLastDo, refreshes the player lists or team statistics, runs one
 * branch per event type, and then logs a text tip through SendMsgTips. The finishing call comes
 * immediately, from a tween or animation callback, or from OnCGFinished when a movie ends.
 * Playback speed m_fFastForward divides most tween durations, and each team's screen side flips
 * once the match state reaches E_MS_FIRSTHALF.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MatchPanel : MonoBehaviour
{
	/// <summary>
	/// Used as the Z angle, in degrees, that the looping rotation tween in DestoryPlayerCard turns
	/// through every 0.2 s. It is not read anywhere as a time.
	/// </summary>
	private const float m_fTimeOnce = 180f;
	/// <summary>
	/// Match system cached by Init. Only UpdateMatchTime and AddTimeEvent read this field; the
	/// other methods fetch the system again from the main player on each call.
	/// </summary>
	MatchEntitySys m_sysMatch;
	GameObject m_objCardTemp;
	GameObject m_objPlayPanel;
	GameObject m_objPlayerInfoTemp1;
	GameObject m_objPlayerInfoTemp2;
	/// <summary>
	/// Parent objects of the two player-list columns. They receive the rows built by InitPlayerInfo
	/// and are shown or hidden as a pair by UpdateCutoverPanel.
	/// </summary>
	GameObject m_objTeamInfo1;
	GameObject m_objTeamInfo2;
	GameObject m_objTimeEvent;
	/// <summary>
	/// Clock text in MM:SS form, written by UpdateMatchTime. SendMsgTips reads the minutes back
	/// from it when it stamps match-log entries.
	/// </summary>
	UILabel m_uiLabelTime;
	UISlider m_uiSliderTime;
	GameObject m_objFootBall;
	GameObject m_objTeamStatistics;
	GameObject m_objAnimationChange;
	GameObject m_objAnimationMiss;
	GameObject m_objAnimationPass;
	GameObject m_objAnimationRed;
	GameObject m_objAnimationSurmount;
	GameObject m_objAnimationTackle;
	GameObject m_objAnimationWhistle;
	GameObject m_objAnimationWreck;
	GameObject m_objAnimationYellow;
	GameObject m_objAnimationGoal;
	GameObject m_objAnimationShoot;
	GameObject m_objAnimationPenalty;
	GameObject m_objAnimationGoalForLabel;
	GameObject  m_objSpriteInsaidLigth;

	UILabel m_uiLabelMatchInfo;
	/// <summary>
	/// Movie player shared by all movie-based events. PlayMovie sets its path and starts it, and
	/// its onFinished event leads to OnCGFinished, which ends those events.
	/// </summary>
	MobileMovieTexture m_movieTexture;
	GameObject m_objMoviePanel;
	GameObject m_objPlaySkillPanel;
	GameObject m_objLabelEffectScore;
	int m_nEventNum = 0;
	/// <summary>
	/// Set when the first touch moves and cleared when that touch ends, so OnGUI can tell a swipe
	/// from a tap.
	/// </summary>
	bool m_bTouchMove = false;
	/// <summary>
	/// True while the per-player lists are the active view. It chooses what DoEvent refreshes and
	/// which view UpdateCutoverPanel switches to next.
	/// </summary>
	bool m_bShowMemberInfo = true;
	/// <summary>
	/// Time.time at the previous UpdateMatchTime call. The difference from the current frame's time
	/// is what gets added to m_fMatchProcessTime.
	/// </summary>
	float m_fBeginTime  = 0;
	float m_fLastUpdatSliderTime = 0;
	/// <summary>
	/// Time of the last panel switch. Setting it to zero makes the next UpdateCutoverPanel call
	/// switch at once.
	/// </summary>
	float m_fLastUpdatCutOverTime = 0;
	/// <summary>
	/// Seconds the match clock has run, excluding pauses. It is scaled by itfAddationMatchPercent
	/// for the displayed clock and divided by itfMatchAllTime for the progress bar.
	/// </summary>
	float m_fMatchProcessTime = 0;
	/// <summary>
	/// Playback speed, always 1 or more. Most tween durations are written as base / m_fFastForward,
	/// so at speed 2 a 0.5 s tween lasts 0.25 s.
	/// </summary>
	float m_fFastForward = 1f;
	/// <summary>
	/// Event currently being presented. FireFinishMatchEvent sends it and clears it, so each event
	/// is reported at most once.
	/// </summary>
	tagMatchEvnet m_eventLastDo;
    GameObject m_objMatchInfoTemp;
    UIScorllViewEx m_MatchScorllView;
    /// <summary>
    /// Newest entry added to the match log. SendMsgTips recenters the log only while the view is
    /// still on this entry.
    /// </summary>
    GameObject m_objLastMatchScorllViewAdd;
    /// <summary>
    /// Skill name set by PlaySkill and used by the next SendMsgTips call, which passes it as format
    /// argument {0} and then clears it.
    /// </summary>
    string m_strLastSkillName = string.Empty;
	GameObject m_AnimationLose;

	/// <summary>
	/// False while a goal sequence or movie plays. UpdateMatchTime still advances m_fBeginTime
	/// during that time, so paused time is dropped instead of being added when the clock resumes.
	/// </summary>
	bool m_bCanUpdateTime = true;


	/// <summary>
	/// Shrinks the panel to almost nothing before Init and the first data refresh, so the
	/// half-built layout isn't seen. The coroutine restores full scale one frame later.
	/// </summary>
	void Start()
	{
        transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		m_fBeginTime = Time.time;

		Init();
        UpdateMatchInfo();
        RestTeamStatices();

		// Starts the 5 s cutover interval at the moment the panel opens.
		m_fLastUpdatCutOverTime = Time.time;
        // The coroutine runs on the GameMainObj singleton, so its lifetime is tied to that object
        // and not to this component.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
	}

    /// <summary>
    /// Waits one frame, then restores the scale that Start reduced.
    /// </summary>
    IEnumerator Initialization()
    {
        yield return null;
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

	/// <summary>
	/// Only the clock advances every frame. All card and animation work is event driven through
	/// DoEvent.
	/// </summary>
	void Update()
	{
        UpdateMatchTime();
	}


	/// <summary>
	/// Detects a finished swipe on the first touch. Once a Moved phase is seen, the next Ended
	/// phase zeroes m_fLastUpdatCutOverTime. That passes the 5 s test in UpdateCutoverPanel on its
	/// next call, which toggles between player lists and statistics. A tap without movement changes
	/// nothing.
	/// </summary>
	void OnGUI()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
				m_bTouchMove = true;

			if(m_bTouchMove)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					m_fLastUpdatCutOverTime = 0;
					m_bTouchMove = false;
				}
			}
		}
	}

	/// <summary>
	/// Resolves child widgets by name. Each lookup is guarded by a null check, so calling Init
	/// again only fills references that are still missing and never subscribes the movie's
	/// onFinished handler a second time.
	/// </summary>
	void Init()
	{
        if(m_objCardTemp==null)
            m_objCardTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "CardTemp");
        if(m_objPlayPanel==null)
            m_objPlayPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayPanel");
        if(m_objPlayerInfoTemp1==null)
            m_objPlayerInfoTemp1 = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerInfoTemp1");
        if(m_objPlayerInfoTemp2==null)
            m_objPlayerInfoTemp2 = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerInfoTemp2");
        if(m_objTeamInfo1==null)
            m_objTeamInfo1 = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamInfo1");
        if(m_objTeamInfo2==null)
            m_objTeamInfo2 = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamInfo2");
        if(m_uiLabelTime==null)
            m_uiLabelTime = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchTime");
        // TimeEvent is found under the slider and is used only as a hidden template that
        // AddTimeEvent clones. It is looked up only on the pass that also finds the slider.
        if(m_uiSliderTime==null)
		{
			m_uiSliderTime = GuiMgr.GetComponentOnParent<UISlider>(gameObject, "Progress BarTime");
			if(m_objTimeEvent==null)
			{
	            m_objTimeEvent = GuiMgr.GetSingel().GetPanelObj(m_uiSliderTime.gameObject, "TimeEvent");
	            m_objTimeEvent.SetActive(false);
	        }
        }
        if(m_objFootBall==null)
            m_objFootBall = GuiMgr.GetSingel().GetPanelObj(gameObject, "FootBall");
        if(m_objAnimationChange==null)
            m_objAnimationChange = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationChange");
        if(m_objAnimationMiss==null)
            m_objAnimationMiss = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationMiss");
        if(m_objAnimationPass==null)
            m_objAnimationPass = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationPass");
        if(m_objAnimationSurmount==null)
            m_objAnimationSurmount = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationSurmount");
        if(m_objAnimationRed==null)
            m_objAnimationRed = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationRed");
        if(m_objAnimationTackle==null)
            m_objAnimationTackle = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationTackle");
        if(m_objAnimationWhistle==null)
            m_objAnimationWhistle = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationWhistle");
        if(m_objAnimationWreck==null)
            m_objAnimationWreck = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationWreck");
        if(m_objAnimationYellow==null)
            m_objAnimationYellow = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationYellow");
        if(m_objAnimationGoal==null)
            m_objAnimationGoal = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationGoal");
        if(m_objAnimationShoot==null)
            m_objAnimationShoot = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationShoot");
        if(m_objAnimationPenalty==null)
            m_objAnimationPenalty = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationPenalty");
        if(m_objAnimationGoalForLabel==null)
            m_objAnimationGoalForLabel = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationGoalForLabel");
         if(m_objSpriteInsaidLigth==null)
            m_objSpriteInsaidLigth = GuiMgr.GetSingel().GetPanelObj(gameObject, "Sprite (insaidLigth)");
        // OnCGFinished is attached once, together with the first lookup. It ends every movie-based
        // event.
        if(m_movieTexture==null)
		{
            m_movieTexture = GuiMgr.GetComponentOnParent<MobileMovieTexture>(gameObject, "MoviePlayCtrl");
			m_movieTexture.onFinished += OnCGFinished;
		}
        if(m_objMoviePanel==null)
            m_objMoviePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MoviePanel");
        // Statistics start visible. Start fills them through RestTeamStatices right after Init
        // returns.
        if(m_objTeamStatistics==null)
        {
            m_objTeamStatistics = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamStatistics");
            m_objTeamStatistics.SetActive(true);
        }

        // This one-line label stays hidden until PlayMovie shows it over a movie. OnCGFinished
        // hides it again.
        if(m_uiLabelMatchInfo==null)
        {
            m_uiLabelMatchInfo = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelMatchInfo");
            m_uiLabelMatchInfo.gameObject.SetActive(false);
        }
        if(m_objPlaySkillPanel==null)
            m_objPlaySkillPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlaySkillPanel");
        if(m_objLabelEffectScore==null)
            m_objLabelEffectScore = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelEffectScore");

        GameObject objInfoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "InfoPanel");
        if(objInfoPanel!=null)
            objInfoPanel.SetActive(true);

        if (m_objMatchInfoTemp==null)
            m_objMatchInfoTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "MatchInfoLabelTemp");
        if (m_MatchScorllView == null)
            m_MatchScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "MatchInfoScorllViewPanel");
        // Cached only if a main player exists at this point. Otherwise the clock and the time
        // markers stay idle until a later Init call succeeds.
        if (m_sysMatch == null && Global.GetMainPlayer() != null)
            m_sysMatch = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if(m_AnimationLose==null)
            m_AnimationLose = GuiMgr.GetSingel().GetPanelObj(gameObject, "AnimationLose");
    }

    /// <summary>
    /// Builds 11 rows per side from the two row templates and names each row by its index, 0 to 10.
    /// RestPlayerInfo later fills them in child order. Both grids are flagged to reposition on
    /// every pass, and the grid applies that flag during its own update.
    /// </summary>
    public void InitPlayerInfo()
    {
        if (m_objTeamInfo1 != null && m_objPlayerInfoTemp1 != null && m_objTeamInfo2 != null && m_objPlayerInfoTemp2 != null)
        {
            for (int i = 0; i != 11; i++)
            {
                // Each clone's transform is reset after parenting, so the row's local layout comes
                // from the grid and not from the template's placement.
                GameObject objPlayerInfoItem1 = Instantiate(m_objPlayerInfoTemp1) as GameObject;
                if (objPlayerInfoItem1 != null)
                {
                    objPlayerInfoItem1.transform.parent = m_objTeamInfo1.transform;
                    objPlayerInfoItem1.transform.localPosition = Vector3.zero;
                    objPlayerInfoItem1.transform.localScale = Vector3.one;
                    objPlayerInfoItem1.transform.eulerAngles = Vector3.zero;
                    objPlayerInfoItem1.name = i.ToString();
                    objPlayerInfoItem1.SetActive(true);
                }

                GameObject objPlayerInfoItem2 = Instantiate(m_objPlayerInfoTemp2) as GameObject;
                if (objPlayerInfoItem2 != null)
                {
                    objPlayerInfoItem2.transform.parent = m_objTeamInfo2.transform;
                    objPlayerInfoItem2.transform.localPosition = Vector3.zero;
                    objPlayerInfoItem2.transform.localScale = Vector3.one;
                    objPlayerInfoItem2.transform.eulerAngles = Vector3.zero;
                    objPlayerInfoItem2.name = i.ToString();
                    objPlayerInfoItem2.SetActive(true);
                }

                UIGrid gridTeamInfo1 = m_objTeamInfo1.GetComponent<UIGrid>();
                if (gridTeamInfo1 != null)
                {
                    gridTeamInfo1.repositionNow = true;
                }

                UIGrid gridTeamInfo2 = m_objTeamInfo2.GetComponent<UIGrid>();
                if (gridTeamInfo2 != null)
                {
                    gridTeamInfo2.repositionNow = true;
                }
            }
        }
    }

    /// <summary>
    /// Fills the rows under TeamInfo1 with the self team's members and the rows under TeamInfo2
    /// with the enemy's, in child order, whatever the match state. When a team has fewer members
    /// than rows, the first surplus row is hidden and the loop stops there. Any rows after it keep
    /// whatever state they had.
    /// </summary>
    public void RestPlayerInfo()
    {
        if (Global.GetMainPlayer() == null)
            return;

        if (m_objTeamInfo1 == null || m_objTeamInfo2 == null)
            return;

        MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (matchInfoSys == null)
            return;

        tagMatchTeam teamSelf = null;
        tagMatchTeam teamEnemy = null;

        eMatchStates eState = matchInfoSys.itfMatchStates;
        if (eState <= eMatchStates.E_MS_FIRSTHALF)
        {
            teamSelf = matchInfoSys.itfTeamSelf;
            teamEnemy = matchInfoSys.itfTeamEnemy;
        }
        else
        {
            teamSelf = matchInfoSys.itfTeamSelf;
            teamEnemy = matchInfoSys.itfTeamEnemy;
        }

        int nIndex = 0;
        foreach (Transform child in m_objTeamInfo1.transform)
        {
            if (nIndex >= teamSelf.listMember.Count)
            {
                child.gameObject.SetActive(false);
                break;
            }
            else
            {
                UpdatePlayerInfoItem(teamSelf.listMember[nIndex], child.gameObject);
                nIndex++;
            }
        }

        nIndex = 0;
        foreach (Transform child in m_objTeamInfo2.transform)
        {
            if (nIndex >= teamEnemy.listMember.Count)
            {
                child.gameObject.SetActive(false);
                break;
            }
            else
            {
                UpdatePlayerInfoItem(teamEnemy.listMember[nIndex], child.gameObject);
                nIndex++;
            }
        }
    }

    /// <summary>
    /// Finds a row by the GUID that UpdatePlayerInfoItem wrote into its LabelGuid. Returns null
    /// when no row matches.
    /// </summary>
    public GameObject GetPlayerInfoItemObj(int nGUID, GameObject objTeamInfo)
    {
        if (objTeamInfo == null)
            return null;

        foreach (Transform child in objTeamInfo.transform)
        {
            UILabel labelGuid = GuiMgr.GetComponentOnParent<UILabel>(child.gameObject, "LabelGuid");
            // int.Parse throws on label text that isn't an integer, so every child searched here
            // needs a numeric LabelGuid.
            if (labelGuid != null && int.Parse(labelGuid.text) == nGUID)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Writes one member into a row: GUID, name, goal-time text and card markers. The score isn't
    /// written directly. When bScoreChange is set, it is cleared here and the change is animated
    /// through PlayScoreEffect, so each change is shown once. The method ends by activating the
    /// row.
    /// </summary>
    public void UpdatePlayerInfoItem(tagMatchMember member, GameObject objPlayerInfo)
    {
        if (objPlayerInfo == null || member == null)
            return;

        Property property = member.propertyData;

        if (property == null)
            return;

        UILabel labelGuid = GuiMgr.GetComponentOnParent<UILabel>(objPlayerInfo, "LabelGuid");
        if (labelGuid != null)
        {
            labelGuid.text = member.nGUID.ToString();
        }

        UILabel labelName = GuiMgr.GetComponentOnParent<UILabel>(objPlayerInfo, "LabelName");
        if (labelName != null)
        {
            labelName.text = property.ToString((uint)ePlayerCardsDataProperty.NAME);
        }

        UILabel labelScore = GuiMgr.GetComponentOnParent<UILabel>(objPlayerInfo, "LabelScore");
        if (labelScore != null && member.bScoreChange)
        {
            member.bScoreChange = false;
            PlayScoreEffect(labelScore.gameObject, member.nScore);
        }

        UILabel labelStatistics = GuiMgr.GetComponentOnParent<UILabel>(objPlayerInfo, "LabelStatistics");
        if (labelStatistics != null)
        {
            labelStatistics.text = member.strGoalTime.ToString();
        }

        UISprite spriteState = GuiMgr.GetComponentOnParent<UISprite>(objPlayerInfo, "SpriteState");
        if (spriteState != null)
        {
            float fEnergy = property.ToFloat((uint)ePlayerCardsDataProperty.PHYSICAL);
        }

        UISprite spriteCard1 = GuiMgr.GetComponentOnParent<UISprite>(objPlayerInfo, "SpriteCard1");
        UISprite spriteCard2 = GuiMgr.GetComponentOnParent<UISprite>(objPlayerInfo, "SpriteCard2");
        // Both markers are reset first, then yellow counts take priority over red. Two yellows
        // show both markers and one yellow shows the first. Only with no yellows does uRedCardNum
        // == 1 put the red sprite on the first marker. Any other count leaves both hidden.
        if (spriteCard1 != null && spriteCard2 != null)
        {
            spriteCard1.gameObject.SetActive(false);
            spriteCard2.gameObject.SetActive(false);
            if (member.uYellowCardNum == 2)
            {
                spriteCard1.gameObject.SetActive(true);
                spriteCard2.gameObject.SetActive(true);

                spriteCard1.spriteName = "bisai_huang";
                spriteCard2.spriteName = "bisai_huang";
            }
            else if (member.uYellowCardNum == 1)
            {
                spriteCard1.gameObject.SetActive(true);
                spriteCard1.spriteName = "bisai_huang";
            }
            else if (member.uRedCardNum == 1)
            {
                spriteCard1.gameObject.SetActive(true);
                spriteCard1.spriteName = "bisai_hong";
            }
        }
        objPlayerInfo.SetActive(true);
    }

    /// <summary>
    /// Fills a card's head texture, background, ability, name, position type and star bar from the
    /// member's property data. The method does nothing without property data.
    /// </summary>
    public void UpdateCardPropert(tagMatchMember member, GameObject objCard)
    {
        Property property = member.propertyData;
        if (property == null)
            return;

        UITexture uiTexSpriteHead = GuiMgr.GetComponentOnParent<UITexture>(objCard, "SpriteHead");
        if (uiTexSpriteHead != null)
        {
            GuiMgr.SetPlayerHalfTexture(ref uiTexSpriteHead, property.ToString((uint)ePlayerCardsDataProperty.PIC));
        }

		int nStar = property.ToInt((uint)ePlayerCardsDataProperty.STAR_LEVEL);
        UISprite uiSpriteHeadBg = GuiMgr.GetComponentOnParent<UISprite>(objCard, "SpriteHeadBg");
        if (uiSpriteHeadBg != null)
        {
            GuiMgr.SetPlayerCardsStarLevelBg(ref uiSpriteHeadBg, ref property);
        }

        UILabel labelAbility = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelAbility");
        if (labelAbility != null)
        {
            labelAbility.text = member.nAbilityVal.ToString();
        }

        UILabel labelCardName = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelCardName");
        if (labelCardName != null)
        {
            labelCardName.text = property.ToString((uint)ePlayerCardsDataProperty.NAME);
        }

        // A missing type label or type sprite ends the method here, so the star bar below isn't
        // updated either.
        UILabel labelCardTypeName = GuiMgr.GetComponentOnParent<UILabel>(objCard, "LabelCardTypeName");
        if (labelCardTypeName == null)
            return;
        UISprite spriteCardType = GuiMgr.GetComponentOnParent<UISprite>(objCard, "SpriteCardType");
        if (spriteCardType == null)
            return;

		// GOOD_LOC values 1 to 4 each pick a localized text token and a cardtype sprite. Any other
		// value leaves both as they were.
		int native = property.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC);
        if (native == 1)
        {
            labelCardTypeName.text = "@{996}@";
            spriteCardType.spriteName = "cardtype1";
        }
        else if (native == 2)
        {
            labelCardTypeName.text = "@{997}@";
            spriteCardType.spriteName = "cardtype2";
        }
        else if (native == 3)
        {
            labelCardTypeName.text = "@{998}@";
            spriteCardType.spriteName = "cardtype3";
        }
        else if (native == 4)
        {
            labelCardTypeName.text = "@{999}@";
            spriteCardType.spriteName = "cardtype4";	
        }

        UISlider slider = GuiMgr.GetComponentOnParent<UISlider>(objCard, "Progress Bar");
        if (slider != null)
        {
            // Maps the star level onto 0..1 over five stars. For example, 3 stars gives 0.6.
            slider.sliderValue = (float)nStar / 5f;
        }
    }

    public void ShowCardFootBall(GameObject objCard, bool bShow)
    {
        if (objCard != null)
        {
            GameObject objCardFootBall = GuiMgr.GetSingel().GetPanelObj(objCard, "cardFootBall");
            if (objCardFootBall != null)
            {
                objCardFootBall.SetActive(bShow);
            }
        }
    }

    /// <summary>
    /// Writes both team names, goal counts and logos into the header. Before E_MS_FIRSTHALF the
    /// self team fills slot 1; from that state on the two teams are swapped. This matches the
    /// screen side that CreatePlayerCard and GetCardMovePos give each team. Returns without changes
    /// when there is no main player or match system.
    /// </summary>
    public void UpdateMatchInfo()
    {
        if (Global.GetMainPlayer() == null)
            return;

		MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;

        if(matchInfoSys==null)
            return;

        tagMatchTeam teamSelf = null;
        tagMatchTeam teamEnemy = null;

        eMatchStates eState = matchInfoSys.itfMatchStates;
        if(eState < eMatchStates.E_MS_FIRSTHALF)
        {
            teamSelf = matchInfoSys.itfTeamSelf;
            teamEnemy = matchInfoSys.itfTeamEnemy;
        }
        else
        {
            teamSelf = matchInfoSys.itfTeamEnemy;   
            teamEnemy = matchInfoSys.itfTeamSelf;
        }

        UILabel labelTeamName1 = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTeamName1");
        if (labelTeamName1 != null)
        {
            labelTeamName1.text = teamSelf.strName;
        }
        UILabel labelTeamScore1 = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTeamScore1");
        if (labelTeamScore1 != null)
        {
            labelTeamScore1.text = teamSelf.nGoalNum.ToString();
        }
        UITexture spriteTeamIcon1 = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteTeamIcon1");
        if (spriteTeamIcon1 != null)
        {
            GuiMgr.SetTeamIconTexture(ref spriteTeamIcon1, teamSelf.nLogo.ToString());
        }

        UILabel labelTeamName2 = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTeamName2");
        if (labelTeamName2 != null)
        {
            labelTeamName2.text = teamEnemy.strName;
        }
        UILabel labelTeamScore2 = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTeamScore2");
        if (labelTeamScore2 != null)
        {
            labelTeamScore2.text = teamEnemy.nGoalNum.ToString();
        }
        UITexture spriteTeamIcon2 = GuiMgr.GetComponentOnParent<UITexture>(gameObject, "SpriteTeamIcon2");
        if (spriteTeamIcon2 != null)
        {
            GuiMgr.SetTeamIconTexture(ref spriteTeamIcon2, teamEnemy.nLogo.ToString());
        }
    }

    /// <summary>
    /// Adds the frame time to m_fMatchProcessTime unless the clock is paused, then redraws the
    /// clock and progress bar at most every 0.05 s. Displayed seconds are m_fMatchProcessTime /
    /// itfAddationMatchPercent * 60: with 90 s of run time and a percent of 2, the clock reads
    /// 45:00. The bar value is m_fMatchProcessTime / itfMatchAllTime. Redrawing waits until the
    /// label, the slider and the cached match system all exist.
    /// </summary>
    public void UpdateMatchTime()
    {
        if (m_bCanUpdateTime)
            m_fMatchProcessTime += Time.time - m_fBeginTime;

        // Reset even while paused, so paused time is never added when the clock resumes.
        m_fBeginTime = Time.time;
        if (m_uiLabelTime != null && Time.time - m_fLastUpdatSliderTime >= 0.05f
            && m_uiSliderTime != null && m_sysMatch != null)
        {
            float fTime = m_fMatchProcessTime / m_sysMatch.itfAddationMatchPercent * 60f;

            int nMin = (int)(fTime / 60);
            int nSec = (int)(fTime % 60);
            // Minutes and seconds are zero-padded to two digits. Minutes have no cap, so 100
            // minutes prints as 100:00.
            string strTime = string.Format("{0}:{1}", nMin.ToString().PadLeft(2, '0'), nSec.ToString().PadLeft(2, '0'));
            m_uiLabelTime.text = strTime;
            m_fLastUpdatSliderTime = Time.time;

            m_uiSliderTime.sliderValue = m_fMatchProcessTime / m_sysMatch.itfMatchAllTime;
        }
    }

    /// <summary>
    /// Alternates between team statistics and the two player lists at most once every 5 s. Each
    /// switch refreshes the view that has just been hidden, and m_bShowMemberInfo records which
    /// view comes next.
    /// </summary>
    public void UpdateCutoverPanel()
    {
        if (m_objTeamInfo1 != null && m_objTeamInfo2 != null && m_objTeamStatistics != null
            && Time.time - m_fLastUpdatCutOverTime >= 5f )
        {
            m_fLastUpdatCutOverTime = Time.time;
            if (m_bShowMemberInfo)
            {
                m_objTeamStatistics.SetActive(true);
                m_objTeamInfo1.SetActive(false);
                m_objTeamInfo2.SetActive(false);
                m_bShowMemberInfo = false;
                RestPlayerInfo();
            }
            else
            {
                m_objTeamStatistics.SetActive(false);
                m_objTeamInfo1.SetActive(true);
                m_objTeamInfo2.SetActive(true);
                m_bShowMemberInfo = true;
                RestTeamStatices();
            }
        }
    }


    /// <summary>
    /// Clones the card template, attaches a card entity that GuiMgr builds at 0.68 scale, and
    /// parents the clone to PlayPanel under the name PlayerCard plus GUID, which is how
    /// GetPlayerCard finds it again. The card starts off-screen: x -534 for the left-side team and
    /// +534 for the right. The left side holds the self team before E_MS_FIRSTHALF and the enemy
    /// after it. Returns null for a null member, a missing template or main player, or when the
    /// entity can't be created.
    /// </summary>
    public GameObject CreatePlayerCard(tagMatchMember member)
    {
        if (member != null &&  m_objCardTemp != null && Global.GetMainPlayer() != null)
        {
            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys == null)
                return null;

            eMatchStates eState = matchInfoSys.itfMatchStates;

			// True before the first-half state. GetCardMovePos, UpdateAttackInfo,
			// IsPlay2DAnimationReverse and DoEvent use the same test, so they all agree on which
			// team is on the left.
			bool bTeamSelf = (eState >= eMatchStates.E_MS_FIRSTHALF) ? false : true; 

            GameObject objCardClone = Instantiate(m_objCardTemp) as GameObject;
            if (objCardClone != null)
            {
                // The level argument is passed twice, as both level values the entity builder
                // takes.
                GameObject objFightEntity = GuiMgr.GetSingel().CreatePlayerCardEntity((uint)member.nSid, member.nLevel, member.nLevel, member.nAbilityVal);
                if (objFightEntity == null)
                    return null;

                objFightEntity.transform.parent = objCardClone.transform;
                objFightEntity.transform.localScale = new Vector3(0.68f, 0.68f, 1f);
                objFightEntity.transform.localPosition = Vector3.zero;
                objFightEntity.transform.eulerAngles = Vector3.zero;

                objCardClone.name = "PlayerCard" + member.nGUID.ToString();
                objCardClone.transform.parent = m_objPlayPanel.transform;

                GameObject objCardFootBall = GuiMgr.GetSingel().GetPanelObj(objCardClone, "cardFootBall");

				// A member counts as left side when it belongs to the self team before the first
				// half, or to the enemy from then on.
				if ((bTeamSelf && member.teamPtr == matchInfoSys.itfTeamSelf) ||
				    (!bTeamSelf && member.teamPtr == matchInfoSys.itfTeamEnemy))
                {
                    objCardClone.transform.localPosition = new Vector3(-534f, -180f, -2f);
                }
                else
                {
                    // Right-side cards mirror the ball marker's local x, so the ball appears on
                    // the opposite edge from where it sits on left-side cards.
                    objCardClone.transform.localPosition = new Vector3(534f, -180f, -2f);
                    if (objCardFootBall != null)
                    {
                        Vector3 vCardFootBallPos = objCardFootBall.transform.localPosition;
                        objCardFootBall.transform.localPosition = new Vector3(-vCardFootBallPos.x, vCardFootBallPos.y, vCardFootBallPos.z);
                    }
                }

                objCardClone.transform.localScale = Vector3.one;
                objCardClone.transform.eulerAngles = Vector3.zero;
                objCardClone.SetActive(true);
				return objCardClone;
            }
        }
        return null;
    }
    /// <summary>
    /// Looks a card up by its PlayerCard+GUID name. Cards being destroyed are renamed first, so
    /// they are never returned.
    /// </summary>
    public GameObject GetPlayerCard(int nGUID)
    {
        if (m_objPlayPanel != null)
        {
            GameObject objPlayerCard = GuiMgr.GetSingel().GetPanelObj(m_objPlayPanel, "PlayerCard" + nGUID.ToString());
            if (objPlayerCard != null)
            {
                return objPlayerCard;
            }
        }
        return null;
    }
    public void DestoryPlayerCard(int nGUID, bool bFlyEffect)
    {
        if (m_objPlayPanel != null)
        {
            GameObject objPlayerCard = GetPlayerCard(nGUID);
            if (objPlayerCard != null)
            {
                DestoryPlayerCard(objPlayerCard, bFlyEffect);
            }
        }
    }
    /// <summary>
    /// Renames the card at once so GUID lookups ignore it, fades its panel alpha to 0 over 0.5 /
    /// m_fFastForward s, and destroys it when the fade ends. With bFlyEffect the card also spins,
    /// shrinks to 0.1 and moves towards (±640, 300), taking the sign from its own x so it leaves on
    /// its own side. The spin, shrink and move keep fixed durations, so at speed 2 the destroy at
    /// 0.25 s comes before the 0.5 s move ends.
    /// </summary>
    public void DestoryPlayerCard(GameObject objCard, bool bFlyEffect)
    {
        if (objCard != null)
        {
            objCard.name = "DestoryPlayerCard";

            if (bFlyEffect)
            {
                // A looping rotation to m_fTimeOnce degrees every 0.2 s keeps the card spinning
                // until it is destroyed.
                TweenRotation tr = TweenRotation.Begin(objCard, 0.2f, Quaternion.Euler(0.0f, 0.0f, m_fTimeOnce));
                tr.style = UITweener.Style.Loop;

                TweenScale ts = TweenScale.Begin(objCard, 0.5f, new Vector3(0.1f, 0.1f, 0.1f));

                Vector3 v3Move;
                if (objCard.transform.localPosition.x >= 0)
                    v3Move = new Vector3(640, 300, 0);
                else
                    v3Move = new Vector3(-640, 300, 0);

                TweenPosition tp = TweenPosition.Begin(objCard, 0.5f, v3Move);
                tp.method = UITweener.Method.EaseOut;
            }

            // The fade is the only tween scaled by playback speed. Its callback owns the
            // destruction, so a card removed by other means stops its callback along with it.
            TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCard, 0.5f / m_fFastForward, 0.0f);
            tap.onFinished = delegate(UITweener uiTweener) {
                    GameObject.DestroyObject(objCard);
            };
        }
    }

    /// <summary>
    /// Starts the fade-and-destroy of every card on the play panel, without the fly effect. Each
    /// card is destroyed when its fade finishes, not during this loop.
    /// </summary>
    public void ClearPlayPanel()
    {
        if (m_objPlayPanel != null)
        {
            foreach (Transform child in m_objPlayPanel.transform)
            {
                DestoryPlayerCard(child.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Returns where a member's card settles: x -270 on the left side and +270 on the right, so
    /// cards slide in from ±534 towards the middle. Returns Vector3.zero when the member or match
    /// system is missing.
    /// </summary>
    public Vector3 GetCardMovePos(tagMatchMember member)
    {
        if (member != null && Global.GetMainPlayer() != null)
        {
            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys != null)
            {
				eMatchStates eState = matchInfoSys.itfMatchStates;
				bool bTeamSelf = (eState >= eMatchStates.E_MS_FIRSTHALF) ? false : true; 

				if((bTeamSelf && member.teamPtr == matchInfoSys.itfTeamSelf) ||
                   (!bTeamSelf && member.teamPtr == matchInfoSys.itfTeamEnemy))
                {
                    return new Vector3(-270, -180, -2);
                }
                else
                {
                    return new Vector3(270, -180, -2);
                }
            }
        }
        return Vector3.zero; 
    }

    /// <summary>
    /// Reports the event held in m_eventLastDo through the main player's event service and clears
    /// it. Later calls do nothing until DoEvent records the next event. Every DoEvent branch has to
    /// reach this call, either directly or through a tween, animation or movie callback.
    /// </summary>
    public void FireFinishMatchEvent()
    {
        if (Global.GetMainPlayer() == null)
            return;

        if (m_eventLastDo == null)
            return;

        tagEntityFinishMatchEvent finishMatchEvent = new tagEntityFinishMatchEvent();
        if (finishMatchEvent != null)
        {
            finishMatchEvent.matchEvent = m_eventLastDo;
            // The field is cleared before firing. If a handler starts the next event from inside
            // FireEvent, the new m_eventLastDo it sets is therefore not erased afterwards.
            m_eventLastDo = null;
            Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_FINISH_MATCHEVENT, finishMatchEvent);
        }
    }

    /// <summary>
    /// Moves the shared FootBall widget from the source card's ball marker to the destination
    /// card's marker. Both markers' world positions are converted into the ball's parent space, so
    /// the tween stays correct whatever parents and scales the cards have. If either card, either
    /// marker or the ball is missing, nothing happens and onFinished is never called.
    /// </summary>
    public void PlayPassBall(GameObject objSrcCard, GameObject objDesCard, UITweener.OnFinished onFinished)
    {
        if (objSrcCard != null && objDesCard != null && m_objFootBall != null)
        {
            GameObject objSrcFootBall = GuiMgr.GetSingel().GetPanelObj(objSrcCard, "cardFootBall");
            GameObject objDesFootBall = GuiMgr.GetSingel().GetPanelObj(objDesCard, "cardFootBall");

            if (objSrcFootBall != null && objDesFootBall != null)
            {
                // Positions are read once, at the start of the tween. Moving a card afterwards
                // doesn't change where the ball lands.
                Vector3 v3FootBallSrcPos = m_objFootBall.transform.parent.InverseTransformPoint(objSrcFootBall.transform.position);
                Vector3 v3FootBallDesPos = m_objFootBall.transform.parent.InverseTransformPoint(objDesFootBall.transform.position);
                
                m_objFootBall.SetActive(true);
                TweenPosition tp = TweenPosition.Begin(m_objFootBall, 0.5f / m_fFastForward, v3FootBallDesPos);
                if (tp != null)
                {
                    tp.from = v3FootBallSrcPos;
                    tp.to = v3FootBallDesPos;
                    tp.onFinished = onFinished;
                    tp.method = UITweener.Method.EaseOut;
                }
            }
        }
    }

    /// <summary>
    /// Fills the two LabelGongFangTem labels and the banner sprite according to whether the member
    /// is on the left-side team. The two localized tokens trade places between the two cases.
    /// </summary>
    public void UpdateAttackInfo(tagMatchMember member)
    {
        if (member != null && Global.GetMainPlayer() != null)
        {
            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys != null)
            {
                eMatchStates eState = matchInfoSys.itfMatchStates;
                bool bTeamSelf = (eState >= eMatchStates.E_MS_FIRSTHALF) ? false : true;

                UILabel labelGongFangTem1 = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelGongFangTem1");
                UILabel labelGongFangTem2 = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelGongFangTem2");
                UISprite spriteZhanBao = GuiMgr.GetComponentOnParent<UISprite>(gameObject, "Spritezhanbaodiban");
                if (labelGongFangTem1 != null && labelGongFangTem2 != null && spriteZhanBao != null)
                {
                    if ((bTeamSelf && member.teamPtr == matchInfoSys.itfTeamSelf) ||
                    (!bTeamSelf && member.teamPtr == matchInfoSys.itfTeamEnemy))
                    {
                        labelGongFangTem1.text = "@{315}@";
                        labelGongFangTem2.text = "@{316}@";
                        spriteZhanBao.spriteName = "bisai_zhanbao1";
                    }
                    else
                    {
                        labelGongFangTem1.text = "@{316}@";
                        labelGongFangTem2.text = "@{315}@";
                        spriteZhanBao.spriteName = "bisai_zhanbao2";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks the member up by GUID and passes it to the member overload. An unknown GUID or a
    /// missing match system gives false.
    /// </summary>
    public bool IsPlay2DAnimationReverse(GameObject objAnimation, int nGUID)
    {
        if (Global.GetMainPlayer() != null && objAnimation != null)
        {
            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys != null)
            {
                return IsPlay2DAnimationReverse(objAnimation, matchInfoSys.GetMember(nGUID));
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether a 2D animation plays mirrored for this member; bSelf means the member is on
    /// the left side. Pass, Tackle and Wreck mirror for left-side members. Miss, Red, Surmount,
    /// Whistle, Yellow, Goal and Shoot mirror for right-side members. Change never mirrors, and any
    /// other object, such as Penalty or GoalForLabel, gives false.
    /// </summary>
    public bool IsPlay2DAnimationReverse(GameObject objAnimation, tagMatchMember member)
    {
        if (member != null && Global.GetMainPlayer() != null && objAnimation != null)
        {
            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys != null)
            {
                eMatchStates eState = matchInfoSys.itfMatchStates;
                bool bTeamSelf = (eState >= eMatchStates.E_MS_FIRSTHALF) ? false : true;
                bool bSelf = false;

                if ((bTeamSelf && member.teamPtr == matchInfoSys.itfTeamSelf) ||
                (!bTeamSelf && member.teamPtr == matchInfoSys.itfTeamEnemy))
                {
                    bSelf = true;
                }
                else
                {
                    bSelf = false;
                }

                if (objAnimation == m_objAnimationChange)
                {
                    return false;
                }
                else if (objAnimation == m_objAnimationMiss)
                {
                    return !bSelf;
                }
                else if (objAnimation == m_objAnimationPass)
                {
                    return (bSelf == true);
                }
                else if (objAnimation == m_objAnimationRed)
                {
                    return !bSelf;
                }
                else if (objAnimation == m_objAnimationSurmount)
                {
                    return !bSelf;
                }
                else if (objAnimation == m_objAnimationTackle)
                {
                    return (bSelf == true);
                }
                else if (objAnimation == m_objAnimationWhistle)
                {
                    return !bSelf;
                }
                else if (objAnimation == m_objAnimationWreck)
                {
                    return (bSelf == true);
                }
                else if (objAnimation == m_objAnimationYellow)
                {
                    return !bSelf;
                }
                else if (objAnimation == m_objAnimationGoal)
                {
                    return !bSelf;
                }
                else if (objAnimation == m_objAnimationShoot)
                {
                    return !bSelf;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Attaches a copy of the AnimationLose template to the card, 50 units forward in z, so it
    /// draws over the card and is removed along with it.
    /// </summary>
    private void AddLoseAnimation(GameObject card)
    {
        if (m_AnimationLose != null)
        {
                GameObject objCloneAnimationLose = Instantiate(m_AnimationLose) as GameObject;
                if (objCloneAnimationLose != null)
                {
                    objCloneAnimationLose.transform.parent = card.transform;
                    objCloneAnimationLose.transform.localScale = Vector3.one;
                    objCloneAnimationLose.transform.localPosition = new Vector3(0f, 0f, -50f);
                    objCloneAnimationLose.SetActive(true);
                }
        }
    }

    /// <summary>
    /// Presents one match event. listVall[0] is the text id read by SendMsgTips, and the entries
    /// after it are member GUIDs whose roles depend on the event type. The event is stored first,
    /// so every later FireFinishMatchEvent reports it. Branches that return early when a member is
    /// missing also skip the statistics refresh and the tip at the end.
    /// </summary>
    public void DoEvent(tagMatchEvnet matchEvent)
    {
        if (matchEvent == null || Global.GetMainPlayer() == null)
            return;

        MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (matchInfoSys == null)
            return;

        m_eventLastDo = matchEvent;

        eMatchStates eState = matchInfoSys.itfMatchStates;
        bool bTeamSelf = (eState >= eMatchStates.E_MS_FIRSTHALF) ? false : true; 

        m_nEventNum++;
        // Refreshes whichever view is active, player lists or statistics, before presentation
        // starts.
        if (m_bShowMemberInfo)
            RestPlayerInfo();
        else
            RestTeamStatices();

        // Event types with nothing to show finish at once. The statistics refresh and the tip
        // below still run for them.
        if (matchEvent.eType == eMatchEventType.E_MET_NONE)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_DRIBBLING)
        {
            ClearPlayPanel();

            // If either member is unknown, the event finishes here, before any card is created.
            tagMatchMember memberAttack = matchInfoSys.GetMember(matchEvent.listVall[1]);
            if (memberAttack == null)
            {
                FireFinishMatchEvent();
                return;
            }

            tagMatchMember memberDefend = matchInfoSys.GetMember(matchEvent.listVall[2]);
            if (memberDefend == null)
            {
                FireFinishMatchEvent();
                return;
            }

            GameObject objCardAttack = CreatePlayerCard(memberAttack);
            GameObject objCardDefend = CreatePlayerCard(memberDefend);
            if (objCardAttack != null && objCardDefend != null)
            {
                ShowCardFootBall(objCardAttack, true);

                // The attacker gets the ball marker and slides in from off-screen to its settle
                // position.
                TweenPosition tp1 = TweenPosition.Begin(objCardAttack, 0.5f / m_fFastForward, GetCardMovePos(memberAttack));
                tp1.method = UITweener.Method.EaseIn;

                TweenPosition tp2 = TweenPosition.Begin(objCardDefend, 0.5f / m_fFastForward, GetCardMovePos(memberDefend));
                tp2.method = UITweener.Method.EaseIn;
                // The defender starts after a delay equal to the attacker's duration. At speed 2
                // the attacker moves from 0 to 0.25 s and the defender from 0.25 to 0.5 s, and the
                // event finishes when the defender arrives.
                tp2.delay = 0.5f / m_fFastForward;

                AddLoseAnimation(objCardDefend);
                tp2.onFinished = delegate(UITweener tween)
                {
                    FireFinishMatchEvent();
                };
            }
            else
                FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_BREAKTHROUGH)
        {
            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardAttack1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            if (Random.Range(1, 2) == 1)
            {
                AudioManager.GetSingel().PlaySound("huanhu", false);
            }
            
            AudioManager.GetSingel().PlaySound("tupo", false);

            GameObject objCardDefend1 = GetPlayerCard(matchEvent.listVall[2]);
            if (objCardDefend1 != null)
            {
                AddLoseAnimation(objCardDefend1);
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                // The defender is looked up by GUID again when the animation ends. If that card no
                // longer exists, the event finishes without the movie.
                GameObject objCardDefend = GetPlayerCard(matchEvent.listVall[2]);
                if (objCardDefend != null)
                {
                    DestoryPlayerCard(objCardDefend, false);

                    // Ends the attacker's blinking by fading its panel back to full alpha.
                    TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardAttack1, 0.2f / m_fFastForward, 1f);

                    tagMatchMember memberDefend = matchInfoSys.GetMember(matchEvent.listVall[3]);
                    if (memberDefend == null)
                    {
                        FireFinishMatchEvent();
                        return;
                    }

                    GameObject objCardDefend2 = CreatePlayerCard(memberDefend);
                    if (objCardDefend2 != null)
                    {
                        AddLoseAnimation(objCardDefend2);

                        TweenPosition tp = TweenPosition.Begin(objCardDefend2, 0.5f / m_fFastForward, GetCardMovePos(memberDefend));
                        tp.method = UITweener.Method.EaseIn;
                        tp.onFinished = delegate(UITweener tween2)
                        {
                            PlayMovie("tupo");
                        };
                    }
                    else
                        FireFinishMatchEvent();
                }
                else
                    FireFinishMatchEvent();
            };
            PlayAnimation2D.Play(m_objAnimationSurmount, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationSurmount, matchEvent.listVall[1]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_DRIBBLINGDESTRUCTION)
        {
            GameObject objCardDefend1 = GetPlayerCard(matchEvent.listVall[2]);
            if (objCardDefend1 != null)
            {
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardDefend1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                AddLoseAnimation(objCardAttack1);
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                GameObject objCardAttack = GetPlayerCard(matchEvent.listVall[1]);
                DestoryPlayerCard(objCardAttack, true);
                ShowCardFootBall(objCardAttack, false);
                ShowCardFootBall(objCardDefend1, true);
                TweenAlphaUiPanel.Begin(objCardDefend1, 0.2f / m_fFastForward, 1f);
                FireFinishMatchEvent();
            };
            // Mirroring is taken from member [2] here, not from [1].
            PlayAnimation2D.Play(m_objAnimationWreck, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationWreck, matchEvent.listVall[2]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_YELLOWCARD)
        {
            AudioManager.GetSingel().PlaySound("warring", false);

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                FireFinishMatchEvent();
            };
            PlayAnimation2D.Play(m_objAnimationYellow, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationYellow, matchEvent.listVall[1]));

            tagMatchMember memberFoul = matchInfoSys.GetMember(matchEvent.listVall[1]);
            if (memberFoul != null)
            {
                // Added right away, at the current slider position, not when the animation ends.
                AddTimeEvent(2, memberFoul.teamPtr == matchInfoSys.itfTeamSelf);
            }
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_REDCARD)
        {
            AudioManager.GetSingel().PlaySound("warring", false);
            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                FireFinishMatchEvent();
            };
            PlayAnimation2D.Play(m_objAnimationRed, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationRed, matchEvent.listVall[1]));

            tagMatchMember memberFoul = matchInfoSys.GetMember(matchEvent.listVall[1]);
            if (memberFoul != null)
            {
                AddTimeEvent(3, memberFoul.teamPtr == matchInfoSys.itfTeamSelf);
            }
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_WARNING)
        {
            AudioManager.GetSingel().PlaySound("warring", false);
			OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                FireFinishMatchEvent();
            };
            PlayAnimation2D.Play(m_objAnimationWhistle, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationWhistle, matchEvent.listVall[1]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_INTERCEPT)
        {
            GameObject objCardDefend1 = GetPlayerCard(matchEvent.listVall[2]);
            if (objCardDefend1 != null)
            {
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardDefend1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                AddLoseAnimation(objCardAttack1);
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                GameObject objCardAttack = GetPlayerCard(matchEvent.listVall[1]);
                DestoryPlayerCard(objCardAttack, true);
                ShowCardFootBall(objCardAttack, false);
                ShowCardFootBall(objCardDefend1, true);

                TweenAlphaUiPanel.Begin(objCardDefend1, 0.5f / m_fFastForward, 1f);

                PlayMovie("chanqiu");
            };
            AudioManager.GetSingel().PlaySound("chanqiu", false);
            // The sound starts before the animation, so both begin in the same frame.
            PlayAnimation2D.Play(m_objAnimationTackle, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationTackle, matchEvent.listVall[2]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_STEALS)
        {
            GameObject objCardDefend1 = GetPlayerCard(matchEvent.listVall[2]);
            if (objCardDefend1 != null)
            {
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardDefend1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                AddLoseAnimation(objCardAttack1);
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                GameObject objCardAttack = GetPlayerCard(matchEvent.listVall[1]);
                DestoryPlayerCard(objCardAttack, true);
                ShowCardFootBall(objCardAttack, false);
                ShowCardFootBall(objCardDefend1, true);

                TweenAlphaUiPanel.Begin(objCardDefend1, 0.5f / m_fFastForward, 1f);

                PlayMovie("chanqiu");
            };
            AudioManager.GetSingel().PlaySound("chanqiu", false);
            PlayAnimation2D.Play(m_objAnimationTackle, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationTackle, matchEvent.listVall[2]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_INJURIES)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_PASS)
        {
            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            GameObject objCardDefend1 = GetPlayerCard(matchEvent.listVall[2]);
            if (objCardAttack1 != null && objCardDefend1 != null)
            {
                tagMatchMember memberAttack = matchInfoSys.GetMember(matchEvent.listVall[3]);
                if (memberAttack == null)
                {
                    FireFinishMatchEvent();
                    return;
                }

                tagMatchMember memberDefend = matchInfoSys.GetMember(matchEvent.listVall[4]);
                if (memberDefend == null)
                {
                    FireFinishMatchEvent();
                    return;
                }

                GameObject objCardAttack = CreatePlayerCard(memberAttack);
                if (objCardAttack != null)
                {
                    OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
                    {
                        ShowCardFootBall(objCardAttack1, false);
                        UITweener.OnFinished onFinishPlayPassBall = delegate(UITweener tween1)
                        {
                            if (m_objFootBall != null)
                            {
                                m_objFootBall.SetActive(false);
                            }

                            DestoryPlayerCard(objCardAttack1, false);
                            DestoryPlayerCard(objCardDefend1, false);

                            GameObject objCardDefend = CreatePlayerCard(memberDefend);

                            ShowCardFootBall(objCardAttack, true);
                            TweenPosition tp_attack = TweenPosition.Begin(objCardAttack, 0.5f / m_fFastForward, GetCardMovePos(memberAttack));
                            tp_attack.method = UITweener.Method.EaseIn;
                            // If the new defender can't be created, the attacker still slides in,
                            // but the event finishes immediately.
                            if (objCardDefend == null)
                            {
                                FireFinishMatchEvent();
                                return;
                            }

                            TweenPosition tp_defend = TweenPosition.Begin(objCardDefend, 0.5f / m_fFastForward, GetCardMovePos(memberDefend));
                            tp_defend.method = UITweener.Method.EaseIn;
                            tp_defend.delay = 0.5f / m_fFastForward;

                            tp_defend.onFinished = delegate(UITweener tween2)
                            {
                                FireFinishMatchEvent();
                            };
                        };
                        AudioManager.GetSingel().PlaySound("chuanqiu", false);
                        PlayPassBall(objCardAttack1, objCardAttack, onFinishPlayPassBall);
                    };
                    // Mirroring uses the receiver [3], whose card was just created.
                    PlayAnimation2D.Play(m_objAnimationPass, OnPlayAnimation2D, 0.9f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationPass, memberAttack));
                }
                else
                    FireFinishMatchEvent();
            }
            else
                FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_DESTRUCTIONSHOT)
        {
            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                AddLoseAnimation(objCardAttack1);

                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardAttack1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter1)
            {
                OnTimeCallBack OnPlayAnimation2D1 = delegate(Object objectReferenceParameter2)
                {
                    DestoryPlayerCard(objCardAttack1, true);
                    TweenAlphaUiPanel.Begin(objCardAttack1, 0.2f / m_fFastForward, 1f);
                    FireFinishMatchEvent();
                };
                AudioManager.GetSingel().PlaySound("shepian", false);
                // Mirroring for the second animation is taken from member [2].
                PlayAnimation2D.Play(m_objAnimationWreck, OnPlayAnimation2D1, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationWreck, matchEvent.listVall[2]));
            };
            AudioManager.GetSingel().PlaySound("huanhu", false);
            PlayAnimation2D.Play(m_objAnimationShoot, OnPlayAnimation2D, 0.8f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationShoot, matchEvent.listVall[1]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_GETSHOT)
        {
            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                AddLoseAnimation(objCardAttack1);
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardAttack1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter1)
            {
                OnTimeCallBack OnPlayAnimation2D1 = delegate(Object objectReferenceParameter2)
                {
                    TweenAlphaUiPanel.Begin(objCardAttack1, 0.2f / m_fFastForward, 1f);
                    FireFinishMatchEvent();
                };
                AudioManager.GetSingel().PlaySound("shepian", false);
                PlayAnimation2D.Play(m_objAnimationGoal, OnPlayAnimation2D1, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationGoal, matchEvent.listVall[1]));
            };
            AudioManager.GetSingel().PlaySound("huanhu", false);
            PlayAnimation2D.Play(m_objAnimationShoot, OnPlayAnimation2D, 0.4f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationShoot, matchEvent.listVall[1]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_OUTSHOT)
        {
            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                AddLoseAnimation(objCardAttack1);
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardAttack1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter1)
            {
                OnTimeCallBack OnPlayAnimation2D1 = delegate(Object objectReferenceParameter2)
                {
                    TweenAlphaUiPanel.Begin(objCardAttack1, 0.2f / m_fFastForward, 1f);
                    FireFinishMatchEvent();
                };
                AudioManager.GetSingel().PlaySound("shepian", false);
                PlayAnimation2D.Play(m_objAnimationMiss, OnPlayAnimation2D1, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationMiss, matchEvent.listVall[1]));
            };
            AudioManager.GetSingel().PlaySound("huanhu", false);
            PlayAnimation2D.Play(m_objAnimationShoot, OnPlayAnimation2D, 0.4f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationShoot, matchEvent.listVall[1]));
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_SHOOTINGSUCCESS)
        {
            GameObject objCardAttack1 = GetPlayerCard(matchEvent.listVall[1]);
            if (objCardAttack1 != null)
            {
                TweenAlphaUiPanel tap = TweenAlphaUiPanel.Begin(objCardAttack1, 0.5f / m_fFastForward, 0.0f);
                tap.style = UITweener.Style.PingPong;
            }

            GameObject objCardAttack2 = GetPlayerCard(matchEvent.listVall[2]);
            if (objCardAttack2 != null)
            {
                AddLoseAnimation(objCardAttack2);
            }

            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                DestoryPlayerCard(matchEvent.listVall[2], false);
                if (objCardAttack1 != null)
                {
                    // Scale pulses between 1 and 1.1 in ping-pong style, so it keeps going until
                    // another tween or destruction stops it.
                    TweenScale ts = TweenScale.Begin(objCardAttack1, 0.5f / m_fFastForward, Vector3.one * 1.1f);
                    ts.from = Vector3.one;
                    ts.style = UITweener.Style.PingPong;
                }

                if (m_objSpriteInsaidLigth != null)
                {
                    m_objSpriteInsaidLigth.SetActive(true);
                }

                // Chosen by membership in the self team's list, not by screen side, so the same
                // movie plays in both halves.
                bool IsTeamSelfShoot = matchInfoSys.itfTeamSelf.listMember.Exists(delegate(tagMatchMember child)
                {
                    return child.nGUID == matchEvent.listVall[1];
                });
                if (IsTeamSelfShoot)
                {
                    PlayMovie("changchuanshoot");
                }
                else
                {
                    PlayMovie("shoot1");
                }
            };
            AudioManager.GetSingel().PlaySound("huanhu", false);
            PlayAnimation2D.Play(m_objAnimationShoot, OnPlayAnimation2D, 0.1f, m_fFastForward, this.IsPlay2DAnimationReverse(m_objAnimationShoot, matchEvent.listVall[1]));

            tagMatchMember memberMakeGoals = matchInfoSys.GetMember(matchEvent.listVall[1]);
            if (memberMakeGoals != null)
            {
                AddTimeEvent(1, memberMakeGoals.teamPtr == matchInfoSys.itfTeamSelf);
            }

            // The clock pauses as soon as the goal is presented. OnCGFinished resumes it after the
            // goal label animation.
            m_bCanUpdateTime = false;
            m_fBeginTime = Time.time;
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_USESKILL)
        {
            GameObject objPlayCard = GetPlayerCard(matchEvent.listVall[1]);
            if (objPlayCard != null)
            {
                UITweener.OnFinished onFinishedPlaySkill = delegate(UITweener uiTween)
                {
                    if (m_objPlaySkillPanel != null)
                    {
                        m_objPlaySkillPanel.SetActive(false);
                    }
                };
                // The callback only hides the skill panel. Finishing the event doesn't wait for
                // it.
                this.PlaySkill(matchEvent.listVall[2], objPlayCard, onFinishedPlaySkill);
                FireFinishMatchEvent();
            }
            else
                FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_PENALTIES)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_FREEKICK)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_CORNERKICK)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_SUBSTITUTION)
        {
            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                FireFinishMatchEvent();
            };
            PlayAnimation2D.Play(m_objAnimationChange, OnPlayAnimation2D, 0.1f, m_fFastForward, false);
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_LEAVE)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_CHANGEGOALKEEPER)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_CAPABILITY)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_POSSESSION)
        {
            FireFinishMatchEvent();
        }
        else if (matchEvent.eType == eMatchEventType.E_MET_PENALTY)
        {
            OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
            {
                FireFinishMatchEvent();
            };
            PlayAnimation2D.Play(m_objAnimationPenalty, OnPlayAnimation2D, 0.1f, m_fFastForward, false);
        }
        else
        {
            FireFinishMatchEvent();
        }

        // Runs for every event type once its presentation has started, not after it has finished.
        RestTeamStatices();
        SendMsgTips(matchEvent);
    }

    /// <summary>
    /// Stops any playing movie and hides its panel, then asks the match system to jump ahead.
    /// </summary>
    public void OnJumpBtnClick()
    {
        MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
        if (matchInfoSys != null)
        {
            if (m_objMoviePanel != null && m_movieTexture != null && m_movieTexture.isPlaying)
            {
                m_movieTexture.Stop();
                m_objMoviePanel.SetActive(false);
            }
            matchInfoSys.JumpMatch();
        }
    }

    /// <summary>
    /// Called when a movie ends. The info panels return at end of frame and the match info label is
    /// hidden. After either goal movie, the GoalForLabel animation plays; its callback resumes the
    /// clock, hides the light and refreshes the score header, then finishes the event. After any
    /// other movie, the event finishes and the clock resumes at once.
    /// </summary>
    private void OnCGFinished(MobileMovieTexture sender)
    {
        StartCoroutine(HideInfoPanel(false));
        if (m_uiLabelMatchInfo != null)
        {
            m_uiLabelMatchInfo.gameObject.SetActive(false);
        }

        OnTimeCallBack OnPlayAnimation2D = delegate(Object objectReferenceParameter)
        {
            m_bCanUpdateTime = true;
            // Paths are compared exactly as PlayMovie builds them: the file name plus .ogg.
            if (sender.Path.CompareTo("shoot1.ogg") == 0 || sender.Path.CompareTo("changchuanshoot.ogg") == 0)
            {
                if (m_objSpriteInsaidLigth != null)
                {
                    m_objSpriteInsaidLigth.SetActive(false);
                }
                this.UpdateMatchInfo();
            }
            this.FireFinishMatchEvent();
        };

        if (sender.Path.CompareTo("shoot1.ogg") == 0)
        {
            AudioManager.GetSingel().PlaySound("shepian", false);
            // Both goal movies share the GoalForLabel animation and differ only in the sound
            // played with it.
            PlayAnimation2D.Play(m_objAnimationGoalForLabel, OnPlayAnimation2D, 0.1f, m_fFastForward, false);
        }
        else if (sender.Path.CompareTo("changchuanshoot.ogg") == 0)
        {
			AudioManager.GetSingel().PlaySound("017", false);
            PlayAnimation2D.Play(m_objAnimationGoalForLabel, OnPlayAnimation2D, 0.1f, m_fFastForward, false);
        }
        else
        {
            this.FireFinishMatchEvent();
            m_bCanUpdateTime = true;
        }
    }

    /// <summary>
    /// Raises playback speed by one step, with no upper limit. For example, at 3 a 0.5 /
    /// m_fFastForward tween lasts about 0.17 s.
    /// </summary>
    public void OnBtnFast1()
    {
        m_fFastForward++;

        UILabel labelFast = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelFast");
        labelFast.text = m_fFastForward.ToString();
    }

    /// <summary>
    /// Lowers speed by one. Going from 1 to 0 snaps back to 1, so the speed never drops below 1.
    /// </summary>
    public void OnBtnFast2()
    {
        m_fFastForward--;
        if (m_fFastForward <= 0.0f)
        {
            m_fFastForward = 1f;
        }

        UILabel labelFast = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelFast");
        labelFast.text = m_fFastForward.ToString();
    }

    /// <summary>
    /// Pushes nine team figures into statistics rows Item0 to Item8, with the self team in column 1
    /// and the enemy in column 2 whatever the match state. Values are truncated to int and animated
    /// through PlayScoreEffect instead of being written directly. Item9, if present, has no case
    /// and receives 0 for both teams.
    /// </summary>
    public void RestTeamStatices()
    {
        if (m_objTeamStatistics != null && Global.GetMainPlayer() != null)
        {
            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys != null)
            {
                tagMatchTeam teamSelf = null;
                tagMatchTeam teamEnemy = null;

                eMatchStates eState = matchInfoSys.itfMatchStates;
                if (eState <= eMatchStates.E_MS_FIRSTHALF)
                {
                    teamSelf = matchInfoSys.itfTeamSelf;   
                    teamEnemy = matchInfoSys.itfTeamEnemy;
                }
                else
                {
                    teamSelf = matchInfoSys.itfTeamSelf;
                    teamEnemy = matchInfoSys.itfTeamEnemy;
                }

                for (int i = 0; i != 10; i++)
                {
                    // Rows are found by name, so a row missing from the layout is skipped without
                    // error.
                    GameObject objItem = GuiMgr.GetSingel().GetPanelObj(m_objTeamStatistics, "Item" + i.ToString());
                    if (objItem != null)
                    {
                        UILabel labelTeam1Val = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeam1Val");
                        UILabel labelTeam2Val = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelTeam2Val");
                        if (labelTeam1Val != null && labelTeam2Val != null)
                        {
                            float fTeam1Val = 0f;
                            float fTeam2Val = 0f;
                            if (i == 0)
                            {
                                fTeam1Val = teamSelf.nShotNum;
                                fTeam2Val = teamEnemy.nShotNum;
                            }
                            else if (i == 1)
                            {
                                fTeam1Val = teamSelf.nShotsNum;
                                fTeam2Val = teamEnemy.nShotsNum;
                            }
                            else if (i == 2)
                            {
                                fTeam1Val = teamSelf.nShotOut;
                                fTeam2Val = teamEnemy.nShotOut;
                            }
                            else if (i == 3)
                            {
                                fTeam1Val = teamSelf.nStealsNum;
                                fTeam2Val = teamEnemy.nStealsNum;
                            }
                            else if (i == 4)
                            {
                                fTeam1Val = teamSelf.nFreekickNum;
                                fTeam2Val = teamEnemy.nFreekickNum;
                            }
                            else if (i == 5)
                            {
                                fTeam1Val = teamSelf.nFoulNum;
                                fTeam2Val = teamEnemy.nFoulNum;
                            }
                            else if (i == 6)
                            {
                                fTeam1Val = teamSelf.nYellowCardNum;
                                fTeam2Val = teamEnemy.nYellowCardNum;
                            }
                            else if (i == 7)
                            {
                                fTeam1Val = teamSelf.nRedCardNum;
                                fTeam2Val = teamEnemy.nRedCardNum;
                            }
                            else if (i == 8)
                            {
                                fTeam1Val = teamSelf.nPossessionPercent;
                                fTeam2Val = teamEnemy.nPossessionPercent;
                            }

                            // Only changed values animate. An unchanged figure leaves its label as
                            // it is.
                            PlayScoreEffect(labelTeam1Val.gameObject, (int)fTeam1Val);
                            PlayScoreEffect(labelTeam2Val.gameObject, (int)fTeam2Val);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Animates a label from its current number to fNewVal. A floating +n or -n label pops out of a
    /// copy of LabelEffectScore, then the label counts to the new value and the copy is destroyed;
    /// for example, text 2 and new value 5 shows +3. Nothing happens if the label text is empty,
    /// already equals the new value, or an effect for this widget is still running. float.Parse
    /// throws on non-numeric text.
    /// </summary>
    public void PlayScoreEffect(GameObject objWidget, float fNewVal)
    {
        if (m_objLabelEffectScore == null)
            return;

        // An effect still alive under this sibling name blocks a second one, so changes arriving
        // during the roughly 0.8 s sequence are not shown.
        GameObject objAnimation = GuiMgr.GetSingel().GetPanelObj(objWidget.transform.parent.gameObject, objWidget.name + "LabelEffectScore");
        if (objAnimation != null)
            return;

        UILabel labelWidget = objWidget.GetComponent<UILabel>();
        if (labelWidget != null && !string.IsNullOrEmpty(labelWidget.text))
        {
            float fOldVal = float.Parse(labelWidget.text);
            if (fOldVal != fNewVal)
            {
                // The copy is placed next to the widget, 10 units right and up and 5 forward, so
                // it appears beside the number it describes.
                GameObject objEffectTemp = Instantiate(m_objLabelEffectScore) as GameObject;
                if (objEffectTemp != null)
                {
                    objEffectTemp.transform.parent = objWidget.transform.parent;
                    objEffectTemp.name = objWidget.name + "LabelEffectScore";
                    objEffectTemp.transform.localPosition = new Vector3(objWidget.transform.localPosition.x + 10f,
                                             objWidget.transform.localPosition.y + 10f,
                                             -5f);
                    objEffectTemp.transform.localScale = new Vector3(22f, 22f, 1f);
                    objEffectTemp.SetActive(true);
                    UILabel labelEffect = objEffectTemp.GetComponent<UILabel>();
                    if (fOldVal < fNewVal)
                    {
                        labelEffect.text = "+" + (fNewVal - fOldVal).ToString();
                    }
                    else
                    {
                        labelEffect.text = (fNewVal - fOldVal).ToString();
                    }
                    // Shrinks from twice the label scale to the label scale over 0.5 s, a fixed
                    // duration that playback speed doesn't affect.
                    TweenScale ts = TweenScale.Begin(objEffectTemp, 0.5f, objEffectTemp.transform.localScale);
                    ts.from = objEffectTemp.transform.localScale * 2f;
                    ts.onFinished = delegate(UITweener uiTweener)
                    {
                        objEffectTemp.SetActive(false);
                        // The widget's text changes only here, counting to fNewVal over 0.3 s once
                        // the popup has finished.
                        TweenLabelNumber tln = TweenLabelNumber.Begin(objWidget, 0.3f, fNewVal);
                        tln.onFinished = delegate(UITweener uiTweenerLabelNumber)
                        {
                            // Renamed before destruction, so the sibling-name check above stops
                            // matching at once.
                            objEffectTemp.name = "DestoryObj";
                            GameObject.DestroyObject(objEffectTemp);
                        };
                    };
                }
            }
        }
    }

    /// <summary>
    /// Waits for end of frame, then shows InfoPanel and MatchInfoPanel when bHide is false, or
    /// hides them when it is true. Showing also stops the movie and hides the movie panel. The this
    /// != null test skips the work if the component was destroyed during the wait.
    /// </summary>
    IEnumerator HideInfoPanel(bool bHide)
    {
        yield return new WaitForEndOfFrame();
        if (this != null)
        {
            if (!bHide && m_objMoviePanel != null && m_movieTexture != null)
            {
                m_movieTexture.Stop();
                m_objMoviePanel.SetActive(false);
            }

            GameObject objInfoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "InfoPanel");
            if (objInfoPanel != null)
            {
                objInfoPanel.SetActive(!bHide);
            }

            GameObject objMatchInfoPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "MatchInfoPanel");
            if (objMatchInfoPanel != null)
            {
                objMatchInfoPanel.SetActive(!bHide);
            }
        }
    }

    /// <summary>
    /// Builds the event's text from language entry listVall[0] and shows it on the info label and
    /// as a new line in the scrolling match log. Members are read from listVall[1] to [4] only when
    /// the list is long enough, and missing ones become empty strings. Argument {0} is the pending
    /// skill name or empty; the other arguments are team or player names in an order set per text
    /// id. Ids outside 327 to 363 leave the text empty, but a log line is still added.
    /// </summary>
    public void SendMsgTips(tagMatchEvnet matchEvent)
    {
        if (matchEvent != null && m_uiLabelMatchInfo != null && Global.GetMainPlayer() != null)
        {
            string strTemp = string.Empty;
            int nSizeVall = matchEvent.listVall.Count;

            MatchEntitySys matchInfoSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MATCH) as MatchEntitySys;
            if (matchInfoSys == null)
                return;

            tagMatchMember member1 = null;
            tagMatchMember member2 = null;
            tagMatchMember member3 = null;
            tagMatchMember member4 = null;

            Property property1 = null;
            Property property2 = null;
            Property property3 = null;
            Property property4 = null;

            if (nSizeVall >= 2)
            {
                // Each member slot reads its own GUID entry, and a GUID the match system doesn't
                // know leaves that slot and its property null.
                member1 = matchInfoSys.GetMember(matchEvent.listVall[1]);
                if (member1 != null)
                    property1 = member1.propertyData;
            }
            if (nSizeVall >= 3)
            {
                member2 = matchInfoSys.GetMember(matchEvent.listVall[2]);
                if (member2 != null)
                    property2 = member2.propertyData;
            }
            if (nSizeVall >= 4)
            {
                member3 = matchInfoSys.GetMember(matchEvent.listVall[3]);
                if (member3 != null)
                    property3 = member3.propertyData;
            }
            if (nSizeVall >= 5)
            {
                member4 = matchInfoSys.GetMember(matchEvent.listVall[4]);
                if (member4 != null)
                    property4 = member4.propertyData;
            }

            int nID = matchEvent.listVall[0];
            string strDesc = DataManager.GetLanguage((uint)nID);

            // When the id has no text, no label update or log line happens, and m_strLastSkillName
            // is kept for the next tip.
            if (string.IsNullOrEmpty(strDesc))
                return;

            // For ids 327, 328 and 355 to 357, argument {1} is member [1]'s team name. The other
            // ids use player names.
            if (nID == 327)
            {
                strTemp = string.Format(strDesc, string.Empty, (member1!=null ? member1.teamPtr.strName : string.Empty));
            }
            else if (nID == 328)
            {
                strTemp = string.Format(strDesc, string.Empty, (member1 != null ? member1.teamPtr.strName : string.Empty));
            }
            else if (nID == 329)
            {
                // Id 329 passes five arguments and uses member [3]'s name twice, once as {2} and
                // once as {4}.
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1!=null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property3 != null ? property3.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property3 != null ? property3.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 330)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property3 != null ? property3.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 331)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property3 != null ? property3.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 332)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property3 != null ? property3.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 333)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 334)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 335)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 336)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 337)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 338)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 339)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 340)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 341)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 342)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 343)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 344)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 345)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 346)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 347)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 348)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 349)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 350)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 351)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 352)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 353)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 354)
            {
                strTemp = string.Format(strDesc, m_strLastSkillName, (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property2 != null ? property2.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty), (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 355)
            {
                strTemp = string.Format(strDesc, string.Empty, (member1 != null ? member1.teamPtr.strName : string.Empty));
            }
            else if (nID == 356)
            {
                strTemp = string.Format(strDesc, string.Empty, (member1 != null ? member1.teamPtr.strName : string.Empty));
            }
            else if (nID == 357)
            {
                strTemp = string.Format(strDesc, string.Empty, (member1 != null ? member1.teamPtr.strName : string.Empty));
            }
            else if (nID == 358)
            {
                strTemp = string.Format(strDesc, string.Empty, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 359)
            {
                strTemp = string.Format(strDesc, string.Empty, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 360)
            {
                strTemp = string.Format(strDesc, string.Empty, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 361)
            {
                strTemp = string.Format(strDesc, string.Empty, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 362)
            {
                strTemp = string.Format(strDesc, string.Empty, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }
            else if (nID == 363)
            {
                strTemp = string.Format(strDesc, string.Empty, (property1 != null ? property1.ToString((uint)ePlayerCardsDataProperty.NAME) : string.Empty));
            }

            if (m_uiLabelMatchInfo != null)
            {
                m_uiLabelMatchInfo.text = strTemp;
            }
            // The skill name is used once and cleared here, even when this id's text doesn't
            // include it.
            m_strLastSkillName = string.Empty;

            if (m_objMatchInfoTemp != null && m_MatchScorllView != null)
            {
                // The log colour follows member [1]'s team in absolute terms: the blue tone for
                // the self team, grey otherwise. With no member [1], the blue tone is used.
                bool bIsSelf = true;
                if (member1 != null)
                    bIsSelf = (member1.teamPtr == matchInfoSys.itfTeamSelf);

                // Each tip becomes a new instance of the log template. Entries are only ever added
                // here.
                GameObject objPlayCard = Instantiate(m_objMatchInfoTemp) as GameObject;
                if (objPlayCard != null)
                {
                    Color teamColor = (bIsSelf == true) ? new Color(25.0f / 255.0f, 149.0f / 255.0f, 220.0f / 255.0f) : new Color(188.0f / 255.0f, 188.0f / 255.0f, 188.0f / 255.0f);
                    UILabel labelInfo = GuiMgr.GetComponentOnParent<UILabel>(objPlayCard, "LabelInfo");
                    if (labelInfo != null)
                    {
                        labelInfo.text = strTemp;
                        labelInfo.color = teamColor;
                    }
                    UILabel labelTime = GuiMgr.GetComponentOnParent<UILabel>(objPlayCard, "LabelTime");
                    if (labelTime != null && m_uiLabelTime != null)
                    {
                        // Minutes are taken from the clock text, so 07:42 gives 07'. An empty
                        // clock counts as 00.
                        string strTime = (m_uiLabelTime.text.CompareTo(string.Empty) == 0) ? "00:00" : m_uiLabelTime.text;
                        labelTime.text = strTime.Split(new string[] { ":" }, System.StringSplitOptions.None)[0] + "'";
                        labelTime.color = teamColor;
                    }

                    // The grid is repositioned before centering, so the new entry already has its
                    // final place when Recenter looks at it.
                    m_MatchScorllView.AddItem(objPlayCard);
                    m_MatchScorllView.UIGrid.Reposition();

                    m_MatchScorllView.m_bNeedCenterOnChildEnableCenter = false;
                    UICenterOnChildEx CenterOnChildEx = m_MatchScorllView.ObjGrid.GetComponent<UICenterOnChildEx>();
                    if (CenterOnChildEx != null)
                    {
                        // Recentering happens only when the log is centered on nothing or still on
                        // the previous newest entry, so a reader who has scrolled back is not
                        // moved.
                        if (CenterOnChildEx.centeredObjectTarget == null || CenterOnChildEx.centeredObjectTarget == m_objLastMatchScorllViewAdd)
                        {
                            CenterOnChildEx.Recenter(objPlayCard);
                        }
                    }
                    m_objLastMatchScorllViewAdd = objPlayCard;
                }
            }
        }
    }

    /// <summary>
    /// Shows a skill in chained tweens. The name squashes from 500 to 100 horizontal scale in 0.3 /
    /// m_fFastForward s, then fades over 1 s. The icon then appears, fades and shrinks from 200 to
    /// 1 while it flies from the panel centre to the card, and onFinished is attached to that final
    /// move. The name comes from the skill table, or is the raw id when the skill is unknown, and
    /// is stored for the next SendMsgTips.
    /// </summary>
    public void PlaySkill(int nSkillId, GameObject objPlayCard, UITweener.OnFinished onFinished)
    {
        if (m_objPlaySkillPanel != null && objPlayCard != null)
        {
            UILabel uiLabelSkillName = GuiMgr.GetComponentOnParent<UILabel>(m_objPlaySkillPanel, "LabelSkillName");
            UISprite uiSpriteSkillIcon = GuiMgr.GetComponentOnParent<UISprite>(m_objPlaySkillPanel, "SpriteSkillIcon");
            if (uiLabelSkillName != null && uiSpriteSkillIcon != null)
            {
                m_objPlaySkillPanel.SetActive(true);

                Property skillProperty = DataManager.GetSingel().itfSkillPropertLoader.GetProperty(nSkillId);
                if (skillProperty != null)
                {
                    uiLabelSkillName.text = skillProperty.ToString((uint)ePlayerCardsDataProperty.NAME);
                }
                else
                {
                    uiLabelSkillName.text = nSkillId.ToString();
                }

                m_strLastSkillName = uiLabelSkillName.text;
				uiLabelSkillName.gameObject.SetActive(true);
				uiLabelSkillName.alpha = 1f;
				uiSpriteSkillIcon.gameObject.SetActive(false);
				uiSpriteSkillIcon.alpha = 1f;

				// Alpha is reset to 1 just above, so a panel reused from an earlier skill starts
				// fully visible.
				TweenScale tsSkillName = TweenScale.Begin(uiLabelSkillName.gameObject, 0.3f/m_fFastForward, new Vector3(100f, 100f, 1f));
				tsSkillName.from = new Vector3(500f, 100f, 1f);
				tsSkillName.method = UITweener.Method.EaseOut;

				// The card's world position is captured now, so the icon flies to where the card
				// was when the skill started.
				Vector3 vMovePos = objPlayCard.transform.position;

				tsSkillName.onFinished = delegate(UITweener tweenScaleNmae) {

					// This fade has a fixed 1 s duration that playback speed doesn't shorten.
					TweenAlphaUiPanel tapNmae = TweenAlphaUiPanel.Begin(uiLabelSkillName.gameObject, 1f, 0f);
					tapNmae.onFinished = delegate(UITweener tweenAlphaName) {

						tweenAlphaName.gameObject.SetActive(false);
						uiSpriteSkillIcon.gameObject.SetActive(true);	
						// Fade and shrink run together over 0.5 / m_fFastForward s, while the move
						// below takes a fixed 1 s and is the tween that reports completion.
						TweenAlphaUiPanel tapIcon = TweenAlphaUiPanel.Begin(uiSpriteSkillIcon.gameObject, 0.5f/m_fFastForward, 0f);
						TweenScale tsIcon = TweenScale.Begin(uiSpriteSkillIcon.gameObject, 0.5f/m_fFastForward, new Vector3(1f, 1f, 1f));
						tsIcon.from = new Vector3(200f, 200f, 1f);
						// Converted into the skill panel's local space to serve as the tween
						// target. z is fixed at 1, the same depth as the start point.
						Vector3 v3TargetPos = m_objPlaySkillPanel.transform.InverseTransformPoint(vMovePos);
						v3TargetPos.z = 1f;
						TweenPosition tpIcon = TweenPosition.Begin(uiSpriteSkillIcon.gameObject, 1f, v3TargetPos);
						tpIcon.from = new Vector3(0f, 0f, 1f);
						tpIcon.method = UITweener.Method.EaseOut;
						tpIcon.onFinished = onFinished;
					};
				};
            }
        }
    }

    /// <summary>
    /// Pauses the clock and plays strFileName.ogg on the movie panel, stopping any current movie
    /// first. It shows the match info label over the movie and hides the info panels at end of
    /// frame. OnCGFinished reverses this when the movie ends. The two goal movies also start their
    /// own sounds here.
    /// </summary>
    public void PlayMovie(string strFileName)
    {
        if (m_movieTexture != null)
        {
            m_bCanUpdateTime = false;

            // The panel is activated before playback so the movie texture is visible from its
            // first frame.
            m_objMoviePanel.SetActive(true);
            m_movieTexture.Stop();
			m_movieTexture.Path = strFileName + ".ogg";
            m_movieTexture.Play();
            if (m_uiLabelMatchInfo != null)
            {
                m_uiLabelMatchInfo.gameObject.SetActive(true);
            }

            StartCoroutine(HideInfoPanel(true));

            if (strFileName.CompareTo("shoot1") == 0)
            {
                AudioManager.GetSingel().PlaySound("shepian", false);
            }
            else if (strFileName.CompareTo("changchuanshoot") == 0)
            {
                AudioManager.GetSingel().PlaySound("jinqiu", false);
                AudioManager.GetSingel().PlaySound("peop", false);
              
                AudioManager.GetSingel().PlaySound("huanhu", false); 
            }
        }
    }

    /// <summary>
    /// Places a marker on the time bar for type 1, 2 or 3, which picks one of three event sprites
    /// (goal, yellow and red sprites). The marker's x is sliderValue * 890, so halfway through the
    /// match it sits at 445. Its label shows whole minutes by the same formula as the clock, in the
    /// self-team colour or the other team's colour. Other nType values keep the template's sprite.
    /// </summary>
    public void AddTimeEvent(int nType, bool bSelf)
    {
        if (m_uiSliderTime != null && m_objTimeEvent != null && m_uiLabelTime != null && m_sysMatch != null)
        {
            // Markers are never removed here, so they accumulate on the slider for the rest of the
            // match.
            GameObject objTimeEvent = Instantiate(m_objTimeEvent) as GameObject;
            if (objTimeEvent != null)
            {
                objTimeEvent.SetActive(true);
                objTimeEvent.transform.parent = m_uiSliderTime.gameObject.transform;
                objTimeEvent.transform.localScale = Vector3.one;
                objTimeEvent.transform.localEulerAngles = Vector3.zero;
                objTimeEvent.transform.localPosition = new Vector3(m_uiSliderTime.sliderValue * 890f, 17.0f, -20f);

                UILabel labelTime = GuiMgr.GetComponentOnParent<UILabel>(objTimeEvent, "LabelTime");
                if (labelTime != null)
                {
                    // Uses the same scaling as UpdateMatchTime. With 90 s of run time and a
                    // percent of 2 the marker reads 45'.
                    float fTime = m_fMatchProcessTime / m_sysMatch.itfAddationMatchPercent * 60f;

                    int nMin = (int)(fTime / 60);
                    Color teamColor = (bSelf == true) ? new Color(25.0f / 255.0f, 149.0f / 255.0f, 220.0f / 255.0f) : new Color(188.0f / 255.0f, 188.0f / 255.0f, 188.0f / 255.0f);
                    labelTime.text = nMin.ToString() + "'";
                    labelTime.color = teamColor;
                }

                UISprite spriteEvent = GuiMgr.GetComponentOnParent<UISprite>(objTimeEvent, "SpriteEvent");
                if (spriteEvent != null)
                {
                    if (nType == 1)
                    {
                        spriteEvent.spriteName = "bisai_goal";
                    }
                    else if (nType == 2)
                    {
                        spriteEvent.spriteName = "bisai_huang";
                    }
                    else if (nType == 3)
                    {
                        spriteEvent.spriteName = "bisai_hong";
                    }
                    spriteEvent.MakePixelPerfect();
                }
            }
        }
    }
}
