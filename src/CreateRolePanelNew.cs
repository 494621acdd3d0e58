/*
 * Drives a role-creation screen in two stages: first picking a team icon and name, then showing
 * the starting lineup that the server returns. Start shrinks the panel, and Init looks up the
 * child objects and flies in up to 12 icon buttons built from the create-role property table.
 * Clicking an icon locks that choice, dismisses the other icons and reveals the core-player panel;
 * the back button undoes this and replays the fly-in. The create button sends a CREATE_ROLE
 * message. Its reply fills m_listMemberId, sorts it by GOOD_LOC and lays out 11 player blocks on a
 * grid, using a lineup property record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateRolePanelNew : MonoBehaviour
{
    private GameObject m_objCreateTeamIconPanel;
    /// <summary>
    /// Hidden template that CreateTeamIcon clones once for every icon slot.
    /// </summary>
    private GameObject m_objTeamIconButtonTemp;
    /// <summary>
    /// The chosen icon button, or null when nothing is chosen. While it is non-null,
    /// OnTeamIconBtnClick ignores further clicks, so only the back button can clear it.
    /// </summary>
    private GameObject m_objLastSelectTeamIconBtn;
    /// <summary>
    /// Player ids from a successful create reply, with the core player appended. It stays null
    /// until then, and OnCorePlayerBtnClick does nothing while it is null.
    /// </summary>
    private List<int> m_listMemberId;

    void Start()
    {
        // Starts at one tenth scale; Initialization restores full size one frame later.
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Init();
        // The coroutine runs on the GameMainObj singleton rather than on this behaviour, so
        // deactivating this panel does not stop it.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    //初始化出场动画
    IEnumerator Initialization()
    {
        // Waits exactly one frame before restoring the scale.
        yield return null;
        transform.localScale = Vector3.one;

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Init()
    {
        // Each lookup is guarded by a null check, so calling Init again reuses the objects already
        // found.
        if (m_objCreateTeamIconPanel == null)
        {
            m_objCreateTeamIconPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CreateTeamIconPanel");
            m_objCreateTeamIconPanel.SetActive(true);
        }

        if (m_objTeamIconButtonTemp == null)
        {
            m_objTeamIconButtonTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "TeamIconButtonTemp");
        }

        if (m_objPlayerLineUpPanel == null)
            m_objPlayerLineUpPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerLIneUpPanel");

        if (m_objBack == null)
            m_objBack = GuiMgr.GetSingel().GetPanelObj(gameObject,"BackgroundSprite");

        if (m_objLineUpBack == null)
            m_objLineUpBack = GuiMgr.GetSingel().GetPanelObj(gameObject, "BackgroundLineUpSprite");

        if (m_objCorePlayer == null)
            m_objCorePlayer = GuiMgr.GetSingel().GetPanelObj(gameObject,"CorePlayer");

        // Needs m_objCreateTeamIconPanel and m_objTeamIconButtonTemp resolved first, because
        // CreateTeamIcon searches the panel and clones the template.
        PlayTeamIconAniMation();
    }

    //创造一个队徽
    private GameObject CreateTeamIcon(int nSid, int nIndex, Property pptCreateRole)
    {
        // Only slots 1 to 12 are built, because each slot needs a matching "TeamIconPos" marker.
        // Dictionary entries beyond the twelfth are skipped without creating anything.
        if (nIndex >= 1 && nIndex <= 12 && m_objTeamIconButtonTemp != null)
        {
            //============初始化本体位置

            GameObject objScreenTeamIconPos = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "TeamIconPos" + nIndex);
            if (objScreenTeamIconPos == null)
                return null;


            GameObject objTeamIconBtn = Instantiate(m_objTeamIconButtonTemp) as GameObject;
            if (objTeamIconBtn != null)
            {
                //==========初始化label
                UILabel LabelTeamIconTemp = GuiMgr.GetComponentOnParent<UILabel>(objTeamIconBtn, "Label");
                if (LabelTeamIconTemp != null)
                    LabelTeamIconTemp.text = pptCreateRole.ToString(1);
                
                UILabel LabelSidTemp = GuiMgr.GetComponentOnParent<UILabel>(objTeamIconBtn, "LabelSid");
                if (LabelSidTemp != null)
                    LabelSidTemp.text = nSid.ToString();

                UITexture TextureBackground = GuiMgr.GetComponentOnParent<UITexture>(objTeamIconBtn, "Background");
                if (TextureBackground != null)
                    GuiMgr.SetTeamIconTexture(ref TextureBackground, nSid.ToString());

                //=========位置大小旋转
                GameObject objTeamIconRoot = null;
                Vector3 vcRootPos = new Vector3();
                // Slots 1 to 6 start off-screen to the left at (-1120, 100) under GridUpRoot.
                // Slots 7 to 12 start off-screen to the right at (1120, -100) under GridDownRoot.
                if (nIndex <= 6)
                {
                    vcRootPos = new Vector3(-1120.0f, 100.0f, 0.0f);
                    objTeamIconRoot = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "GridUpRoot");
                }

                else
                {
                    vcRootPos = new Vector3(1120.0f, -100.0f,0.0f);
                    objTeamIconRoot = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "GridDownRoot");
                }
             
                if (objTeamIconRoot == null)
                    return null;

                // This name pattern is what PlayTeamIconBtnClickAnimation searches for when it
                // walks the 12 slots.
                objTeamIconBtn.name = "TeamIconBtn"+nIndex;
                objTeamIconBtn.transform.parent = objTeamIconRoot.transform;
                // Scale, rotation and position are reset after reparenting, so the parent's
                // transform does not distort the clone.
                objTeamIconBtn.transform.localScale = Vector3.one;
                objTeamIconBtn.transform.localEulerAngles = Vector3.zero;
                objTeamIconBtn.transform.localPosition = vcRootPos;

                //===========动画
                TweenPosition tweenPos = TweenPosition.Begin(objTeamIconBtn, 0.5f, objScreenTeamIconPos.transform.localPosition);
                if (tweenPos != null)
                {
                    tweenPos.method = UITweener.Method.EaseOut;
                    // The delay staggers each row. For example, slot 1 gets 0.1 s and slot 6 gets
                    // 0.6 s, while slot 7 gets 0.0 s and slot 12 gets 0.5 s, because the index is
                    // taken modulo 7.
                    tweenPos.delay = 0.1f*(nIndex%7);
                }

                objTeamIconBtn.SetActive(true);

            }

        }
        return null;
    }

    //播放队徽飞入动画
    private void PlayTeamIconAniMation()
    {
        // Dictionary enumeration order decides which entry lands in which slot, counting up from
        // slot 1.
        Dictionary<int, Property> dictionary = DataManager.GetSingel().itfCreateRolePropertLoader.GetDictionary();
        if (dictionary != null)
        {
            int nIndex = 1;
            foreach (KeyValuePair<int, Property> pair in dictionary)
            {
                CreateTeamIcon(pair.Key, nIndex++, pair.Value);
            }
        }
    }

    //=================================================动画 
    //播放队徽选中动画
    private void PlayTeamIconBtnClickAnimation()
    {
        // Requires that OnTeamIconBtnClick has already stored the selection.
        if (m_objLastSelectTeamIconBtn == null)
            return;

        int nIndex = 0;
        // Walks all 12 slot names. It records the slot number of the chosen button and animates
        // away every other button it finds.
        for (int i = 0; i != 12; i++)
        {
            GameObject objTeamIconBtn = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "TeamIconBtn" + (i + 1));
            if (objTeamIconBtn == m_objLastSelectTeamIconBtn)
                nIndex = i+1;
            if (objTeamIconBtn != null && objTeamIconBtn != m_objLastSelectTeamIconBtn)
            {
                //动画
                Vector3 vc3NewPos = objTeamIconBtn.transform.localPosition;
                // Every other icon sinks 20 units and fades to zero alpha over 0.3 s. It is then
                // destroyed when its tween finishes, so only the chosen icon survives.
                vc3NewPos.y -= 20.0f;
                TweenAlpha.Begin(objTeamIconBtn, 0.3f, 0.0f);
                TweenPosition tweenPos = TweenPosition.Begin(objTeamIconBtn, 0.3f, vc3NewPos);
                if (tweenPos != null)
                {
                    tweenPos.delay = 0.0f;
                    tweenPos.onFinished = delegate(UITweener uiTweener)
                    {
                        DestroyObject(uiTweener.gameObject);
                    };
                }
            }
        }

        //主体动画
        
        UIButtonScale uiButtonScaleLastSelect = m_objLastSelectTeamIconBtn.GetComponent<UIButtonScale>();
        // Disabling the hover/press scaling stops it from tweening the button's scale while the
        // button moves.
        if (uiButtonScaleLastSelect != null)
        {
            uiButtonScaleLastSelect.enabled = false;
        }
        //动画播放

        Vector3 vc3TeamIconNewPos = new Vector3();
        // nIndex is still 0 if the chosen button was not found among the slot names, which sends
        // it down the slots 1 to 6 branch.
        if (nIndex <= 6)
            vc3TeamIconNewPos = new Vector3(-842.0f,-67.0f,0.0f);
        else
            vc3TeamIconNewPos = new Vector3(-63.0f, 140.0f, 0.0f);

        TweenPosition tweenLastSelectTeamIcon = TweenPosition.Begin(m_objLastSelectTeamIconBtn, 0.5f, vc3TeamIconNewPos);
        UILabel uiLabelTeamIcon = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectTeamIconBtn, "Label");
        if (uiLabelTeamIcon != null)
        {
            uiLabelTeamIcon.gameObject.SetActive(true);
        }
        if (tweenLastSelectTeamIcon != null)
        {
            tweenLastSelectTeamIcon.delay = 0.0f;
            // Everything after this point waits until the chosen icon reaches its new spot: the
            // name-entry button, the OK button and then the core-player panel.
            tweenLastSelectTeamIcon.onFinished = delegate(UITweener uiTweener)
            {
                //===========输入名字
                GameObject objTeamIconBack = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "TeamIconBackImageButton");
                if (objTeamIconBack != null)
                {
                    Vector3 vcTeamIconBackNewPos = new Vector3(144.0f, -280.0f, 0.0f);
                    TweenPosition tweenTeamIconBack = TweenPosition.Begin(objTeamIconBack, 0.5f, vcTeamIconBackNewPos);
                    if (tweenTeamIconBack != null)
                    {
                        tweenTeamIconBack.delay = 0.0f;
                        // Setting from after Begin makes the back button rise from (144, -450) to
                        // (144, -280) rather than from where it currently sits.
                        tweenTeamIconBack.from = new Vector3(144.0f, -450.0f, 0.0f);
                    }
                    objTeamIconBack.SetActive(true);
                }

                //========ok按钮动画
                GameObject objOKButton = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "OKButton");
                if (objOKButton != null)
                {
                    Vector3 vcTeamIconBackNewPos = new Vector3(-160.0f, -280.0f, 0.0f);
                    TweenPosition tweenTeamIconBack = TweenPosition.Begin(objOKButton, 0.5f, vcTeamIconBackNewPos);
                    if (tweenTeamIconBack != null)
                    {
                        tweenTeamIconBack.delay = 0.0f;
                    }
                }

                //开始选中队的动画
                PlaySelectedCorePlayerAnimation();

            };
        }
    }




    private void PlaySelectedCorePlayerAnimation()
    {
        // m_objCorePlayer holds the left and right halves that slide in below.
        if (m_objCorePlayer != null)
            m_objCorePlayer.SetActive(true);

        UILabel uiLabelTeamInfo = GuiMgr.GetComponentOnParent<UILabel>(m_objCorePlayer, "LabelTeamInfo");
        if (uiLabelTeamInfo != null)
        {
            // Uses the property of the chosen sid. Column 2 supplies the team description text.
            Property propertyTeamInfo = DataManager.GetSingel().itfCreateRolePropertLoader.GetProperty(GetSelecteTeamIconId());
            if (propertyTeamInfo != null)
            {
                uiLabelTeamInfo.gameObject.SetActive(true);
                uiLabelTeamInfo.text = propertyTeamInfo.ToString((uint)2);
            }
            uiLabelTeamInfo.gameObject.SetActive(false);
        }

        GameObject objLeft = GuiMgr.GetSingel().GetPanelObj(m_objCorePlayer, "objLeft");
        if (objLeft != null)
        {
            // The left half slides from x = -1000 to the centre over 0.5 s. Only when it arrives
            // is the team info label shown.
            TweenPosition tweenPosLeft = TweenPosition.Begin(objLeft, 0.5f, Vector3.zero);
            if (tweenPosLeft != null)
            {
                tweenPosLeft.from = new Vector3(-1000f, 0f, 0f);
                tweenPosLeft.method = UITweener.Method.EaseOut;
                tweenPosLeft.onFinished = delegate(UITweener leftTweener)
                {
                    if (uiLabelTeamInfo != null)
                    {
                        uiLabelTeamInfo.gameObject.SetActive(true);
                    }
                };
            }
        }

        GameObject objRight = GuiMgr.GetSingel().GetPanelObj(m_objCorePlayer, "objRight");
        if (objRight != null)
        {
            TweenPosition tweenPosLeft = TweenPosition.Begin(objRight, 0.5f, Vector3.zero);
            if (tweenPosLeft != null)
            {
                tweenPosLeft.from = new Vector3(1000f, 0f, 0f);
                tweenPosLeft.method = UITweener.Method.EaseOut;
                // When the right half arrives, a player card for GetCorePlayerId is created under
                // objCardRoot, and its transform is reset to the parent's origin.
                tweenPosLeft.onFinished = delegate(UITweener rightTweener)
                {
                    GameObject objCard = GuiMgr.GetSingel().GetPanelObj(objRight, "objCardRoot");
                    if (objCard == null)
                        return;
                    GameObject objCorePlayerCard = GuiMgr.GetSingel().CreateCardEntity(eCardsType.E_CARDS_PLAYER, GetCorePlayerId());
                    if (objCorePlayerCard != null)
                    {
                        objCorePlayerCard.transform.parent = objCard.transform;
                        objCorePlayerCard.transform.localPosition = Vector3.zero;
                        objCorePlayerCard.transform.localEulerAngles = Vector3.zero;
                        objCorePlayerCard.transform.localScale = Vector3.one;
                        // Kept so that OnTeamIconBackBtnClick can destroy this card.
                        m_objCoreCardTemp = objCorePlayerCard;
                    }
                };
            }
        }
    }

    //=================================================回调

    private void OnTeamIconBtnClick(GameObject objTeamIconBtn)
    {
        // Clicking the already chosen icon again does nothing.
        if (m_objLastSelectTeamIconBtn == objTeamIconBtn)
            return;

        // Any other click is also ignored while a choice is held. Changing icons requires
        // OnTeamIconBackBtnClick first.
        if (m_objLastSelectTeamIconBtn != null)
            return;

        //==========保存选择项
        m_objLastSelectTeamIconBtn = objTeamIconBtn;

        // Must run after the field is set, because the animation reads m_objLastSelectTeamIconBtn
        // to decide which icon to keep.
        PlayTeamIconBtnClickAnimation();
    }

    /// <summary>
    /// Reverses a selection: it hides the name-entry button, recentres the OK button at (0, -280),
    /// hides the core-player panel, destroys the chosen icon and its card, then rebuilds all icons.
    /// </summary>
    private void OnTeamIconBackBtnClick()
    {
        if (m_objLastSelectTeamIconBtn != null)
        {
            GameObject objTeamIconBackButton = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "TeamIconBackImageButton");
            if (objTeamIconBackButton != null)
            {
                objTeamIconBackButton.SetActive(false);
            }

            GameObject objOKBnt = GuiMgr.GetSingel().GetPanelObj(m_objCreateTeamIconPanel, "OKButton");
            if (objOKBnt != null)
            {
                Vector3 vcOkNewPos = new Vector3(0f, -280f, 0f);
                TweenPosition tweenTeamIconBack = TweenPosition.Begin(objOKBnt, 0.5f, vcOkNewPos);
                if (tweenTeamIconBack != null)
                {
                    tweenTeamIconBack.delay = 0.0f;
                }
            }

            if(m_objCorePlayer != null)
                m_objCorePlayer.SetActive(false);
            DestroyObject(m_objLastSelectTeamIconBtn);
            if(m_objCoreCardTemp != null)
                DestroyObject(m_objCoreCardTemp);
            // Both fields are cleared before the rebuild, so a later click is accepted again and
            // no stale card is destroyed twice.
            m_objLastSelectTeamIconBtn = null;
            m_objCoreCardTemp = null;
            // The other icons were destroyed after fading out, so the full fly-in recreates all
            // the slots.
            PlayTeamIconAniMation();
        }
    }

    /// <summary>
    /// Returns the sid written into LabelSid by CreateTeamIcon, or 0 when nothing is chosen or the
    /// label is missing.
    /// </summary>
    private int GetSelecteTeamIconId()
    {
        if (m_objLastSelectTeamIconBtn != null)
        {
            UILabel uiLabelSid = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectTeamIconBtn, "LabelSid");
            if (uiLabelSid != null)
                return int.Parse(uiLabelSid.text);
        }
        return 0;
    }

    /// <summary>
    /// The checks run in order: the panel must exist, an icon must be chosen, and the name must be
    /// non-empty. Each failure shows a message key and sends nothing.
    /// </summary>
    private void OnCreateRoleBtnClick()
    {
        if (m_objCreateTeamIconPanel == null)
            return;

        if (m_objLastSelectTeamIconBtn == null)
        {
            //没有选中则弹出提示，重新选择队标
            UIMessageBox.GetSingel().Show("@{8504}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }

        UIInput uiInputName = GuiMgr.GetComponentOnParent<UIInput>(m_objCreateTeamIconPanel, "NameInput");
        if (uiInputName != null && string.IsNullOrEmpty(uiInputName.text))
        {
            UIMessageBox.GetSingel().Show("@{8502}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }

        ErlKVMessage kvmessage = new ErlKVMessage(SMutual2CMsgCMD.CREATE_ROLE);

        kvmessage.addValue("name", new ErlString(uiInputName.text));
        // The chosen sid is sent both as "logo" and as "sid".
        kvmessage.addValue("logo", new ErlInt(GetSelecteTeamIconId()));
        kvmessage.addValue("sid", new ErlInt(GetSelecteTeamIconId()));

        // The server reply is handed to OnRecCreateMsg.
        MsgManager.GetSingel().SendMsg(kvmessage, new ReceiveFun(OnRecCreateMsg));
    }

    /// <summary>
    /// Handles the CREATE_ROLE reply. When "msg" is an atom it is an error code. When it is an
    /// array, its element 1 lists the starting player ids. Anything else shows a generic message
    /// key.
    /// </summary>
    public void OnRecCreateMsg(Connect c, object obj)
    {
        ErlKVMessage kvmessage = obj as ErlKVMessage;
        if (kvmessage != null)
        {
            ErlAtom error = kvmessage.getValue("msg") as ErlAtom;
            if (error != null)
            {
                string strMsg = error.Value;
                // Each recognised error code maps to its own message key. An atom that matches
                // none of them shows nothing.
                if (strMsg.CompareTo("name_repeat") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{8515}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (strMsg.CompareTo("is_forbidden_word") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{8516}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (strMsg.CompareTo("over_length") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{8517}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (strMsg.CompareTo("already_create_role") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{8518}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
                else if (strMsg.CompareTo("info_error") == 0)
                {
                    UIMessageBox.GetSingel().Show("@{8519}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
            else
            {
                ErlArray array = kvmessage.getValue("msg") as ErlArray;
                {
                    if (array != null)
                    {
                        // Reset first, so a second successful reply does not append to an old
                        // list.
                        m_listMemberId = null;
                        ErlArray arrayPlayers = array.Value[1] as ErlArray;
                        if (arrayPlayers != null)
                        {
                            for (int i = 0; i != arrayPlayers.Value.Length; i++)
                            {
                                if (m_listMemberId == null)
                                    m_listMemberId = new List<int>();
                                // Each entry is read as a string and converted to an int player
                                // id.
                                m_listMemberId.Add(StringKit.toInt(arrayPlayers.Value[i].getValueString()));
                            }
                            //将主角队伍添加

                            m_listMemberId.Add(GetCorePlayerId());

							if(m_objCreateTeamIconPanel != null) 
                                m_objCreateTeamIconPanel.SetActive(false);

                            // The lineup coroutine waits one frame before reading m_listMemberId,
                            // so the Sort and the event below take effect before any block is
                            // filled.
                            ShowPlayerLineUpPanel();

                            // Orders the ids by ascending GOOD_LOC, so that list order lines up
                            // with the forward, midfield, back and keeper slot groups.
                            m_listMemberId.Sort(ComparCardsPosStation);

                            tagBaseEvent baseEvent = new tagBaseEvent();
                            baseEvent.nEventId = (int)eGlobalEvent.GLOBAL_EVENT_MAINPALYER_CREATE;
                            Global.GetSingel().eventSrv.FireEvent(baseEvent.nEventId, baseEvent);
                        }
                    }
                    else
                        UIMessageBox.GetSingel().Show("@{8520}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                }
            }
        }
    }

    /// <summary>
    /// The core player's id comes from column 3 of the chosen icon's property; it returns 0 when
    /// nothing is chosen.
    /// </summary>
    private int GetCorePlayerId()
    {
        Property propertyTeamInfo = DataManager.GetSingel().itfCreateRolePropertLoader.GetProperty(GetSelecteTeamIconId());
        if (propertyTeamInfo != null)
        {
            return propertyTeamInfo.ToInt(3);
        }
        return 0;
    }

    /// <summary>
    /// The number of lineup blocks, and the length of the per-slot arrays arrayStrAllSmallPos and
    /// arrayIntPlayerPos.
    /// </summary>
    public static uint LINEUPPLAYER_MAX = 11;
    public static uint LINEUPPOS_MAX = 697;
    /// <summary>
    /// Created lazily by ShowPlayerLineUpPanel and reused afterwards.
    /// </summary>
    private GameObject[] m_arryLineUpBlock;
    private GameObject m_objPlayerLineUpPanel;
    private GameObject m_objLineUpBack;
    private GameObject m_objBack;

    private void OnCorePlayerBtnClick()
    {
        // Does nothing until a successful create reply has filled the member list.
        if (m_listMemberId != null)
        {
            gameObject.SetActive(false);

            ShowPlayerLineUpPanel();
        }
    }

    private void ShowPlayerLineUpPanel()
    {
        // The object must be active before StartCoroutine below, because Unity refuses to start a
        // coroutine on an inactive GameObject.
        gameObject.SetActive(true);
        m_objCreateTeamIconPanel.SetActive(false);
        m_objPlayerLineUpPanel.SetActive(true);
        m_objLineUpBack.SetActive(true);
        m_objBack.SetActive(false);
        // The 11 blocks are cloned from PlayerTemp only on the first call. Later calls reuse them.
        if (m_arryLineUpBlock == null)
        {
            m_arryLineUpBlock = new GameObject[LINEUPPLAYER_MAX];

            GameObject objTempPlayerblock = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerTemp");
            if (objTempPlayerblock != null)
            {
                for (int i = 0; i != LINEUPPLAYER_MAX; i++)
                {
                    GameObject objClonePlayerBlock = Instantiate(objTempPlayerblock) as GameObject;
                    objClonePlayerBlock.name = "objBlockClonePlayer"+i;
                    if (objClonePlayerBlock != null)
                    {
                        objClonePlayerBlock.SetActive(false);
                        objClonePlayerBlock.transform.parent = m_objPlayerLineUpPanel.transform;
                        objClonePlayerBlock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        // Clones are parked hidden at x = -800, which is where their fly-in
                        // starts.
                        objClonePlayerBlock.transform.localPosition = new Vector3(-800, 0.0f, 0.0f);
                        m_arryLineUpBlock[i] = objClonePlayerBlock;
                    }
                }
            }
        }
        // Runs on this behaviour, so deactivating the panel stops the layout coroutine.
        StartCoroutine(UpdateTLineUpPanel());

    }

    IEnumerator UpdateTLineUpPanel()
    {
        yield return null;

        // Columns 4 to 7 of this lineup record list grid cells for forwards, midfielders, backs
        // and the keeper. Columns 8 to 11 list the small positions for those same groups.
        Property LineupProperty = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(31001);

        if (LineupProperty != null)
        {
            for (int i = 0; i != LINEUPPLAYER_MAX; i++)
            {
                // Every active block is hidden first; the layout loop below only fills blocks that
                // are inactive.
                if (m_arryLineUpBlock[i] != null && m_arryLineUpBlock[i].activeSelf == true)
                {
                    m_arryLineUpBlock[i].SetActive(false);
                }
            }
            string[] arryStrForWard = LineupProperty.ToMultiString(4, "&");
            string[] arryStrMidfielder = LineupProperty.ToMultiString(5, "&");
            string[] arryStrBackcourt = LineupProperty.ToMultiString(6, "&");
            string[] arryStrGoalkeeper = LineupProperty.ToMultiString(7, "&");

            string strForwardSmallTemp = LineupProperty.ToString(8);
            string[] arrayStrFowardSmallTemp = strForwardSmallTemp.Split("&".ToCharArray());

            string strMidfielderSmallTemp = LineupProperty.ToString(9);
            string[] arrayStrMidfielderSmallTemp = strMidfielderSmallTemp.Split("&".ToCharArray());

            string strBackcourtSmallTemp = LineupProperty.ToString(10);
            string[] arrayStrBackcourtSmallTemp = strBackcourtSmallTemp.Split("&".ToCharArray());

            string strGoalkeeperSmallTemp = LineupProperty.ToString(11);
            string[] arrayStrGoalkeeperSmallTemp = strGoalkeeperSmallTemp.Split("&".ToCharArray());

            // The four small-position groups are joined, in the same order, into
            // arrayStrAllSmallPos, which UpdateAbilityVal indexes by slot. CopyTo throws
            // ArgumentException if the groups add up to more than 11 entries.
            arrayStrFowardSmallTemp.CopyTo(arrayStrAllSmallPos, 0);
            arrayStrMidfielderSmallTemp.CopyTo(arrayStrAllSmallPos, 0 + arrayStrFowardSmallTemp.Length);
            arrayStrBackcourtSmallTemp.CopyTo(arrayStrAllSmallPos, 0 + arrayStrFowardSmallTemp.Length + arrayStrMidfielderSmallTemp.Length);
            arrayStrGoalkeeperSmallTemp.CopyTo(arrayStrAllSmallPos, 0 + arrayStrFowardSmallTemp.Length + arrayStrMidfielderSmallTemp.Length + arrayStrBackcourtSmallTemp.Length);


            // Each slot gets a code for its group: 1 forward, 2 midfield, 3 back, 4 keeper. For
            // example, groups of 2, 4, 4 and 1 give [1,1,2,2,2,2,3,3,3,3,4].
            int[] arrayIntForWard = new int[arryStrForWard.Length];
            for (int i = 0; i < arryStrForWard.Length; i++)
            {
                arrayIntForWard[i] = 1;
            }


            int[] arrayIntMidfielder = new int[arryStrMidfielder.Length];
            for (int i = 0; i < arryStrMidfielder.Length; i++)
            {
                arrayIntMidfielder[i] = 2;
            }


            int[] arrayIntBackcourt = new int[arryStrBackcourt.Length];
            for (int i = 0; i < arrayIntBackcourt.Length; i++)
            {
                arrayIntBackcourt[i] = 3;
            }


            int[] arrayIntGoalkeeper = new int[arryStrGoalkeeper.Length];
            // Only the first keeper entry is given code 4.
            arrayIntGoalkeeper[0] = 4;


            arrayIntForWard.CopyTo(arrayIntPlayerPos, 0);
            arrayIntMidfielder.CopyTo(arrayIntPlayerPos, arrayIntForWard.Length);
            arrayIntBackcourt.CopyTo(arrayIntPlayerPos, arrayIntForWard.Length + arrayIntMidfielder.Length);
            arrayIntGoalkeeper.CopyTo(arrayIntPlayerPos, arrayIntForWard.Length + arrayIntMidfielder.Length + arrayIntBackcourt.Length);





            if (arryStrForWard == null || arryStrMidfielder == null || arryStrBackcourt == null || arryStrGoalkeeper == null)
            {
                NGUIDebug.Log("阵容数据" + LineupProperty.ToString(2) + "【球员占位有空位】配置错误");
                yield return null;
            }
            // The four cell lists should total exactly LINEUPPLAYER_MAX entries; a mismatch is
            // logged with the record name from column 2.
            if (arryStrForWard.Length + arryStrMidfielder.Length + arryStrBackcourt.Length + arryStrGoalkeeper.Length != LINEUPPLAYER_MAX)
            {
                NGUIDebug.Log("阵容数据" + LineupProperty.ToString(2) + "【球员分配数量】配置错误");
                yield return null;
            }


            // The cells are joined in the same group order as the codes, so allPos[i],
            // arrayIntPlayerPos[i] and m_listMemberId[i] all describe slot i.
            string[] allPos = new string[LINEUPPLAYER_MAX];
            arryStrForWard.CopyTo(allPos, 0);
            arryStrMidfielder.CopyTo(allPos, 0 + arryStrForWard.Length);
            arryStrBackcourt.CopyTo(allPos, 0 + arryStrForWard.Length + arryStrMidfielder.Length);
            arryStrGoalkeeper.CopyTo(allPos, 0 + arryStrForWard.Length + arryStrMidfielder.Length + arryStrBackcourt.Length);
            GameObject objGrid = GuiMgr.GetSingel().GetPanelObj(gameObject, "GridLineUp");
            if (objGrid != null)
            {
                for (int i = 0; i != LINEUPPLAYER_MAX; i++)
                {
                    if (m_arryLineUpBlock[i] != null && m_arryLineUpBlock[i].activeSelf == false)
                    {
                        UpdateLineUpPlayerProperty(i);
                        //按卡牌格子动画飞入
                        int nChildIndex = int.Parse(allPos[i]);
                        Vector3 vecPos = objGrid.transform.localPosition + GetGirdPos(nChildIndex);

                        // z is forced to -10 for every block.
                        vecPos = new Vector3(vecPos.x, vecPos.y, -10);
                        TweenPosition tweenPos = TweenPosition.Begin(m_arryLineUpBlock[i], 0.5f, new Vector3(vecPos.x, vecPos.y, -10));
                        tweenPos.method = UITweener.Method.EaseInOut;
                        // The delay staggers the blocks by 0.1 s each, so block 10 starts moving
                        // 1.0 s after block 0.
                        tweenPos.delay = 0.1f*i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills block index from m_listMemberId[index]. The list must therefore hold at least index +
    /// 1 ids, and arrayStrAllSmallPos and arrayIntPlayerPos must already be filled for that slot.
    /// </summary>
    public void UpdateLineUpPlayerProperty(int index)
    {
        UITexture SpriteHeadTexture = GuiMgr.GetComponentOnParent<UITexture>(m_arryLineUpBlock[index], "SpriteHead");
        UISprite SpriteGreenType = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "SpriteGreen");
        UILabel LabelPosName = GuiMgr.GetComponentOnParent<UILabel>(m_arryLineUpBlock[index], "LabelPosName");
        UISprite SpriteLevel = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "Background");
        UISlider SliderProgressBar = GuiMgr.GetComponentOnParent<UISlider>(m_arryLineUpBlock[index], "Progress Bar");
        UISprite SpriteNameBack = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "SpriteNameBack");
        UISprite SpriteStarBack = GuiMgr.GetComponentOnParent<UISprite>(m_arryLineUpBlock[index], "SpriteStarBack");
        // The block is shown before the card is built, so it still appears if no card can be
        // created for the id.
        m_arryLineUpBlock[index].SetActive(true);
        Cards cards = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)(m_listMemberId[index]));
        if (cards == null)
            return;

        // ADVANCED_NUM is forced to 2 on this temporary card before any of its values are
        // displayed.
        cards.itfBaseProperty.SetProperty<int>((uint)(eCardsBaseProperty.ADVANCED_NUM), 2);

        GuiMgr.SetPlayerHeadTexture(ref SpriteHeadTexture, cards.itfDataProperty.ToString(1));
        UpdatePlayerPosPicAndPosName(SpriteGreenType, LabelPosName, cards);
        GuiMgr.SetPlayerCardsStarLevelBg(ref SpriteLevel, ref cards);
        UpdateAbilityVal(index, cards, m_arryLineUpBlock[index]);
        UpdateNameAndStarSmallBack(SpriteNameBack, SpriteStarBack, cards);
        // STAR_LEVEL is scaled onto the 0 to 1 slider range, so 3 stars gives 0.6.
        SliderProgressBar.sliderValue = cards.itfDataProperty.ToFloat((uint)(ePlayerCardsDataProperty.STAR_LEVEL)) / 5;
        // Only the core player's block gets the pulsing circle: its alpha runs from 1 to 0 over
        // 0.5 s and back, repeating.
        if (GetCorePlayerId() == m_listMemberId[index])
        {
            GameObject objCircle = GuiMgr.GetSingel().GetPanelObj(m_arryLineUpBlock[index], "Sprite (chuangj_selectg)");
            if (objCircle != null)
            {
                objCircle.SetActive(true);
                TweenAlpha tweenAlpha = TweenAlpha.Begin(objCircle, 0.5f, 0.0f);
                if (tweenAlpha != null)
                {
                    tweenAlpha.from = 1.0f;
                    tweenAlpha.style = UITweener.Style.PingPong;
                }
            }

        }
    }

    /// <summary>
    /// Chooses the name and star background sprites. Nothing changes unless both sprites and the
    /// card are present.
    /// </summary>
    public void UpdateNameAndStarSmallBack(UISprite spriteNameBack, UISprite spriteStarBack, Cards cards)
    {
        if (spriteNameBack != null && spriteStarBack != null && cards != null)
        {
            int nTeamInfoId = cards.itfDataProperty.ToInt(4);
            // A positive value in data column 4 selects the "ka_6" pair. Otherwise the star count
            // from column 3 picks the pair, so 3 stars gives "ka_3s" and "ka_3x".
            if (nTeamInfoId > 0)
            {
                spriteNameBack.spriteName = "ka_6s";
                spriteStarBack.spriteName = "ka_6x";
            }
            else
            {
                int nStar = cards.itfDataProperty.ToInt(3);
                spriteNameBack.spriteName = "ka_" + nStar + "s";
                spriteStarBack.spriteName = "ka_" + nStar + "x";
            }
        }
    }

    public void UpdatePlayerPosPicAndPosName(UISprite SpritePos, UILabel LabelPos, Cards cards)
    {
        // GOOD_LOC chooses both the position label key and the cardtype sprite. Any other value
        // leaves both as they were.
        int nTeamPos = cards.itfDataProperty.ToInt((uint)(ePlayerCardsDataProperty.GOOD_LOC));
        if (nTeamPos == (int)(ePlayerCardsBigStations.FORWARD))
        {
            LabelPos.text = "@{996}@";
            SpritePos.spriteName = "cardtype1";
        }
        else if (nTeamPos == (int)(ePlayerCardsBigStations.MIDFIELDER))
        {
            LabelPos.text = "@{997}@";
            SpritePos.spriteName = "cardtype2";
        }
        else if (nTeamPos == (int)(ePlayerCardsBigStations.BACKCOURT))
        {
            LabelPos.text = "@{998}@";
            SpritePos.spriteName = "cardtype3";
        }
        else if (nTeamPos == (int)(ePlayerCardsBigStations.GOALKEEPER))
        {
            LabelPos.text = "@{999}@";
            SpritePos.spriteName = "cardtype4";
        }
    }

    /// <summary>
    /// Shows the player's ability for slot nGuidIndex. It needs arrayStrAllSmallPos and
    /// arrayIntPlayerPos filled by UpdateTLineUpPanel for that slot.
    /// </summary>
    public void UpdateAbilityVal(int nGuidIndex, Cards playercards, GameObject objPlayer)
    {
        // The slot's small positions form a comma-separated list taken from the lineup record.
        string[] arrayStrSmallPos = arrayStrAllSmallPos[nGuidIndex].Split(",".ToCharArray());
        string cardStrBaseType = ((PlayerCards)playercards).itfDataProperty.ToString((uint)(ePlayerCardsDataProperty.GOOD_LOC));

        UISprite SpriteType = GuiMgr.GetComponentOnParent<UISprite>(objPlayer, "PosIcon");
        if (SpriteType != null)
        {
            // GOOD_LOC is compared here as a number from 1 to 4, the same scale as the slot codes
            // in arrayIntPlayerPos.
            if (int.Parse(cardStrBaseType) == 1)
            {
                SpriteType.spriteName = "cardtype1";
            }
            else if (int.Parse(cardStrBaseType) == 2)
            {
                SpriteType.spriteName = "cardtype2";
            }
            else if (int.Parse(cardStrBaseType) == 3)
            {
                SpriteType.spriteName = "cardtype3";
            }
            else if (int.Parse(cardStrBaseType) == 4)
            {
                SpriteType.spriteName = "cardtype4";
            }
        }


        string strIndexPos = ((PlayerCards)playercards).itfDataProperty.ToString((uint)(ePlayerCardsDataProperty.SMALL_LOC));
        string cardStrSmallType = string.Empty;
        bool bDouble = false;

        // bDouble becomes true when the card's SMALL_LOC string matches any small position listed
        // for this slot.
        for (int i = 0; i != arrayStrSmallPos.Length; i++)
        {
            if (strIndexPos.Equals(arrayStrSmallPos[i]))
            {
                bDouble = true;
                break;
            }
        }

        // This is the player's base ability, with no station applied. It is shown as-is when
        // bDouble is true.
        int nTespmAbility = ((PlayerCards)playercards).GetAbilityVal(ePlayerCardsSmallStations.NONE);
        int nPlayerAbility = 0;
        int nPlayerAttack = 0;
        int nPlayerDefend = 0;
        int nPlayerTeamCOhesion = 0;
        // Without a small-position match, the ability is computed for a station that stands for
        // the slot's group code. A code outside 1 to 4 leaves it at 0.
        if (!bDouble)
        {
            if (arrayIntPlayerPos[(int)nGuidIndex] == 1)
            {
                nPlayerAbility = ((PlayerCards)playercards).GetAbilityVal(ePlayerCardsSmallStations.QIANGDIANSTRIKER);
                nPlayerAttack = (int)(((PlayerCards)playercards).GetAttackVal(ePlayerCardsSmallStations.QIANGDIANSTRIKER));
                nPlayerDefend = (int)(((PlayerCards)playercards).GetDefendVal(ePlayerCardsSmallStations.QIANGDIANSTRIKER));
                nPlayerTeamCOhesion = (int)(((PlayerCards)playercards).GetOrganizationVal(ePlayerCardsSmallStations.QIANGDIANSTRIKER));
            }

            else if (arrayIntPlayerPos[(int)nGuidIndex] == 2)
            {
                nPlayerAbility = ((PlayerCards)playercards).GetAbilityVal(ePlayerCardsSmallStations.MIDFIELDER);
                nPlayerAttack = (int)(((PlayerCards)playercards).GetAttackVal(ePlayerCardsSmallStations.MIDFIELDER));
                nPlayerDefend = (int)(((PlayerCards)playercards).GetDefendVal(ePlayerCardsSmallStations.MIDFIELDER));
                nPlayerTeamCOhesion = (int)(((PlayerCards)playercards).GetOrganizationVal(ePlayerCardsSmallStations.MIDFIELDER));
            }
            else if (arrayIntPlayerPos[(int)nGuidIndex] == 3)
            {
                nPlayerAbility = ((PlayerCards)playercards).GetAbilityVal(ePlayerCardsSmallStations.LINEBACKER);
                nPlayerAttack = (int)(((PlayerCards)playercards).GetAttackVal(ePlayerCardsSmallStations.LINEBACKER));
                nPlayerDefend = (int)(((PlayerCards)playercards).GetDefendVal(ePlayerCardsSmallStations.LINEBACKER));
                nPlayerTeamCOhesion = (int)(((PlayerCards)playercards).GetOrganizationVal(ePlayerCardsSmallStations.LINEBACKER));
            }
            else if (arrayIntPlayerPos[(int)nGuidIndex] == 4)
            {
                nPlayerAbility = ((PlayerCards)playercards).GetAbilityVal(ePlayerCardsSmallStations.GOALKEEPER);
                nPlayerAttack = (int)(((PlayerCards)playercards).GetAttackVal(ePlayerCardsSmallStations.GOALKEEPER));
                nPlayerDefend = (int)(((PlayerCards)playercards).GetDefendVal(ePlayerCardsSmallStations.GOALKEEPER));
                nPlayerTeamCOhesion = (int)(((PlayerCards)playercards).GetOrganizationVal(ePlayerCardsSmallStations.GOALKEEPER));
            }

        }


        UILabel LabelPlayerAbility = GuiMgr.GetComponentOnParent<UILabel>(objPlayer, "LabelCapacityNum");
        if (LabelPlayerAbility == null)
            return;
        Color cOritext = new Color(1.0f, 0.02f , 0.02f, 1.0f);
        // The colour is reset to white on every call, because blocks are reused between layouts.
        LabelPlayerAbility.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // The number turns red only when the card's GOOD_LOC differs from the slot code, there is
        // no small-position match, and the slot ability falls below the base. For example, a
        // forward in a midfield slot with base 80 and midfield ability 70 shows a red 70.
        if (int.Parse(cardStrBaseType) != arrayIntPlayerPos[(int)nGuidIndex] && !bDouble && nPlayerAbility < nTespmAbility)
        {
            LabelPlayerAbility.color = cOritext;
        }
        if (bDouble)
        {
            LabelPlayerAbility.text = nTespmAbility.ToString();
        }
        else
        {
            LabelPlayerAbility.text = nPlayerAbility.ToString();
        }
    }

    /// <summary>
    /// Sort comparer for player ids. It builds a temporary card for each id and puts the lower
    /// GOOD_LOC first. Equal values and ids that yield no card return 1 and -1 respectively.
    /// </summary>
    public int ComparCardsPosStation(int cardSidOne, int cardSidTwo)
    {
        Cards one = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)(cardSidOne));
        if (one == null)
            return -1;

        Cards two = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)(cardSidTwo));
        if (two == null)
            return -1;

        int nPosOne = one.itfDataProperty.ToInt((uint)(ePlayerCardsDataProperty.GOOD_LOC));
        int nPosTwo = two.itfDataProperty.ToInt((uint)(ePlayerCardsDataProperty.GOOD_LOC));
        if (nPosOne < nPosTwo)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    private void EnterGameBtnClick()
    {
        // Delegates entering the game to EntityManager.
        EntityManager.GetSingel().SendInitMianPlayerMsg();
    }

    /// <summary>
    /// Converts a cell number into a local offset on a grid 41 cells wide, with cells 27 apart
    /// horizontally and rows 20 apart downward. For example, cell 45 gives column 4 and row 1,
    /// which is (108, 10, -1); cell 0 gives (0, 30, -1).
    /// </summary>
    public Vector3 GetGirdPos(int nIndex)
    {
        int nGridMaxIndex = 41;
        float fGridGapX = 27f;
        float fGridGapY = 20f;

        int nCountX = 0;
        int nCountY = 0;
        for (int i = 0; i < nIndex; i++)
        {
            // The counter wraps to 0 and starts a new row after every 41 steps.
            if (++nCountX >= nGridMaxIndex && nGridMaxIndex>0)
            {
                nCountX = 0;
                nCountY++;
            }
        }

        return new Vector3(fGridGapX * nCountX, -fGridGapY * nCountY + 30.0f, -1);
    }
    /// <summary>
    /// Filled by UpdateTLineUpPanel and read by UpdateAbilityVal, one entry per lineup slot.
    /// </summary>
    private string[] arrayStrAllSmallPos = new string[(int)LINEUPPLAYER_MAX];
    /// <summary>
    /// Slot group codes from 1 to 4, in the same order as the lineup slots.
    /// </summary>
    private int[] arrayIntPlayerPos = new int[(int)LINEUPPLAYER_MAX];


    private static UITweener.OnFinished gp;

    private GameObject m_objCorePlayer; 
    /// <summary>
    /// The card created for the core player, or null before one exists or after the back button
    /// destroys it.
    /// </summary>
    private GameObject m_objCoreCardTemp;
}
