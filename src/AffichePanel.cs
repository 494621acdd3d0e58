/*
 * Shows queued notices one at a time as a scrolling HTML label. Init takes the notice list from
 * the affiche entity system and sets that system's m_callBackPanelShow to
 * StartUpdateAffricheInfos, so the system can start the display. StartUpdateAffricheInfos takes
 * the list head, turns its variables into plain text or link markup, fills the template and passes
 * the result to ShowAfficheInfo, which starts a looping tween. Update removes the head once its
 * showTimes seconds have passed and starts the next notice. A clicked link either jumps to an
 * in-game panel or opens a URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AffichePanel : MonoBehaviour
{
    private static AffichePanel g_Instance = null;
    /// <summary>
    /// Finds the panel lazily under the "MainAnchor" panel and returns null while that anchor is
    /// missing. On first lookup it runs Init and keeps the object across scene loads.
    /// </summary>
    public static AffichePanel GetSingel()
    {
        if (g_Instance == null)
        {
            GameObject objAnchorPanel = GuiMgr.GetSingel().GetPanelObj("MainAnchor");
            if (objAnchorPanel != null)
            {
                g_Instance = GuiMgr.GetComponentOnParent<AffichePanel>(objAnchorPanel, "ShowMessageInfosPanel");
                g_Instance.Init();
                DontDestroyOnLoad(g_Instance.gameObject);
            }
        }
        return g_Instance;
    }
    /// <summary>
    /// Taken from the affiche system in Init. Index 0 is the notice being shown, and every removal
    /// here is RemoveAt(0).
    /// </summary>
    List<tagAfficheInfo> m_listAfficheInfos;
    UIHtmlLabel m_uiLabelContext;
    /// <summary>
    /// True from ShowAfficheInfo until Update sees the time run out. While it is set,
    /// StartUpdateAffricheInfos returns at once, so only one notice runs at a time.
    /// </summary>
    bool m_bNowShowing = false;

    /// <summary>
    /// Holds whole seconds, because realtimeSinceStartup is cast to long when stored.
    /// </summary>
    long m_lCurInfoStartTime = 0;
    AfficheEntitySys m_sysAffiche = null;
    /// <summary>
    /// Builds and shows the head notice. When the head can't be built, it is removed and the method
    /// calls itself, so it keeps trying until one notice shows or the list is empty.
    /// </summary>
    private void StartUpdateAffricheInfos()
    {
        if (m_bNowShowing)
        {
            return;
        }
        if (m_listAfficheInfos == null)
        {
            return;
        }

        // An empty list hides the label's parent, which hides the whole bar.
        if(m_listAfficheInfos.Count <=0)
        {
            m_uiLabelContext.gameObject.transform.parent.gameObject.SetActive(false);
            return;
        }
        
        tagAfficheInfo info = m_listAfficheInfos[0];
        if (info!=null)
        {
            m_uiLabelContext.gameObject.transform.parent.gameObject.SetActive(true);
            string strTypesAffiche = string.Empty;
            switch (info.afficheType)
            {
                case eAfficheType.E_AFFICHE_SYSTEM:
                    {
                        strTypesAffiche += "[系统公共] ";
                    }
                    break;
                case eAfficheType.E_AFFICHE_GAME:
                    {
                        strTypesAffiche += "[游戏公共] ";
                    }
                    break;
                case eAfficheType.E_AFFICHE_PLAYER:
                    {
                        strTypesAffiche += "[玩家喇叭] ";
                    }
                    break;
                default:
                    {

                    }
                    break;
            }

            string strContext = string.Empty;
            // A porpertId of -1 means there is no template, and the variables are joined as they
            // are further down.
            if(info.porpertId==-1)
            {
                strContext = string.Empty;
            }
            else
            {
                strContext = m_sysAffiche.GetTempStr(info.porpertId);
                if(!string.IsNullOrEmpty(strContext))
                {
                    // Counts placeholders such as {0} and {1}. A template with two of them needs
                    // exactly two variables, or the notice is dropped.
                    System.Text.RegularExpressions.MatchCollection matches =  System.Text.RegularExpressions.Regex.Matches(strContext, @"\{\d+\}");

                    if (matches.Count != info.variables.Count)
                    {
                        NGUIDebug.Log("公告解析服务器模版和本地模版不一致");
                        // The notice is dropped from the head of the list and the next one is
                        // started.
                        m_listAfficheInfos.RemoveAt(0);
                        StartUpdateAffricheInfos();
                        return;
                    }
                }
            }
            List<string> strVaribles = new List<string>();

            // For porpertId 15301, variables[1].hrefAddres holds an id for the road property
            // loader. The text of variables 1, 2 and 3 is replaced by that property's fields 1, 2
            // and 6. This needs at least four variables, and int.Parse throws if the address is
            // not numeric.
            if(info.porpertId==15301)
            {
                int iRoadId = int.Parse(info.variables[1].hrefAddres);
                Property itfPro  = DataManager.GetSingel().itfFootBallRoadPropertyLoader.GetProperty(iRoadId);
                if (itfPro == null)
                {
                    m_listAfficheInfos.RemoveAt(0);
                    StartUpdateAffricheInfos();
                    return;
                }
                tagAfficheTemp info1 = info.variables[1];
                info1.hrefContext = itfPro.ToString((uint)1);
                info.variables[1] = info1;

                tagAfficheTemp info2 = info.variables[2];
                info2.hrefContext = itfPro.ToString((uint)2);
                info.variables[2] = info2;

                tagAfficheTemp info3 = info.variables[3];
                info3.hrefContext = itfPro.ToString((uint)6);
                info.variables[3] = info3;
            }

            // The mall system is needed for item-card names below. Without it, the notice is
            // dropped.
            MallEntitySys sysMall = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_MALL) as MallEntitySys;
            if(sysMall==null)
            {
                m_listAfficheInfos.RemoveAt(0);
                StartUpdateAffricheInfos();
                return;
            }
            foreach (var item in info.variables)
            {
                string html = string.Empty;
                switch (item.hrefType)
                {
                    case eAfficheHrefType.E_AFFICHEHREF_NONE:
                        {
                            strVaribles.Add(item.hrefContext);
                        }
                        break;
                    case eAfficheHrefType.E_AFFICHEHREF_IN:
                        {
                            // An in-link whose text is "-1" but whose address is a real id takes
                            // its text from the card data: field 2 of a virtual card. For item
                            // cards, field 7 of the mall luck element then overrides that text
                            // when the element exists.
                            if (item.hrefContext.CompareTo("-1") == 0 && item.hrefAddres.CompareTo("-1") != 0)
                            {
                                eCardsType eType = eCardsType.E_CARDS_NONE;
                                //卡片类型
                                GuiMgr.GetSingel().GetCardsDataProperty(int.Parse(item.hrefAddres), ref eType);

                                if (eType != eCardsType.E_CARDS_NONE)
                                {
                                    //创建一个卡片
                                    Cards card = CardsManager.CreateVirtualCards(eType, (uint)(int.Parse(item.hrefAddres)));
                                    if (card != null)
                                    {
                                        item.hrefContext = card.itfDataProperty.ToString((uint)2);
                                    }

                                    if (eType == eCardsType.E_CARDS_ITEM)
                                    {
                                        tagMallElement element = sysMall.GetLuckElement(int.Parse(item.hrefAddres));

                                        if (element != null)
                                        {
                                            item.hrefContext = element.itfDataProperty.ToString((uint)7);

                                        }
                                    }
                                }
                            }

                            // Text still left as "-1" becomes empty, so "-1" never shows on
                            // screen.
                            if (item.hrefContext.CompareTo("-1") == 0)
                            {
                                item.hrefContext = string.Empty;
                            }

                            // Text containing "@" is treated as a language-pack key and replaced
                            // by its string.
                            if (item.hrefContext.Contains("@"))
                            {
                                item.hrefContext = DataManager.GetSingel().itfLanguagePacksPropertLoader.GetString(item.hrefContext);
                            }

                            // For example, address 5, target 6 and text "Shop" give
                            // "[@INLINK5&6@Shop]". GetJunmIdByHref later reads the part after "&"
                            // as the jump type.
                            html = "[@INLINK" + item.hrefAddres + "&" + item.tagetPanle + "@" + item.hrefContext + "]";
                            strVaribles.Add(html);
                        }
                        break;
                    case eAfficheHrefType.E_AFFICHEHREF_OUT:
                        {
                            // The address of an out-link is what Application.OpenURL receives when
                            // it is clicked.
                            html = "[@OUTLINK" + item.hrefAddres  + "@" + item.hrefContext + "]";
                            strVaribles.Add(html);
                        }
                        break;

                }
            }
            
            //最大减少容量，使剩余空间为0
            strVaribles.TrimExcess();
            // With no variables nothing is shown, so this notice is dropped and the next one is
            // started.
            if(strVaribles.Count >0)
            {
                // With no template the variables are joined in order. Otherwise string.Format puts
                // variable n at {n}.
                if (string.IsNullOrEmpty(strContext))
                {
                    foreach (string item in strVaribles)
                    {
                        strContext += item;
                    }
                }
                else
                {
                    strContext = string.Format(strContext, strVaribles.ToArray());
                }

                
                ShowAfficheInfo(strContext);
            }
            else
            {
                m_listAfficheInfos.RemoveAt(0);
                StartUpdateAffricheInfos();
            }
            
        }
        else
        {
            // A null head entry shows a message box in place of a notice.
            UIMessageBox.GetSingel().Show("@{566}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
    }
    void ShowAfficheInfo(string context)
    {
        const string strColor = "white";
 
        // Font size 24, white text.
        m_uiLabelContext.SetContent(context, 24, strColor);

        m_uiLabelContext.m_LinkcallBack = OnLinkClicked;

        m_bNowShowing = true;
        // Update measures showTimes from this value.
        m_lCurInfoStartTime = (long)Time.realtimeSinceStartup;

        StartCoroutine(StartTWP());
    }
    /// <summary>
    /// Waits a frame before reading m_fColliderWidth, then scrolls left from x = 800 by that width
    /// plus 1116 at 75 px/s. For example, a width of 384 gives 1500 px, a 20-second loop, and an
    /// end at x = -700. The loop runs until Update disables the tween.
    /// </summary>
    IEnumerator StartTWP()
    {
        yield return 2;

        float fTextPixel = m_uiLabelContext.m_fColliderWidth + 1116.0f;
        float fSpeed = 75.0f;
        Vector3 vBeginPos = new Vector3(800,-3, -40);
        Vector3 vEndPos = new Vector3(vBeginPos.x - fTextPixel, -3, -40);
        TweenPosition pos = TweenPosition.Begin(m_uiLabelContext.gameObject, fTextPixel/fSpeed, vEndPos);
        if(pos!=null)
        {
            pos.style = UITweener.Style.Loop;
            pos.from = vBeginPos;
            pos.method = UITweener.Method.EaseOut;
        }
        this.gameObject.GetComponent<UIPanel>().alpha = 1;
    }
	/// <summary>
	/// Only acts while a notice is showing. Once elapsed seconds reach showTimes, it stops the
	/// tween, removes the head and starts the next notice.
	/// </summary>
	void Update ()
	{
        if(m_bNowShowing)
        {
            tagAfficheInfo info = m_listAfficheInfos[0];
            if (info != null)
            {
                if(Time.realtimeSinceStartup - m_lCurInfoStartTime >= info.showTimes)
                {
                    m_bNowShowing = false;

                    m_lCurInfoStartTime = 0;
                    TweenPosition pos = m_uiLabelContext.gameObject.GetComponent<TweenPosition>();
                    if(pos!=null)
                    {
                        pos.enabled = false;
                    }
                    m_listAfficheInfos.RemoveAt(0);
                    StartUpdateAffricheInfos();
                }
            }
        }
        
	}
    /// <summary>
    /// Release clears the static instance, so the next GetSingel finds and initialises the panel
    /// again.
    /// </summary>
    void CloseSelf()
    {
        Release();
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// The clicked object's name must contain exactly one of INLINK or OUTLINK. That prefix is
    /// removed before routing, and names with both or neither do nothing.
    /// </summary>
    void OnLinkClicked(GameObject clickBtn)
    {
        string strName = clickBtn.name;

        if (strName.Contains("INLINK") && !strName.Contains("OUTLINK"))
        {
            HrefInLink(strName.Replace("INLINK",string.Empty));
        }
        else if (!strName.Contains("INLINK") && strName.Contains("OUTLINK"))
        {
            HrefOutLink(strName.Replace("OUTLINK", string.Empty));
        }
    }
    void HrefInLink(string href)
    {
        int iPanleId = GetJunmIdByHref(href);

        GuiMgr.GetSingel().JumpPanelById(iPanleId);
    }
    /// <summary>
    /// Expects "address&amp;type" and maps the numeric type after "&amp;" to a panel id. For
    /// example, "5&amp;6" gives 1024. Types 1, 2, 8 and 10, unknown types, and hrefs without
    /// exactly one "&amp;" return 0. A non-numeric type makes int.Parse throw.
    /// </summary>
    int GetJunmIdByHref(string href)
    {
        int iPanleId = 0;

        string[] spliterHref = href.Split("&".ToCharArray());
        if (spliterHref == null)
        {
            return iPanleId;
        }
        if (spliterHref.Length != 2)
        {
            return iPanleId;
        }

        int iHrefType = int.Parse(spliterHref[1]);
        switch (iHrefType)
        {
            case 1://主界面--取消跳转
                {

                }
                break;
            case 2: //英雄战场 -- 取消跳转
                {
                    
                }
                break;
            case 3://骰子商店
                {
                    iPanleId = 1006;
                }
                break;
            case 4://角色信息界面
                {
                    iPanleId = 1006;
                }
                break;
            case 5://卡片信息界面
                {
                    iPanleId = 1002;
                }
                break;
            case 6://门票商店界面
                {
                    iPanleId = 1024;
                }
                break;
            case 7://金币商店界面
                {
                    iPanleId = 1016;
                }
                break;
            case 8://合卡面板
                {

                }
                break;
            case 9://扫荡面板
                {
                    iPanleId = 1007;
                }
                break;
            case 10:
                {

                }
                break;
            default:
                {

                }
                break;
        }
        return iPanleId;
    }
    void HrefOutLink(string href)
    {
        Application.OpenURL(href);
    }

    /// <summary>
    /// The list is cleared only when the static instance was still set.
    /// </summary>
    void Release()
    {
        if(g_Instance!=null)
        {
            g_Instance = null;
            if(m_listAfficheInfos!=null)
            {
                m_listAfficheInfos.Clear();
                
            }
        }
    }

    /// <summary>
    /// Finds the label under "MessageHtml". If the main player has no affiche system, the list
    /// stays null and StartUpdateAffricheInfos returns at once.
    /// </summary>
    void Init()
    {
        m_uiLabelContext = GuiMgr.GetComponentOnParent<UIHtmlLabel>(this.gameObject, "MessageHtml");
        m_sysAffiche = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_AFFICHE) as AfficheEntitySys;
        if (m_sysAffiche != null)
        {
            m_listAfficheInfos = m_sysAffiche.itfListAfficheInfos;
            m_sysAffiche.m_callBackPanelShow = StartUpdateAffricheInfos;
        }

        
    }
    /// <summary>
    /// Init runs here as well as in GetSingel, then the first notice is started.
    /// </summary>
    void Start ()
    {
        Init();
        StartUpdateAffricheInfos();
    }
    /// <summary>
    /// Detaches the callback so the affiche system stops calling into this panel once it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        if(m_sysAffiche!=null)
        {
            m_sysAffiche.m_callBackPanelShow = null;
        }
    }
}
