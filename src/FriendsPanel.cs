/*
 * Drives the friends screen: a list of the player's friends with a detail pane for the selected
 * one, a search page for adding friends, and buttons that jump to chat or back to the main screen.
 * The component starts hidden at near-zero scale and waits for a one-shot global event. It then
 * looks up its widgets by name, asks the friends entity system for the friend list, and only then
 * shows itself at full scale. Most actions send a request through that system and pass one of this
 * class's methods as the success callback, which rebuilds the matching scroll view from the
 * system's lists. Both scroll views group items into named pages of fixed size, and later lookups
 * find pages and items by those generated names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//好友界面主类
public class FriendsPanel : MonoBehaviour
{
    // 标题 GameObject
    private GameObject m_objTitle;
    // 好友主界面 GameObject
    private GameObject m_objFriendsPanel;
    // 没有好友展示的界面 GameObject
    private GameObject m_objAddFriendsTip;
    // 寻找好友选项 GameObject
    private GameObject m_objFindFriendsBtn;
    // 寻找好友数量提示信息 GameObject
    private GameObject m_objFriendsNumInforWidget;
    // 返回主界面按钮 GameObject
    private GameObject m_objReturnMainPageBtn;
    
    //已添加的好友界面 GameObject
    private GameObject m_objOwnerFriendPanel;
    // 已添加好友Item GameObject
    private GameObject m_objOwnerFriendItem;
    // 已添加好友界面控件 SUIScorllViewEx
    private UIScorllViewEx m_uiOwnerFriendPanelScorllView;
    // 添加的好友每页界面容器 GameObject
    private GameObject m_objOwnerFriendPanelPageTemp;
    // 是否是由删除好友成功回掉的 bool
    private bool m_bDeleCallBackClick = false;
    // 当前选择的好友详细信息界面 GameObject 包含了阵容展现界面 GameObject 属性界面 GameObject 详细战斗力等数值显示界面 GameObject
    private GameObject m_objCurrentFriendInforPanel;
    // 好友阵容球员Item模板 GameObject
    private GameObject m_objFriendLineUpPlayerItem;
    // 好友阵容界面控件 SUIScorllViewEx
    private UIScorllViewEx m_uiOwnerFriendLineUpPanelScorllView;
    // 客户端控件上次点击事件响应的好友 GameObject
    private GameObject m_objLastClickFriendItem;

    //查找好友界面界面 GameObject
    private GameObject m_objFindFriendPanel;
    // 已查找好友Item GameObject
    private GameObject m_objFindFriendItem;
    // 已查找好友界面控件 SUIScorllViewEx
    private UIScorllViewEx m_uiFindFriendPanelScorllView;
    // 查找的好友每页界面容器 GameObject
    private GameObject m_objFindFriendPanelPageTemp;
    // 当前选择添加好友容器 GameObject
    private GameObject m_objSelectAddFriendItem;

    // 留言页面 GameObject
    private GameObject m_objLeaveMessagePanel;
    // 输入检索名称 GameObject
    private UIInput m_uiInputSelectName;
    // 一键检索name GameObject
    private GameObject m_objOneKeySelectBtn;
    // 点击输入检索按钮 GameObject
    private GameObject m_objSelectNameBtn;
    // 输入检索名称 UILabels
    private UILabel m_uiTextName;

    //第一次显示的界面
    private eFriendTitle m_firstShowPlaneType = eFriendTitle.E_FriendTitle_FRIEND;
    /// <summary>
    /// Read and written from outside. Inside this class the field is used only by this property, so
    /// setting it alone changes no panel.
    /// </summary>
    public eFriendTitle itfFirstShowPlaneType { get { return m_firstShowPlaneType; } set { m_firstShowPlaneType = value; } }
    // 当前显示的滚动页名称
    public string strNowShowScrollPageName = string.Empty;

    /// <summary>
    /// Items per page: friend pages hold three entries and find pages hold six. The page math in
    /// AddOwnerFriendItem and AddFindFriendItem starts a new page when index modulo size equals
    /// one, so these sizes must stay greater than one.
    /// </summary>
    private static int m_nMaxNumOfOwnerFriendsPage = 3;
    private static int m_nMaxNumOfFindFriendsPage  = 6;
    /// <summary>
    /// Shrinks the object to hide it rather than deactivating it. Initialization restores full
    /// scale after the friend request has been sent.
    /// </summary>
    void Start()
    {
        // 初始化状态机界面不可见
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }
    /// <summary>
    /// Handles the setup event only once: it unsubscribes itself first, then runs Initialization on
    /// the GameMainObj singleton rather than on this component.
    /// </summary>
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // 反注册运营界面打开事件
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    /// <summary>
    /// Waits one frame before touching any widgets. The this != null test uses Unity's overloaded
    /// equality, which is false once the component is destroyed, so a panel torn down during that
    /// frame is skipped. If the friends system is missing, the panel stays at its tiny scale.
    /// Otherwise the init request is sent and the panel is shown.
    /// </summary>
    IEnumerator Initialization()
    {
        yield return null;
        if (this != null)
        {
            Init();
            FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
            if (friendSys == null)
            {
                yield break;
            }
            friendSys.SendInitFriendMsg();
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        
    }

    /// <summary>
    /// Rebuilds the friend list and then selects the row named OwnerFriend1, the first friend
    /// created by AddOwnerFriendItem, so the detail pane shows someone by default. With no friends
    /// that row is not found and nothing is selected.
    /// </summary>
    public void OnInitFriendSuccess()
    {
        ResetOwnerFriendsPanel();
        GameObject objDefaultPlayer = GuiMgr.GetSingel().GetPanelObj(m_objOwnerFriendPanel, "OwnerFriend1");
        if (objDefaultPlayer != null)
        {
            OnOwnFriendItemClick(objDefaultPlayer);
        }
    }
    /// <summary>
    /// Runs every frame while the find panel is active, lazily resolving the input widgets.
    /// Focusing the input box swaps the one-key add button for the send-name button. The swap back
    /// happens only when the box loses focus and the label still shows the fixed placeholder text,
    /// so a typed name keeps the send button visible.
    /// </summary>
    void Update()
    {
        // 处理输入框显示状态Room
        if (m_objFindFriendPanel == null)
        {
            m_objFindFriendPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendFindPanel");
        }
        if (m_objFindFriendPanel.activeSelf)
        {
            if (m_uiTextName == null)
            {
                m_uiTextName = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelSelfInput");
            }
            if (m_uiInputSelectName == null)
            {
                m_uiInputSelectName = GuiMgr.GetComponentOnParent<UIInput>(gameObject, "InputBox");
            }
            if (m_uiInputSelectName.selected == true)
            {
                m_objOneKeySelectBtn.SetActive(false);
                m_objSelectNameBtn.SetActive(true);
            }
            else
            {
                if (m_uiInputSelectName.selected == false && m_uiTextName.text.CompareTo("输入玩家名称_") == 0)
                {
                    m_objOneKeySelectBtn.SetActive(true);
                    m_objSelectNameBtn.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Resolves each widget by name under this object, but only while its field is still null, so a
    /// repeat call fetches only what was not found before. It also registers OnPageMove as the find
    /// scroll view's centring callback, which keeps strNowShowScrollPageName current.
    /// </summary>
    private void Init()
    {
        // 留言页面 GameObject
        if (m_objLeaveMessagePanel == null)
        {
            m_objLeaveMessagePanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "LeaveMessagePanel");
        }

        if (m_objTitle == null)
        {
            m_objTitle = GuiMgr.GetSingel().GetPanelObj(gameObject, "Title");
        }
        // 好友主界面 GameObject
        if (m_objFriendsPanel == null)
        {
            m_objFriendsPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendsMainPanel");
        }
        // 没有好友展示的界面 GameObject
        if (m_objAddFriendsTip == null)
        {
            m_objAddFriendsTip = GuiMgr.GetSingel().GetPanelObj(gameObject, "NoFriendTip");
        }
        // 寻找好友选项 GameObject
        if (m_objFindFriendsBtn == null)
        {
            m_objFindFriendsBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonTitel2");
        }
        // 寻找好友数量提示信息 GameObject
        if (m_objFriendsNumInforWidget == null)
        {
            m_objFriendsNumInforWidget = GuiMgr.GetSingel().GetPanelObj(gameObject, "CurrentFriendUpper");
        }

        // 返回主界面按钮 GameObject
        if (m_objReturnMainPageBtn == null)
        {
            m_objReturnMainPageBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonReturnMainPage");
        }

        //已添加的好友界面 GameObject
        if (m_objOwnerFriendPanel == null)
        {
            m_objOwnerFriendPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendListPanel");
        }

        // 已添加好友Item GameObject
        if (m_objOwnerFriendItem == null)
        {
            m_objOwnerFriendItem = GuiMgr.GetSingel().GetPanelObj(gameObject, "OwnerFriendTemplet");
        }
        // 已添加好友界面控件 SUIScorllViewEx
        if (m_uiOwnerFriendPanelScorllView == null)
        {
            m_uiOwnerFriendPanelScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "FriendListScrollView");
        }
        // 添加的好友每页界面容器 GameObject
        if (m_objOwnerFriendPanelPageTemp == null)
        {
            m_objOwnerFriendPanelPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewOwnerFriendPageTemp");
        }
        // 当前选择的好友详细信息界面 GameObject 包含了阵容展现界面 GameObject 属性界面 GameObject 详细战斗力等数值显示界面 GameObject
        if (m_objCurrentFriendInforPanel == null)
        {
            m_objCurrentFriendInforPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "CurrentFriendPlayerInfo");
        }
        // 好友阵容界面控件 SUIScorllViewEx
        if (m_uiOwnerFriendLineUpPanelScorllView == null)
        {
            m_uiOwnerFriendLineUpPanelScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "LineUpListScrollView");
        }

        // 好友阵容球员Item模板 GameObject
        if (m_objFriendLineUpPlayerItem == null)
        {
            m_objFriendLineUpPlayerItem = GuiMgr.GetSingel().GetPanelObj(gameObject, "PlayerCardTemp");
        }


        //查找好友界面界面 GameObject
        if (m_objFindFriendPanel == null)
        {
            m_objFindFriendPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendFindPanel");
        }
        // 已查找好友Item GameObject
        if (m_objFindFriendItem == null)
        {
            m_objFindFriendItem = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendFindTemplet");
        }
        // 已查找好友界面控件 SUIScorllViewEx
        if (m_uiFindFriendPanelScorllView == null)
        {
            m_uiFindFriendPanelScorllView = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "FriendFindScrollView");
            m_uiFindFriendPanelScorllView.m_OnCenterMoveFinished = OnPageMove;
        }
        // 查找的好友每页界面容器 GameObject
        if (m_objFindFriendPanelPageTemp == null)
        {
            m_objFindFriendPanelPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "ScorllViewFindFriendPageTemp");
        }
        // 输入检索名称 GameObject
        if (m_uiInputSelectName == null)
        {
            m_uiInputSelectName = GuiMgr.GetComponentOnParent<UIInput>(gameObject, "InputBox");
        }
        // 一键检索name GameObject
        if (m_objOneKeySelectBtn == null)
        {
            m_objOneKeySelectBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonOneKeyAdd");
        }
        // 点击输入检索按钮 GameObject
        if (m_objSelectNameBtn == null)
        {
            m_objSelectNameBtn = GuiMgr.GetSingel().GetPanelObj(gameObject, "Image ButtonSendChar");
        }
        // 输入检索名称 UILabels
        if (m_uiTextName == null)
        {
            m_uiTextName = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelSelfInput");
        }   
    }
    #region 功能界面处理
    /// <summary>
    /// Switches between the two tabs. For the friend tab, either value of show sets the friend-tab
    /// header. For the find tab, either value rebuilds the find list and sets the find-tab header.
    /// The show flag drives only SetActive.
    /// </summary>
    public void ShowPanel(eFriendTitle type, bool show)
    {
        switch (type)
        {
            case eFriendTitle.E_FriendTitle_FRIEND:
                m_objFriendsPanel.SetActive(show);
                OnPanelChange(false);
                break;
            case eFriendTitle.E_FriendTitle_FIND_FRIEND:
                m_objFindFriendPanel.SetActive(show);
                ResetFindFriendsPanel();
                OnPanelChange(true);
                break;
        }
    }
    #endregion

    #region 已添加好友界面处理
    /// <summary>
    /// Clears the friend scroll view and refills it from the friends system's list. The count label
    /// shows the size against a fixed cap; for example, 7 friends gives "7/100". An empty list
    /// swaps the main panel for the no-friend tip and returns before LayOut. Otherwise friends are
    /// added with indexes starting at 1, which the page math in AddOwnerFriendItem needs.
    /// </summary>
    public void ResetOwnerFriendsPanel()
    {
        UIScorllViewEx uiScorllView = null;
        uiScorllView = m_uiOwnerFriendPanelScorllView;
        uiScorllView.ClearAllItem();
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        List<tagOwnFriendInfor> listOwnFriendInfor = friendSys.itfListOwnFriendInfor;
        // 好友界面面包板信息处理
        UILabel objFriendNumLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objFriendsNumInforWidget, "LabelFriendNum");
        if (objFriendNumLabel != null)
        {
            objFriendNumLabel.text = listOwnFriendInfor.Count.ToString() + "/100";
        }
        if (listOwnFriendInfor.Count == 0)
        {
            m_objFriendsPanel.SetActive(false);
            m_objAddFriendsTip.SetActive(true);
            return;
        }
        else
        {
            m_objAddFriendsTip.SetActive(false);
            m_objFriendsPanel.SetActive(true);
            int i = 1;
            foreach (tagOwnFriendInfor child in listOwnFriendInfor)
            {
                AddOwnerFriendItem(i++, uiScorllView, child);
            }
        }
        uiScorllView.LayOut();
    }
    /// <summary>
    /// Places one friend into its page. Index n goes to page ((n-1)/3)+1, and a new page is created
    /// when n%3 == 1. For example, n=4 gives page 2 and creates OwnerFriendsPage2, while n=5 and
    /// n=6 find that page by name under the scroll view. Indexes must therefore arrive in order
    /// from 1, or the lookup finds no page and the friend is dropped.
    /// </summary>
    public void AddOwnerFriendItem(int nIndex, UIScorllViewEx uiScorllView, tagOwnFriendInfor child)
    {
        GameObject objPage = null;
        int nPageIndex = ((nIndex - 1) / m_nMaxNumOfOwnerFriendsPage) + 1;
        string strPageName = "OwnerFriendsPage" + nPageIndex.ToString();
        if (nIndex % m_nMaxNumOfOwnerFriendsPage == 1)
        {
            // A missing page template returns before any row is created. The later indexes meant
            // for that page then find no page either.
            if (m_objOwnerFriendPanelPageTemp == null)
            {
                return;
            }
            objPage = Instantiate(m_objOwnerFriendPanelPageTemp) as GameObject;
            objPage.name = strPageName;
            objPage.SetActive(true);
            uiScorllView.AddItem(objPage);
        }

        if (objPage == null)
        {
            objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageName);
        }
        if (objPage == null)
        {
            return;
        }

        GameObject objFriendItem = Instantiate(m_objOwnerFriendItem) as GameObject;

        if (objFriendItem != null)
        {
            // Row names OwnerFriend1, OwnerFriend2 and so on follow the list order.
            // OnInitFriendSuccess and OnDelWaitClick select the first friend through that name.
            objFriendItem.name = "OwnerFriend" + nIndex.ToString();
            objFriendItem.SetActive(true);
            UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
            if (uiGrid != null)
            {
                objFriendItem.transform.parent = uiGrid.gameObject.transform;
                objFriendItem.transform.localScale = Vector3.one;
                objFriendItem.transform.localPosition = Vector3.zero;
                uiGrid.repositionNow = true;
            }

            UpdataOwnerFriendsItemPropert(objFriendItem, child);
        }
    }
    /// <summary>
    /// Fills a friend row only if all six named widgets are found; otherwise the row keeps its
    /// template text. Level comes from total experience through the role-exp table. The bar is
    /// total experience divided by the minimum experience of the next level; for example, 150
    /// experience with a next-level minimum of 200 gives 0.75. The id label written last is what
    /// clicks and deletes later read to identify the friend.
    /// </summary>
    public void UpdataOwnerFriendsItemPropert(GameObject objItem, tagOwnFriendInfor OwnFriend)
    {
        UILabel objFriendName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelFriendName");
        UILabel objFriendLv = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelLevel");
        UILabel objFriendAbility = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelComAbiValue");
        UITexture objFriendHead = GuiMgr.GetComponentOnParent<UITexture>(objItem, "SpriteHead");
        UISlider objFriendExp = GuiMgr.GetComponentOnParent<UISlider>(objItem, "FriendCurrentExp");
        UILabel objFriendId = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelId");

        if (objFriendName != null && objFriendLv != null && objFriendAbility != null &&
            objFriendHead != null && objFriendExp != null && objFriendId != null)
        {
            objFriendName.text = OwnFriend.strFriendName;
            int nfriendLv = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetMinLevel(OwnFriend.nExp);
            objFriendLv.text = "Lv." + nfriendLv.ToString();
            objFriendAbility.text = OwnFriend.nComplexAbility.ToString();
            GuiMgr.SetTeamIconTexture(ref objFriendHead, OwnFriend.strLogo);
            int MaxExp = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetMinExp(nfriendLv + 1);
            objFriendExp.sliderValue = (float)OwnFriend.nExp / (float)MaxExp;
            objFriendId.text = OwnFriend.strId;
        }
    }
    /// <summary>
    /// Selects a friend row. A second click on the already selected row is ignored unless
    /// m_bDeleCallBackClick was set by the post-delete reselect. The highlight moves by swapping
    /// the two background sprites on the old and new rows. The friend is then found by matching the
    /// row's id label against the system list.
    /// </summary>
    public void OnOwnFriendItemClick(GameObject objItem)
    {
        if (m_objLastClickFriendItem == objItem && !m_bDeleCallBackClick)
        {
            return;
        }   
        // 点击触发点击
        GameObject objLastClickShow = GuiMgr.GetSingel().GetPanelObj(m_objLastClickFriendItem, "SpriteComAbiBackgroundBlack");
        GameObject objLastClickHide = GuiMgr.GetSingel().GetPanelObj(m_objLastClickFriendItem, "SpriteComAbiBackground");
        if (objLastClickShow != null && objLastClickHide != null)
        {
            objLastClickShow.SetActive(false);
            objLastClickHide.SetActive(true);
        }
        GameObject objCurClickShow = GuiMgr.GetSingel().GetPanelObj(objItem, "SpriteComAbiBackgroundBlack");
        GameObject objCurClickHide = GuiMgr.GetSingel().GetPanelObj(objItem, "SpriteComAbiBackground");
        if (objCurClickShow != null && objCurClickHide != null)
        {
            objCurClickShow.SetActive(true);
            objCurClickHide.SetActive(false);
        }                 
        m_objLastClickFriendItem = objItem;
        if (m_bDeleCallBackClick)
        {
            m_bDeleCallBackClick = false;
        }
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        UILabel objChildId = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelId");
        if (objChildId == null)
        {
            return;
        }
        // The loop does not stop at the first match, so if the list held the same id twice, the
        // last entry would win.
        tagOwnFriendInfor m_tagOwnFriendInfor = null;
        for (int i = 0; i != friendSys.itfListOwnFriendInfor.Count; i++)
        {
            if (objChildId.text.CompareTo(friendSys.itfListOwnFriendInfor[i].strId) == 0)
            {
                m_tagOwnFriendInfor = friendSys.itfListOwnFriendInfor[i];
            }
        }
        // Details that were already fetched are shown straight away. Otherwise the system is asked
        // for them with UpdateCurrentFriendInfor as the callback, so both paths end in the same
        // method.
        if (m_tagOwnFriendInfor.m_tagFriendMoreInfor != null)
        {
        	UpdateCurrentFriendInfor(m_tagOwnFriendInfor);
        }
        else if (m_tagOwnFriendInfor.m_tagFriendMoreInfor == null)
        {
           friendSys.SendGetFriendInforMsg(objChildId.text, UpdateCurrentFriendInfor);
        }
    }
    /// <summary>
    /// Writes the selected friend's details into the info pane. The header label is the id and name
    /// joined by '&amp;'; for example, id 42 and name X gives "42&amp;X". Any missing widget
    /// returns at once, leaving the remaining fields and the line-up view showing the previous
    /// friend's values.
    /// </summary>
    public void UpdateCurrentFriendInfor(tagOwnFriendInfor m_tagOwnFriendInfor)
    {
        if (m_objCurrentFriendInforPanel == null)
        {
            return;
        }
        UILabel objFriendLabel = GuiMgr.GetComponentOnParent<UILabel>(m_objCurrentFriendInforPanel, "LabelFriendGUIDAndName");
        if (objFriendLabel == null)
        {
            return;
        }
        objFriendLabel.text = m_tagOwnFriendInfor.strId + "&" + m_tagOwnFriendInfor.strFriendName;
        GameObject[] objFormation = new GameObject[4];
        // Each tactics id fills the slot named Formation1, Formation2 and so on. The slot array
        // holds four, so the tactics id array must not be longer than four.
        for (int i = 0; i != m_tagOwnFriendInfor.m_tagFriendMoreInfor.nArrayTacticsId.Length; i++)
        {
            objFormation[i] = GuiMgr.GetSingel().GetPanelObj(m_objCurrentFriendInforPanel, "Formation" + (i + 1).ToString());
            if (objFormation[i] == null)
            {
                return;
            }
            objFormation[i].SetActive(true);
            UITexture objTacticsSprite = GuiMgr.GetComponentOnParent<UITexture>(objFormation[i], "SpriteFormationBg");
            if (objTacticsSprite == null)
            {
                return;
            }
            UILabel objTacticsName = GuiMgr.GetComponentOnParent<UILabel>(objFormation[i], "LabelFormationDes");
            if (objTacticsName == null)
            {
                return;
            }
            Property objTacticsProperty = DataManager.GetSingel().itfTacticsPropertyLoader.GetProperty(m_tagOwnFriendInfor.m_tagFriendMoreInfor.nArrayTacticsId[i]);
            if (objTacticsProperty != null)
            {
                // Column 1 of the tactics property goes to the texture setter and column 2 is
                // shown as the name. The line-up property below uses column 2 the same way.
                GuiMgr.SetTacticsTexture(ref objTacticsSprite, objTacticsProperty.ToString(1));
                objTacticsName.text = objTacticsProperty.ToString(2);
            }
        }
        UILabel objAttackValue = GuiMgr.GetComponentOnParent<UILabel>(m_objCurrentFriendInforPanel, "LabelAttackValue");
        UILabel objOrganizeValue = GuiMgr.GetComponentOnParent<UILabel>(m_objCurrentFriendInforPanel, "LabelOrganizeValue");
        UILabel objDefendValue = GuiMgr.GetComponentOnParent<UILabel>(m_objCurrentFriendInforPanel, "LabelDefendValue");
        if (objAttackValue == null || objOrganizeValue == null || objDefendValue == null)
        {
            return;
        }
        objAttackValue.text = m_tagOwnFriendInfor.m_tagFriendMoreInfor.nAttack.ToString();
        objOrganizeValue.text = m_tagOwnFriendInfor.m_tagFriendMoreInfor.nOrganize.ToString();
        objDefendValue.text = m_tagOwnFriendInfor.m_tagFriendMoreInfor.nDefend.ToString();
        UILabel objLineUpName = GuiMgr.GetComponentOnParent<UILabel>(m_objCurrentFriendInforPanel, "LabelLineUpValue");
        if (objLineUpName == null)
        {
            return;
        }
        Property m_ObjLineUpProperty = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(m_tagOwnFriendInfor.m_tagFriendMoreInfor.nLineUpId);
        if (m_ObjLineUpProperty != null)
        {
            objLineUpName.text = m_ObjLineUpProperty.ToString(2);
        }  
        RestFriendLineUpPlayerScrollPanel(m_tagOwnFriendInfor.m_tagFriendMoreInfor.m_ListtagFriendLineUpPlayerInfor);
    }
    //已添加的好友详细信息界面 滚动界面更新
    public void RestFriendLineUpPlayerScrollPanel(List<tagFriendLineUpPlayerInfor> listTagInfor)
    {
        // Rebuilds the line-up scroll view with one card per player. The loop reads entries 0
        // through 10, which is eleven players, so the list passed in needs at least that many.
        // Each card is a virtual card built from the player's sid, experience, max level and
        // ability, then parented under a copy of the player template at 0.55 scale.
        UIScorllViewEx uiScorllView = null;
        uiScorllView = m_uiOwnerFriendLineUpPanelScorllView;
        uiScorllView.ClearAllItem();
        int i = 1;
        uiScorllView.ClearAllItem();
        for (int j = 0; j <= 10; j++)
        {
            GameObject objPlayerItem = Instantiate(m_objFriendLineUpPlayerItem) as GameObject;
            if (objPlayerItem != null)
            {
                objPlayerItem.name = "Player" + i.ToString();
                objPlayerItem.SetActive(true);
            }
            Cards virtureCard = CardsManager.CreateVirtualPlayerCards((uint)listTagInfor[j].nSid, listTagInfor[j].nExp, listTagInfor[j].nMaxLevel, listTagInfor[j].nAbility);
            // A failed card build ends the method early. Players after that point are not shown,
            // and LayOut is not reached.
            if(virtureCard == null)
            {
               return; 
            }
            GameObject panelCard =  GuiMgr.GetSingel().CreateCardEntity(virtureCard);
            if (panelCard == null)
            {
                return;
            }
            // The card's own UIPanel component is destroyed so the card does not act as a separate
            // panel inside the scrolling one.
            UIPanel dragpanel = panelCard.GetComponent<UIPanel>();
            if (dragpanel != null)
            {
                Destroy(dragpanel);
            }
            panelCard.name = "MaterialCard";
            panelCard.transform.parent = objPlayerItem.transform;
            panelCard.transform.localScale = new Vector3(0.55f, 0.55f, 1f);
            panelCard.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
            panelCard.transform.localPosition = new Vector3(0f, 0f, 0f);
            uiScorllView.AddItem(objPlayerItem);
        }
        // The scroll position is reset before layout so the new line-up starts from the beginning.
        uiScorllView.DragPanel.ResetPosition();
        uiScorllView.LayOut();
    }
    // 已添加的好友详细信息界面 删除好友按钮点击响应
    public void OnDeleteFriendBtnClick()
    {
        // Asks for confirmation in a two-button message box. The answer arrives in
        // OnDeleteFriendRequiredCallBack.
        UIMessageBox.GetSingel().Show("@{660}@", true, OnDeleteFriendRequiredCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
    }
    /// <summary>
    /// On confirmation, the friend to delete is identified by the id label on the last clicked row,
    /// so deletion targets the current selection.
    /// </summary>
    public void OnDeleteFriendRequiredCallBack(bool flag)
    {
        if (flag)
        {
            UILabel objChildId = GuiMgr.GetComponentOnParent<UILabel>(m_objLastClickFriendItem, "LabelId");
            if (objChildId == null)
            {
                return;
            }
            FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
            if (friendSys == null)
            {
                return;
            }
            friendSys.SendDeleteFriendMsg(objChildId.text, OnDeleteFriednSuccessCallBack);
        }
    }
    /// <summary>
    /// Rebuilds the list right away, then starts OnDelWaitClick by name so the reselect happens on
    /// a later frame. Because the coroutine is started by a string, renaming OnDelWaitClick would
    /// silently stop the reselect.
    /// </summary>
    public void OnDeleteFriednSuccessCallBack()
    {
        ResetOwnerFriendsPanel();
        //直接刷新界面并选择一个默认选项
        StartCoroutine("OnDelWaitClick");
    }
    //延迟执行点击选择第一个好友
    public IEnumerator OnDelWaitClick()
    {
        // After one frame, sets m_bDeleCallBackClick so OnOwnFriendItemClick does not treat the
        // click as a repeat, then selects the first row. If the list became empty, no OwnerFriend1
        // is found and the flag stays set until the next selection.
        yield return null;
        m_bDeleCallBackClick = true;
        GameObject objDefaultPlayer = GuiMgr.GetSingel().GetPanelObj(m_objOwnerFriendPanel, "OwnerFriend1");
        if (objDefaultPlayer != null)
        {
            OnOwnFriendItemClick(objDefaultPlayer);
        }
    }
    #endregion

    #region 查找好友界面处理
    /// <summary>
    /// Opening the find tab sends a search with an empty name. The tab is shown only in
    /// OnSearchFindSuccessCallBack, once the request succeeds.
    /// </summary>
    public void OnFindFriendPlayerTitleClick()
    {
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        friendSys.SendSearchFriendMsg(string.Empty, OnSearchFindSuccessCallBack);
    }
    /// <summary>
    /// Hides the friend panel and the no-friend tip, rebuilds the find list and sets the find-tab
    /// header. OnRefreshBtnClick, and through it a successful add, also lands here.
    /// </summary>
    public void OnSearchFindSuccessCallBack()
    {
        m_objAddFriendsTip.SetActive(false);
        m_objFindFriendPanel.SetActive(true);
        ResetFindFriendsPanel();
        OnPanelChange(true);
        m_objFriendsPanel.SetActive(false);
    }
    /// <summary>
    /// Called by the find scroll view when it finishes centring on a page. Stores the page name for
    /// the one-key add.
    /// </summary>
    public void OnPageMove(GameObject objPage)
    {
        strNowShowScrollPageName = objPage.name;
    }
    /// <summary>
    /// true shows the find title and hides the find button, the friend count widget and the
    /// return-to-main button; false does the reverse. The find title is looked up on each call and
    /// may be absent, while the other three fields must already be set by Init.
    /// </summary>
    public void OnPanelChange(bool show)
    {
        GameObject objFindFriendTitle = GuiMgr.GetSingel().GetPanelObj(gameObject, "FriendFindTitle");
        if (objFindFriendTitle != null)
        {
            objFindFriendTitle.SetActive(show);
        }            
        m_objFindFriendsBtn.SetActive(!show);
        m_objFriendsNumInforWidget.SetActive(!show);
        m_objReturnMainPageBtn.SetActive(!show);
    }
    //重新生成寻找好友界面的滚动界面
    public void ResetFindFriendsPanel()
    {
        // Works like the friend list rebuild but reads the system's find list and has no
        // empty-state branch, so an empty list just leaves the view cleared.
        UIScorllViewEx uiScorllView = null;
        uiScorllView = m_uiFindFriendPanelScorllView;
        uiScorllView.ClearAllItem();
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        List<tagFindFriendInfor> listFindFriendInfor = friendSys.itfListFindFriendInfor;
        int i = 1;
        foreach (tagFindFriendInfor child in listFindFriendInfor)
        {
            AddFindFriendItem(i++, uiScorllView, child);
        }
        uiScorllView.LayOut();
    }
    /// <summary>
    /// Uses the same page math with six per page. For example, n=7 gives page 2 and, since 7%6 ==
    /// 1, creates FindFriendsPage2, while n=8 through 12 look that page up. Unlike friend rows, the
    /// row is not built here. A closure that creates and fills it is handed to the scroll view
    /// together with the page and its transparent sprite, and it captures this call's index, page
    /// and search result.
    /// </summary>
    public void AddFindFriendItem(int nIndex, UIScorllViewEx uiScorllView, tagFindFriendInfor child)
    {
        GameObject objPage = null;
        int nPageIndex = ((nIndex - 1) / m_nMaxNumOfFindFriendsPage) + 1;
        string strPageName = "FindFriendsPage" + nPageIndex.ToString();
        if (nIndex % m_nMaxNumOfFindFriendsPage == 1)
        {
            if (m_objFindFriendPanelPageTemp == null)
            {
                return;
            }
            objPage = Instantiate(m_objFindFriendPanelPageTemp) as GameObject;
            objPage.name = strPageName;
            objPage.SetActive(true);

            uiScorllView.AddItem(objPage);
        }

        if (objPage == null)
        {
            objPage = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, strPageName);
        }
        if (objPage == null)
        {
            return;
        }
        UISprite objPageSprite = GuiMgr.GetComponentOnParent<UISprite>(objPage, "Sprite (transparent)");
        if (objPageSprite == null)
        {
            return;
        }
        OnPageItemCallFuc fun = () =>
        {
            GameObject objFindFriendItem = Instantiate(m_objFindFriendItem) as GameObject;
            if (objFindFriendItem != null)
            {
                objFindFriendItem.name = "FindFriend" + nIndex.ToString();
                objFindFriendItem.SetActive(true);
                UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objPage, "GridPage");
                if (uiGrid != null)
                {
                    objFindFriendItem.transform.parent = uiGrid.gameObject.transform;
                    objFindFriendItem.transform.localScale = Vector3.one;
                    objFindFriendItem.transform.localPosition = Vector3.zero;
                    uiGrid.repositionNow = true;
                }
                UpdateFindFriendsItemPropert(objFindFriendItem, child);
            }
            return;
        };
        uiScorllView.AddPageItemCallFuc(objPage, ref objPageSprite, fun);       
    }
    /// <summary>
    /// Fills a search row. The GUID label written here is what OnInviteBtnClick and
    /// OnOneKeyAddBtnClick read back. Any missing widget leaves the row untouched.
    /// </summary>
    public void UpdateFindFriendsItemPropert(GameObject objItem, tagFindFriendInfor tagFindChild)
    {
        UILabel objFriendName = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelPalyerName");
        UILabel objFriendLv = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelPalyerLvl");
        UITexture objFriendHead = GuiMgr.GetComponentOnParent<UITexture>(objItem, "SpriteHeadPicture");
        UILabel objFriendGUID = GuiMgr.GetComponentOnParent<UILabel>(objItem, "LabelGUID");
        if (objFriendName == null || objFriendLv == null || objFriendHead == null || objFriendGUID == null)
        {
            return;
        }
        objFriendName.text = tagFindChild.strName;
        int nfriendLv = DataManager.GetSingel().itfRoleExpDataPropertyLoader.GetMinLevel(tagFindChild.nExp);
        objFriendLv.text = "Lv." + nfriendLv.ToString();
        GuiMgr.SetTeamIconTexture(ref objFriendHead, tagFindChild.strLogo);
        objFriendGUID.text = tagFindChild.strId;
    }
    /// <summary>
    /// Leaves the find tab and shows either the friend panel or the no-friend tip, depending on the
    /// current friend count, without rebuilding the list.
    /// </summary>
    public void OnReturnBtnClick()
    {
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        List<tagOwnFriendInfor> listOwnFriendInfor = friendSys.itfListOwnFriendInfor;
        if (listOwnFriendInfor.Count == 0)
        {
            m_objAddFriendsTip.SetActive(true);
            m_objFriendsPanel.SetActive(false);
        }
        else
        {
            m_objAddFriendsTip.SetActive(false);
            m_objFriendsPanel.SetActive(true);
        }
        OnPanelChange(false);
        m_objFindFriendPanel.SetActive(false);
    }
    /// <summary>
    /// Rejects an empty label or the placeholder text with a one-button message; otherwise searches
    /// by the typed name. Unlike the tab-open search, its callback only rebuilds the find list and
    /// does not change which panels are visible.
    /// </summary>
    public void OnSearchNameBtnClick()
    {
        if (m_uiTextName.text.CompareTo(string.Empty) == 0 || m_uiTextName.text.CompareTo("输入玩家名称_") == 0)
        {
            UIMessageBox.GetSingel().Show("@{645}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        friendSys.SendSearchFriendMsg(m_uiTextName.text, OnSearchNameFriendSuccessCallBack);
    }
    public void OnSearchNameFriendSuccessCallBack()
    {
        ResetFindFriendsPanel();
    }
    public void OnRefreshBtnClick()
    {
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        friendSys.SendSearchFriendMsg(string.Empty, OnSearchFindSuccessCallBack);
    }
    public void OnInviteBtnClick(GameObject objBtn)
    {
        // Reads the GUID from the invite button's parent row, records it on the system as strAddId
        // and sends the add request. Success triggers a fresh empty-name search through
        // OnAddFriendSuccessCallBack.
        UILabel objFriendGUID = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelGUID");
        if (objFriendGUID == null)
        {
            return;
        }
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        friendSys.strAddId = objFriendGUID.text;
        friendSys.SendAddFriendMsg(objFriendGUID.text, OnAddFriendSuccessCallBack);
        m_objSelectAddFriendItem = objBtn;
    }
    //添加好友成功回掉刷新
    public void OnAddFriendSuccessCallBack()
    {
        OnRefreshBtnClick();
    }
    /// <summary>
    /// Adds every row on the page currently centred in the find scroll view. The page is matched
    /// against strNowShowScrollPageName, and a comma is written after each GUID, so ids a and b
    /// give "a,b,". If no page matches, the empty string is still sent.
    /// </summary>
    public void OnOneKeyAddBtnClick()
    {
        string strFriendsIdStr = string.Empty;
        foreach (Transform child in m_uiFindFriendPanelScorllView.ObjGrid.transform)
        {
            if (child.gameObject.name.CompareTo(strNowShowScrollPageName) == 0)
            {
                GameObject objPageGrid = GuiMgr.GetSingel().GetPanelObj(child.gameObject, "GridPage");
                if (objPageGrid != null)
                {
                    foreach (Transform itchild in objPageGrid.transform)
                    {
                        UILabel objFriendGUID = GuiMgr.GetComponentOnParent<UILabel>(itchild.gameObject, "LabelGUID");
                        if (objFriendGUID != null)
                        {
                            strFriendsIdStr += objFriendGUID.text;
                            strFriendsIdStr += ",";
                        }
                    }
                    // The break sits inside the GridPage check, so only a matching page that has a
                    // grid stops the search.
                    break;
                }
            }   
        }
        FriendsEntitySys friendSys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_FRIENDS) as FriendsEntitySys;
        if (friendSys == null)
        {
            return;
        }
        friendSys.strAddId = strFriendsIdStr;
        friendSys.SendAddFriendMsg(strFriendsIdStr, OnAddFriendSuccessCallBack);
    }
    #endregion

    #region 留言界面处理
    /// <summary>
    /// Opens private chat using the id&amp;name text of the header label found under the button's
    /// parent. Nothing happens when that label holds "-1" or is missing.
    /// </summary>
    public void OnLeaveMessageBtnClick(GameObject objBtn)
    {
        UILabel objFriendGUIDAndName = GuiMgr.GetComponentOnParent<UILabel>(objBtn.transform.parent.gameObject, "LabelFriendGUIDAndName");
        if (objFriendGUIDAndName != null)
        {
            if ("-1".CompareTo(objFriendGUIDAndName.text) != 0)
            {
                GuiMgr.GetSingel().JumpToPanel("ChatInterFlowAnchor");
                ChatInterFlowPanel.UsePriateChatInterface(objFriendGUIDAndName.text);
                return;
            }
        }
    }
    public void OnLeaveMessagePanelSendMsgBtnClick(GameObject objBtn)
    {
        // Only shows a one-button message; nothing is sent from here.
        UIMessageBox.GetSingel().Show("@{558}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
    }
    public void OnLeaveMessagePanelCancelMsgBtnClick(GameObject objBtn)
    {
        // Cancel and close both only hide the leave-message panel.
        m_objLeaveMessagePanel.SetActive(false);
    }
    public void OnCloseLeaveMessagePanelBtnClick(GameObject objBtn)
    {
        m_objLeaveMessagePanel.SetActive(false);
    }
    #endregion
    // 返回主界面按钮点击事件响应
    public void OnMianPageBtnClick()
    {
        // Shows the main anchor before hiding the friends anchor.
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("FriendsAnchor", false, true);
    }
    void OnDestroy()
    {
        // Unsubscribes again in case the panel is destroyed before the setup event arrives, so the
        // subscription made in Start does not outlive the component.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }
}
