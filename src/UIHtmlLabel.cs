/*
 * Turns chat text with bracketed markers into HTML for an NGUIHTML component on the same object,
 * covering animated faces, static images from a face atlas, and clickable links. SetContent tests
 * the text against each marker pattern in turn and passes matches to ParseAnimationChat,
 * ParseImageChat and ParseLinkChat, which rewrite it into font, img and anchor markup. The shared
 * isMatched flag tells later steps, and SetContent itself, that the text is already wrapped. Awake
 * finds or adds the NGUIHTML, registers one NGUIDevice with HtEngine for all instances, and loads
 * a default face atlas. SetCollider can build and adjust a BoxCollider, whose size GetObjBounds
 * reports.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using HTMLEngine;
using HTMLEngine.NGUI;

public class UIHtmlLabel : MonoBehaviour
{
    /// <summary>
    /// Chooses where SetCollider moves the collider's center after sizing; None only resizes.
    /// </summary>
    public enum eCorrectionType
    {
        None = 0,
        TOP,
        BOT,
        LEFT,
        RIGHT,
    }

    //匹配表情正则表达式
    //表情，如[@001]
    public string[] m_arrayPhizMarkType = {@"\[\@\d{1,3}\]", @"\[\#\d{1,3}_\d{1,6}\]", @"\[\@\.++\@.++\]"};
    public bool m_bShouldCollider = false;
    public eCorrectionType m_Corrtpye = eCorrectionType.None;
    /// <summary>
    /// Values of 0 or less keep the size AddWidgetCollider produced on that axis.
    /// </summary>
    public float m_fColliderWidth = -1;
    public float m_fColliderHight = -1;
    public int m_nMaxLineWidth = 1200;
    public OnLinkClickedCallBack m_LinkcallBack;
    public NGUIHTML.AutoScrollType m_AutoScrollType;
    public UIAtlas faceAtlas;

    private NGUIHTML m_NguiHtmlIntance;
    /// <summary>
    /// Static and shared by every instance, so HtEngine gets a single device registration.
    /// </summary>
    private static NGUIDevice g_Device = null;
    void Awake()
    {
        m_NguiHtmlIntance = GetComponent<NGUIHTML>();
        if (m_NguiHtmlIntance == null)
        {
            m_NguiHtmlIntance = gameObject.AddComponent<NGUIHTML>();
            // These settings are copied only when Awake adds the component itself; an existing
            // NGUIHTML keeps its own.
            m_NguiHtmlIntance.autoScroll = m_AutoScrollType;
            m_NguiHtmlIntance.maxLineWidth = m_nMaxLineWidth;
        }
        // 聊天系统修改，创建UIHtmlLabel防止创建两次
        if (g_Device == null)
        {
            g_Device = new NGUIDevice();
            // 聊天系统修改，默认初始化，防止getHTMLlabel时会有平台冲突的问题
            HtEngine.RegisterDevice(g_Device);

            // Global HtEngine settings applied once along with the device, so they affect every
            // label. The function name matches OnLinkClicked below, which forwards to
            // m_LinkcallBack.
            HtEngine.LinkHoverColor = HtColor.Parse("#FF4444");
            HtEngine.LinkPressedFactor = 0.5f;
            HtEngine.LinkFunctionName = "OnLinkClicked";
        }

        // 增加默认表情atlas
        if (faceAtlas == null)
        {
            // Loaded from Resources under GuiMgr.strAtLasPath. If it stays null,
            // ParseAnimationChat and ParseImageChat return without changing the text.
            faceAtlas = Resources.Load(GuiMgr.strAtLasPath + "ChatPackage", typeof(UIAtlas)) as UIAtlas;
            if (faceAtlas == null)
            {
                Debug.LogError("对话实例创建失败.未获取到默认表情Atlas包。");
                return;
            }
        }
    }

    // 16进制颜色转换，Format=FF0000
    private void SetLinkHoverColor(string strHex)
    {
        int value = -1; //定义返回值
        // TryParse returns false on null instead of throwing. Only strings of 6 to 9 characters
        // that parse as hex pass, so "FF0000" becomes "#FF0000".
        bool success = Int32.TryParse(strHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        if (string.IsNullOrEmpty(strHex) || strHex.Length < 6 || strHex.Length > 9 || !success)
        {
            return;
        }
        HtEngine.LinkHoverColor = HtColor.Parse("#" + strHex);            
    }
	// Use this for initialization
	void Start ()
    {
        if (m_bShouldCollider)
        {
            // The collider is built a frame later by SetCollider.
            StartCoroutine(SetCollider());
        }
	}
	
	// Update is called once per frame
	void Update () {}

    internal void OnLinkClicked(GameObject senderGo)
    {
        if (m_LinkcallBack != null)
        {
            m_LinkcallBack(senderGo);
        }
    }

    private void ParseAnimationChat(string forShowHtmlBegin, ref string content, string regexForAnimation, int fontSize, string forShowHtmlEnd, ref bool isMatched, string color)
    {
        // Works on the prefix plus the raw text, while content is reduced to the plain-text pieces
        // between markers.
        forShowHtmlBegin += content;
        Match match = Regex.Match(forShowHtmlBegin, regexForAnimation);
        while (match.Success)
        {
            GroupCollection groups = match.Groups;
            Group group_0 = groups[0];
            // Strips "[@" and "]", so [@001] gives 001.
            string animationSpriteName = group_0.Value.Replace("[@", string.Empty).Replace("]", string.Empty);
            if (faceAtlas == null)
            {
                return;
            }
            
            // An animation is used only when the frame sprite <name>_10001 is in the atlas; the
            // img src then ends at "<name>_" with fps=10. Otherwise the marker stays as text
            // inside font markup.
            if (faceAtlas.GetSprite(animationSpriteName + "_10001") != null)
            {
                string strReplaceWord = "<img src='" + faceAtlas.name + "/" + animationSpriteName + "_' fps=10 id='animation'>";
                forShowHtmlBegin = forShowHtmlBegin.Replace(group_0.Value, strReplaceWord);
            }
            else
            {
                string strReplaceWord = "<font size=" + fontSize + " color=" + color + ">" + group_0.Value + "</font>";
                forShowHtmlBegin = forShowHtmlBegin.Replace(group_0.Value, strReplaceWord);
            }
            // Each marker becomes a comma in content, so the split leaves only the text between
            // markers; commas already in the text also split it. Example: "hi[@001]yo" becomes
            // "hi,yo", and hi and yo are each wrapped in font markup.
            content = content.Replace(group_0.Value, ",");

            match = match.NextMatch();
        }
        string[] contentSplit = content.Split(",".ToCharArray());
        if (contentSplit.Length > 0)
        {
            for (int i = 0; i < contentSplit.Length; ++i)
            {
                string strTempWors = contentSplit[i];
                if (!string.IsNullOrEmpty(strTempWors))
                {
                    string strReplaceWord = "<font size=" + fontSize + " color=" + color + ">" + strTempWors + "</font>";
                    forShowHtmlBegin = forShowHtmlBegin.Replace(strTempWors, strReplaceWord);
                }
            }
        }
        // content now holds complete HTML, and isMatched tells later steps not to wrap it again.
        content = forShowHtmlBegin + forShowHtmlEnd;
        isMatched = true;
    }

    private void ParseImageChat(string forShowHtmlBegin, ref string content, string regexForImage, int fontSize, string forShowHtmlEnd, ref bool isMatched, string color)
    {        
        forShowHtmlBegin += content;
        Match match = Regex.Match(forShowHtmlBegin, regexForImage);
        while (match.Success)
        {
            GroupCollection groups = match.Groups;
            Group group_0 = groups[0];
            // [#12_345] gives the sprite name 12_345, which is looked up directly with no frame
            // suffix.
            string strImageSpriteName = group_0.Value.Replace("[#", string.Empty).Replace("]", string.Empty);
            if (faceAtlas == null)
            {
                return;
            }
            if (faceAtlas.GetSprite(strImageSpriteName) != null)
            {
                string strReplaceWord = "<img src='" + faceAtlas.name + "/" + strImageSpriteName + "' id='image'>";
                forShowHtmlBegin = forShowHtmlBegin.Replace(group_0.Value, strReplaceWord);
            }
            else
            {
                string strReplaceWord = "<font size=" + fontSize + " color=" + color + ">" + group_0.Value + "</font>";
                forShowHtmlBegin = forShowHtmlBegin.Replace(group_0.Value, strReplaceWord);
            }
            content = content.Replace(group_0.Value, ",");

            match = match.NextMatch();
        }
        string[] contentSplit = content.Split(",".ToCharArray());
        if (contentSplit.Length > 0)
        {
            for (int i = 0; i < contentSplit.Length; ++i)
            {
                string strTempWors = contentSplit[i];
                if (!string.IsNullOrEmpty(strTempWors))
                {
                    string strReplaceWord = "<font size=" + fontSize + " color=" + color + ">" + strTempWors + "</font>";
                    forShowHtmlBegin = forShowHtmlBegin.Replace(strTempWors, strReplaceWord);
                }
            }
        }
        content = forShowHtmlBegin + forShowHtmlEnd;
        isMatched = true;
    }

    public void SetContent(string content, int fontSize, string color)
    {
        //内容匹配 . 请格式化颜色代码#RRGGBBAA
        string regexForAnimation = m_arrayPhizMarkType[0];
        string regexForImage = m_arrayPhizMarkType[1];
        // Matches any bracketed text, so face markers left unconverted are also seen by
        // ParseLinkChat.
        string regexForLink = @"\[(.+?)\]";
        bool isMatched = false;
        // Prefix and suffix wrap the text in a paragraph with the given size and color; the color
        // is inserted unquoted.
        string forShowHtmlBegin = "<p algn=left><font size=" + fontSize + " color=" + color + ">";
        string forShowHtmlEnd = "</font></p>";
        // Each test runs on content as the previous step left it, so later patterns see the HTML
        // built so far.
        if (Regex.IsMatch(content, regexForAnimation))
        {
            ParseAnimationChat(forShowHtmlBegin, ref content, regexForAnimation, fontSize, forShowHtmlEnd, ref isMatched, color);
        }
        if (Regex.IsMatch(content, regexForImage))
        {
            ParseImageChat(forShowHtmlBegin, ref content, regexForImage, fontSize, forShowHtmlEnd, ref isMatched, color);
        }
        if (Regex.IsMatch(content, regexForLink))
        {
            ParseLinkChat(forShowHtmlBegin, ref content, regexForLink, fontSize, forShowHtmlEnd, ref isMatched, color);
        }
        // chat label html
        if (!isMatched)
        {
            // No pattern matched, so the raw text is wrapped here.
            string strHtmlText = forShowHtmlBegin + content + forShowHtmlEnd;
            m_NguiHtmlIntance.html = strHtmlText;
        }
        // Item 
        else
        {
            // A parser has already produced complete HTML.
            m_NguiHtmlIntance.html = content;
        }
    }

    private void ParseLinkChat(string forShowHtmlBegin, ref string content, string regexForLink, int fontSize, string forShowHtmlEnd, ref bool isMatched, string color)
    {
        // When an earlier parser has already built full HTML, this step works on it as it is and
        // adds no second wrapper.
        forShowHtmlBegin = isMatched ? content : forShowHtmlBegin + content;
        Match match = Regex.Match(forShowHtmlBegin, regexForLink);
        while (match.Success)
        {
            GroupCollection groups = match.Groups;
            Group group_0 = groups[0];
            string strLinkWord = group_0.Value.Replace("[", string.Empty).Replace("]", string.Empty);
            // 去除前方标记@
            strLinkWord = strLinkWord.Substring(1, strLinkWord.Length - 1);
            string[] strArray = strLinkWord.Split(new string[] { "@" }, StringSplitOptions.None);
            if (strArray == null)
            {
                continue;
            }
            // Only exactly two parts become a link; [@001] gives one part and is left unchanged.
            if (strArray.Length == 2)
            {
                // Link text is drawn at size 24 in the given color, or in red when no color is
                // given; the id attribute carries the first part.
                string strFontColor = string.IsNullOrEmpty(color) ? "red" : color;
                string strReplaceWord = "<u><a href='OnLinkClicked' id='" + strArray[0] + "'><font size=24 color='" + strFontColor + "' >" + strArray[1] + "</font></a></u>";
                forShowHtmlBegin = forShowHtmlBegin.Replace(group_0.Value, strReplaceWord);
            }

            match = match.NextMatch();
        }
        content = isMatched ? forShowHtmlBegin : forShowHtmlBegin + forShowHtmlEnd;
        isMatched = true;
    }

    IEnumerator SetCollider()
    {
        // Runs a frame after Start, then lets AddWidgetCollider create or fit the BoxCollider,
        // which the cases below adjust.
        yield return null;

        NGUITools.AddWidgetCollider(gameObject);
        BoxCollider tempClider = GetComponent<BoxCollider>();
        Vector3 tempSize = tempClider.size;
        Vector3 tempCenter = tempClider.center;
        switch (m_Corrtpye)
        {
            case eCorrectionType.None:
                // A positive width or height replaces that axis of the fitted size; the center is
                // kept.
                tempClider.size = new Vector3((m_fColliderWidth > 0) ? m_fColliderWidth : tempSize.x, (m_fColliderHight > 0) ? m_fColliderHight : tempSize.y , tempSize.z);
                break;
            case eCorrectionType.TOP:
                tempClider.size = new Vector3((m_fColliderWidth > 0) ? m_fColliderWidth : tempSize.x, (m_fColliderHight > 0) ? m_fColliderHight : tempSize.y, tempSize.z);
                tempSize = tempClider.size;
                // With height 40, center y becomes 40 - 20 = 20; with the height left at -1, it
                // becomes the fitted height plus 0.5. In every shifted case the center moves 2
                // along z.
                tempClider.center = new Vector3(tempCenter.x, tempSize.y - m_fColliderHight / 2, tempCenter.z + 2);
                break;
            case eCorrectionType.BOT:
                tempClider.size = new Vector3((m_fColliderWidth > 0) ? m_fColliderWidth : tempSize.x, (m_fColliderHight > 0) ? m_fColliderHight : tempSize.y, tempSize.z);
                tempSize = tempClider.size;
                // Center y is half the final height, for example 20 for height 40.
                tempClider.center = new Vector3(tempCenter.x, tempSize.y / 2, tempCenter.z + 2);
                break;
            case eCorrectionType.LEFT:
                tempClider.size = new Vector3((m_fColliderWidth > 0) ? m_fColliderWidth : tempSize.x, (m_fColliderHight > 0) ? m_fColliderHight : tempSize.y, tempSize.z);
                tempSize = tempClider.size;
                // Center x is half the final width.
                tempClider.center = new Vector3(tempSize.x / 2, tempCenter.y, tempCenter.z + 2);
                break;
            case eCorrectionType.RIGHT:
                tempClider.size = new Vector3((m_fColliderWidth > 0) ? m_fColliderWidth : tempSize.x, (m_fColliderHight > 0) ? m_fColliderHight : tempSize.y, tempSize.z);
                tempSize = tempClider.size;
                // With width 100 set, center x becomes 100 + 50 = 150.
                tempClider.center = new Vector3(tempSize.x + m_fColliderWidth / 2, tempCenter.y, tempSize.z + 2);
                break;
            default:
                break;
        }
    }

    public Vector3 GetObjBounds()
    {
        Vector3 vBoxColliderSize = Vector3.zero;
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            // Returns a zero vector when there is no BoxCollider; only the size is returned, not
            // the center.
            vBoxColliderSize = boxCollider.size;
        }
        return vBoxColliderSize;
    }
}
