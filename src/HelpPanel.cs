/*
 * Builds a paged help browser: one scroll view lists help titles from the help property loader,
 * and a second shows the entries of the selected title. After Start the panel stays at near-zero
 * scale until the main-background open event arrives. It then restores its scale, stops listening,
 * and one frame later finds its templates, fills the title list and selects the title named
 * Title1. Selecting a title swaps highlight sprites with the previous selection and, one frame
 * later, rebuilds the content view from the id in that title's LabelId label. Clicking a content
 * entry jumps to the panel id it carries unless that id is -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpPanel : BasePanel {

    /// <summary>
    /// Title template, scroll view and page template cloned by AddHelpTitle; InitWidget looks them
    /// up only while null, so repeated Init calls keep the first lookups.
    /// </summary>
    private GameObject m_objHelpTitleItemTemp;
    private UIScorllViewEx m_uiScrollViewHelpTitle;
    private GameObject m_objHelpTitlePageTemp;

    /// <summary>
    /// Title button currently highlighted, null until the first selection; OnHelpTitleClick
    /// compares against it to ignore repeat clicks, and the content coroutine reads its LabelId.
    /// </summary>
    private GameObject m_objLastSelectTitle = null;

    private GameObject m_objHelpItemTemp;
    private UIScorllViewEx m_uiScrollViewHelpContent;
    private GameObject m_objHelpContentPageTemp;
    //每页显示数目
    static int nMaxHelpTitlePageNum = 6;
    /// <summary>
    /// Title pages hold six titles and content pages three; these sizes decide both the page number
    /// of an index and when a new page is cloned.
    /// </summary>
    static int nMaxHelpContentPageNum = 3;
	#region Mono角色方法
	// Use this for initialization
	void Start()
    {
        // Shrinks the panel rather than deactivating it, keeping it practically invisible until
        // the open event restores Vector3.one.
        this.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        
    }

    private void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        this.gameObject.transform.localScale = Vector3.one;
        // Unsubscribes at once so setup runs only on the first event; OnDestroy handles the case
        // where the event never arrives.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    IEnumerator Initialization()
    {
        yield return null;
        // Unity's overloaded equality makes a destroyed component compare equal to null, so Init
        // is skipped if the panel was destroyed during the one-frame wait.
        if (this != null)
        {
            Init();
        }
    }
	
	// Update is called once per frame
	void Update()
    {
		
	}
	#endregion

    #region 初始化

    private void Init()
    {
        InitWidget();
        ResetHelpTitleScrollView();
        // AddHelpTitle names titles Title1, Title2, ..., so this finds the first title and selects
        // it, which also fills the content view.
        GameObject recordFirstClickObj = GuiMgr.GetSingel().GetPanelObj(gameObject, "Title1");
        if( recordFirstClickObj != null ) {
            OnHelpTitleClick(recordFirstClickObj);
        }
    }

    private void InitWidget()
    {
        if (m_objHelpTitleItemTemp == null)
        {
            m_objHelpTitleItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "HelpTitleItem");
        }
        if (m_uiScrollViewHelpTitle == null)
        {
            m_uiScrollViewHelpTitle = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "HelpTitleeScrollView");
        }
        if (m_objHelpTitlePageTemp == null)
        {
            m_objHelpTitlePageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "HelpTitleScorllViewPageTemp");
        }
        
        if (m_objHelpItemTemp == null)
        {
            m_objHelpItemTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "HelpItemTemp");
        }
        if (m_uiScrollViewHelpContent == null)
        {
            m_uiScrollViewHelpContent = GuiMgr.GetComponentOnParent<UIScorllViewEx>(gameObject, "HelpItemScrollView");
        }
        if (m_objHelpContentPageTemp == null)
        {
            m_objHelpContentPageTemp = GuiMgr.GetSingel().GetPanelObj(gameObject, "HelpItemScorllViewPageTemp");
        }
        

    }
    #endregion
    #region 界面的显示实现

    public void ResetHelpTitleScrollView()
    {
        UIScorllViewEx uiScrollView = null;
        uiScrollView = m_uiScrollViewHelpTitle;
        if (uiScrollView != null)
        {
            //首先清空所有的
            uiScrollView.ClearAllItem();
        }
        //获取所有的帮助信息配置
        Dictionary<int, Property> dictionaryHelpChild = DataManager.GetSingel().itfHelpPropertyLoader.GetDictionary();
        // Titles are numbered from 1 in the dictionary's enumeration order; a null or empty
        // dictionary leaves the title view cleared.
        if (dictionaryHelpChild!=null && dictionaryHelpChild.Count > 0)
        {
            int nIndex = 1;
            foreach( KeyValuePair<int, Property> child in dictionaryHelpChild ) {
                AddHelpTitle(uiScrollView, nIndex++, child);
            }

        }

        uiScrollView.LayOut();
    }

    public void AddHelpTitle(UIScorllViewEx uiScorllView, int nIndex, KeyValuePair<int, Property> child)
    {
        GameObject objHelpItemPageTemp = null;
        // Pages are 1-based: with six per page, indices 1-6 go to HelpPage1 and 7-12 to HelpPage2;
        // index 8 gives (8-1)/6+1 = 2.
        int nPageNum = (nIndex - 1) / nMaxHelpTitlePageNum + 1;

        string sPageName = "HelpPage" + nPageNum.ToString();

        // True for indices 1, 7, 13, ..., the first slot of each page, so a page is cloned and
        // added to the scroll view only then.
        if (nIndex % nMaxHelpTitlePageNum == 1)
        {// 每隔nMaxHelpTitlePageNum 创建一页ScrollView

            objHelpItemPageTemp = Instantiate(m_objHelpTitlePageTemp) as GameObject;
            objHelpItemPageTemp.name = sPageName;
            objHelpItemPageTemp.SetActive(true);

            uiScorllView.AddItem(objHelpItemPageTemp);
        }

        if (objHelpItemPageTemp == null)
        {
            // Later indices on the same page find the page already added, by its name under the
            // scroll view.
            objHelpItemPageTemp = GuiMgr.GetSingel().GetPanelObj(uiScorllView.gameObject, sPageName);
        }

        if (objHelpItemPageTemp == null)
        {
            return;
        }

        //创建帮助标题item
        GameObject objHelpTitleItem = Instantiate(m_objHelpTitleItemTemp) as GameObject;
        if (objHelpTitleItem != null)
        {
            objHelpTitleItem.name = "Title" + nIndex.ToString(); ;
            objHelpTitleItem.SetActive(true);
            UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objHelpItemPageTemp, "GridPage");
            if (uiGrid != null)
            {
                objHelpTitleItem.transform.parent = uiGrid.gameObject.transform;
                objHelpTitleItem.transform.localScale = Vector3.one;
                uiGrid.repositionNow = true;
            }

            UpdateHelpTitleProperty(objHelpTitleItem, child);

        }

    }

    public void UpdateHelpTitleProperty(GameObject objTitleItem, KeyValuePair<int, Property> dictionaryChild)
    {
        UILabel skillIdLabel = GuiMgr.GetComponentOnParent<UILabel>(objTitleItem, "LabelButtonText");
        if (skillIdLabel != null)
        {
            skillIdLabel.text = dictionaryChild.Value.ToString((uint)eHelpDataProperty.HELP_TITLE_NAME);
        }
        UILabel itemIdLabel = GuiMgr.GetComponentOnParent<UILabel>(objTitleItem, "LabelId");
        if (itemIdLabel != null)
        {
            // LabelId carries the INDEX_ID property; ResetHelpContentScrollViewFunction later
            // parses it and passes it to GetProperty to pick this title's content.
            itemIdLabel.text = dictionaryChild.Value.ToString((uint)eHelpDataProperty.INDEX_ID);
        }

       
    }

    public void OnHelpTitleClick(GameObject objBtn)
    {
        // Clicking the already selected title returns early, so its content is not rebuilt.
        if (m_objLastSelectTitle != null && m_objLastSelectTitle == objBtn)
        {//相同的话
            return;
        }

        //这里清理上次的按钮
        GameObject objLastSpriteBackgroundLight = GuiMgr.GetSingel().GetPanelObj(m_objLastSelectTitle, "SpriteBackgroundLight");
        if (objLastSpriteBackgroundLight != null)
        {
            objLastSpriteBackgroundLight.SetActive(false);
        }
        GameObject objLastSpriteBackgroundClick = GuiMgr.GetSingel().GetPanelObj(m_objLastSelectTitle, "SpriteBackgroundClick");
        if (objLastSpriteBackgroundClick != null)
        {
            objLastSpriteBackgroundClick.SetActive(true);
        }

        GameObject objSpriteBackgroundLight = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundLight");
        if (objSpriteBackgroundLight != null)
        {
            objSpriteBackgroundLight.SetActive(true);
        }
        GameObject objSpriteBackgroundClick = GuiMgr.GetSingel().GetPanelObj(objBtn, "SpriteBackgroundClick");
        if (objSpriteBackgroundClick != null)
        {
            objSpriteBackgroundClick.SetActive(false);
        }
        //记录此次选择
        m_objLastSelectTitle = objBtn;

        // The rebuild waits one frame and then uses whatever title is selected at that moment.
        StartCoroutine("ResetHelpContentScrollViewFunction");

    }

    public IEnumerator ResetHelpContentScrollViewFunction()
    {
        yield return null;
        UILabel uiTitleId = GuiMgr.GetComponentOnParent<UILabel>(m_objLastSelectTitle, "LabelId");
        if (uiTitleId != null)
        {
            // int.Parse throws FormatException if the label text is not an integer.
            ResetHelpContentScrollView(int.Parse(uiTitleId.text));
        }
    }

    public void ResetHelpContentScrollView(int nTitleId)
    {
        UIScorllViewEx uiScrollView = null;
        uiScrollView = m_uiScrollViewHelpContent;
        if (uiScrollView != null)
        {
            //首先清空所有的
            uiScrollView.ClearAllItem();
        }
        //获取该标题的帮助信息配置
        Property childGroup = DataManager.GetSingel().itfHelpPropertyLoader.GetProperty(nTitleId);
        if (childGroup != null)
        {
            // HELP_CONTENT holds entries separated by '&', each a comma-separated list; every
            // entry becomes one content item numbered from 1.
            string[] strProperty = childGroup.ToMultiString((uint)eHelpDataProperty.HELP_CONTENT, "&");
            int nIndex = 1;
            for (int i = 0; i != strProperty.Length; ++i)
            {
                string strTemp = strProperty[i];

                string[] strContent = strTemp.Split(",".ToCharArray());

                AddHelpContentItem(uiScrollView, nIndex++, strContent);
            }

            // Resets the scroll position before layout so new content does not keep the previous
            // title's scroll offset.
            uiScrollView.DragPanel.ResetPosition();
            uiScrollView.LayOut();
        }

    }

    public void AddHelpContentItem(UIScorllViewEx uiScorllViewTemp, int nIndex, string[] strArrayHelpContentItem)
    {

        GameObject objHelpContentPageTemp = null;
        // Same paging as titles but three per page: index 5 gives (5-1)/3+1 = 2, HelpContentPage2,
        // and pages are cloned for indices 1, 4, 7, ....
        int nPageNum = (nIndex - 1) / nMaxHelpContentPageNum + 1;

        string sPageName = "HelpContentPage" + nPageNum.ToString();

        if (nIndex % nMaxHelpContentPageNum == 1)
        {// 每隔nMaxHelpContentPageNum 创建一页ScrollView

            objHelpContentPageTemp = Instantiate(m_objHelpContentPageTemp) as GameObject;
            objHelpContentPageTemp.name = sPageName;
            objHelpContentPageTemp.SetActive(true);

            uiScorllViewTemp.AddItem(objHelpContentPageTemp);
        }

        if (objHelpContentPageTemp == null)
        {
            objHelpContentPageTemp = GuiMgr.GetSingel().GetPanelObj(uiScorllViewTemp.gameObject, sPageName);
        }

        if (objHelpContentPageTemp == null)
        {
            return;
        }

        //创建帮助内容item
        GameObject objHelpItem = Instantiate(m_objHelpItemTemp) as GameObject;
        if (objHelpItem != null)
        {
            objHelpItem.name = "Content" + nIndex.ToString(); ;
            objHelpItem.SetActive(true);
            UIGridEx uiGrid = GuiMgr.GetComponentOnParent<UIGridEx>(objHelpContentPageTemp, "GridPage");
            if (uiGrid != null)
            {
                objHelpItem.transform.parent = uiGrid.gameObject.transform;
                objHelpItem.transform.localScale = Vector3.one;
                objHelpItem.transform.localPosition = Vector3.zero;
                uiGrid.repositionNow = true;
            }

            UpdateHelpContentItemProperty(nIndex, objHelpItem, strArrayHelpContentItem);

        }


    }

    public void UpdateHelpContentItemProperty(int nIndex, GameObject objContentItem, string[] strArrayContent)
    {
        UISprite uiSprite = GuiMgr.GetComponentOnParent<UISprite>(objContentItem, "SpritePic");
        if (uiSprite != null)
        {
        }

        UILabel itemTitleNameLabel = GuiMgr.GetComponentOnParent<UILabel>(objContentItem, "LabelItemTitleText");
        if (itemTitleNameLabel != null)
        {
            // Fields 1, 2 and 3 of an entry fill the title, text and id labels and field 0 is not
            // read here, so an entry with fewer than four fields makes this indexing throw.
            itemTitleNameLabel.text = strArrayContent[1];
        }
        UILabel itemContenLabel = GuiMgr.GetComponentOnParent<UILabel>(objContentItem, "LabelContentText");
        if (itemContenLabel != null)
        {
            itemContenLabel.text = strArrayContent[2];
        }
        UILabel itemIdLabel = GuiMgr.GetComponentOnParent<UILabel>(objContentItem, "LabelItemId");
        if (itemIdLabel != null)
        {
            itemIdLabel.text = strArrayContent[3];
        }

        UISprite uiSpriteBackground = GuiMgr.GetComponentOnParent<UISprite>(objContentItem, "SpriteBackground");
        if (uiSpriteBackground != null)
        {
            // Backgrounds cycle by position regardless of page size: indices 1, 4, 7 get the first
            // sprite, 2, 5, 8 the second, 3, 6, 9 the third.
            if (nIndex == 1 || nIndex % 3 == 1)
            {
                 uiSpriteBackground.spriteName = "bangz_bg1";
            }else if (nIndex == 2 || nIndex % 3 == 2) {
                uiSpriteBackground.spriteName = "bangz_bg2";
            } 
            else if (nIndex == 3 || nIndex % 3 == 0)
            {
                uiSpriteBackground.spriteName = "bangz_bg3";
            }
        }
    }

    public void OnHelpContentItemBtnClick(GameObject objBtn)
    {
        UILabel uiItemIdLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelItemId");
        if (uiItemIdLabel != null)
        {
            // The id comes from field 3 of the content entry; non-numeric text makes int.Parse
            // throw.
            int uiItemId = int.Parse(uiItemIdLabel.text);
            // An id of -1 marks an entry with no jump target.
            if (uiItemId == -1)
            {
                return;
            }
            GuiMgr.GetSingel().JumpPanelById(uiItemId);
        }
    }

    public void OnMianPageBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("HelpAnchor", false, true);
    }

    #endregion

    #region 对象释放
    void OnDestroy()
    {
        // Removes the subscription in case the panel is destroyed before the open event fired.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, OnMainBgPanelOpenTitel);
    }
    #endregion
}
