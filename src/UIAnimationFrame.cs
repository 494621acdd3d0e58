/*
 * Plays a keyframe animation on a UI object, read once at Start from a text asset that is then
 * unloaded. Each Update advances a frame counter. When the counter equals the next keyframe's
 * number, that keyframe sets the object's local position, multiplies its starting scale and can
 * tint the UIWidget. When the counter reaches the header's total, or m_bRest is set, playback
 * restarts.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// One parsed keyframe: its trigger frame, a local XY assigned directly, scale factors for the
/// starting scale, and an optional color.
/// </summary>
public class	tagKeyFrameDate
{
    // 关键帧起始帧号
    public int      m_nKeyFrame;

    // 相对位移
    public int      m_nPosX;
    public int      m_nPosY;

    // 放缩
    public float    m_fScalX;
    public float    m_fScalY;

    // 颜色
    public Color    m_Color = Color.white;
}

/// <summary>
/// UI 动画条 UISprite.UIWidget 改变XY 放缩 与颜色
/// </summary>
public class	UIAnimationFrame : MonoBehaviour
{
    // 总帧数
    private int m_nFrameAllNum;

    // 当前关键帧Index
    private int m_nFrameIndex;

    // 当前帧数量
    private int m_nFrameNow;

    // 重置动画
    public bool m_bRest = false;
    // 是否动画帧颜色
    private bool m_bUseKeyColor = false;

    List<tagKeyFrameDate>   m_listKey = null;
    UIWidget                m_widget = null;
    /// <summary>
    /// This is the local scale captured at Start, and keyframe scales multiply it, so a factor of 2
    /// doubles it rather than compounding.
    /// </summary>
    Vector3                 m_defaultScal;
    public TextAsset          m_textFrame = null;

    void Awake()
    {
    }

    void Start()
    {
        if (m_widget == null)
            m_widget = gameObject.GetComponent<UIWidget>();

        m_defaultScal = gameObject.transform.localScale;

        InitText();
    }

    void Update()
    {
        if (m_bRest)
        {
            m_bRest = false;
            m_nFrameIndex = 0;
            m_nFrameNow = 0; 
        }

        UpdataFrame();
    }

    private void InitText()
    {
        if (m_listKey == null)
            m_listKey = new List<tagKeyFrameDate>();

        if (m_textFrame != null)
        {
            _impAnalysisStr(m_textFrame.text);
            Resources.UnloadAsset(m_textFrame);
            m_textFrame = null;
        }
    }

    /// <summary>
    /// Pops the first line off strTxt, trimming any trailing CR or LF; the last line empties
    /// strTxt, and empty input returns empty.
    /// </summary>
    private string _impReadLine(ref string strTxt)
    {
        if (strTxt != string.Empty)
        {
            int nIndex = strTxt.IndexOf("\n");
            string strOneLine;
            if (nIndex == -1)
            {
                strOneLine = strTxt;
                strTxt = string.Empty;
            }
            else
            {
                strOneLine = strTxt.Substring(0, nIndex);
                strTxt = strTxt.Remove(0, nIndex + 1);
            }

            strOneLine = strOneLine.TrimEnd('\r', '\n');

            return strOneLine;
        }

        return string.Empty;
    }

    /// <summary>
    /// The header's first two space-separated tokens give the frame total and the color flag. Each
    /// later line holds nine tokens in order: frame, x, y, scale x, scale y, alpha, red, green,
    /// blue. Only the text after each token's first = is read.
    /// </summary>
    private bool _impAnalysisStr(string strFileName)
    {
        string[] arryOneLine;
        string strOneLine = _impReadLine(ref strFileName);
        arryOneLine = strOneLine.Split(" ".ToCharArray());

        // 取帧总数
        m_nFrameAllNum = System.Int32.Parse(arryOneLine[0].Split("=".ToCharArray())[1]);
        m_bUseKeyColor = bool.Parse(arryOneLine[1].Split("=".ToCharArray())[1]);

        // Keyframes are stored in file order and matched in that order during playback, so frame
        // numbers must ascend.
        while (strFileName != string.Empty)
        {
            strOneLine = _impReadLine(ref strFileName);
            arryOneLine = strOneLine.Split(" ".ToCharArray());

            tagKeyFrameDate pKeyFrame = new tagKeyFrameDate();
            pKeyFrame.m_nKeyFrame = System.Int32.Parse(arryOneLine[0].Split("=".ToCharArray())[1]);
            pKeyFrame.m_nPosX = System.Int32.Parse(arryOneLine[1].Split("=".ToCharArray())[1]);
            pKeyFrame.m_nPosY = System.Int32.Parse(arryOneLine[2].Split("=".ToCharArray())[1]);
            pKeyFrame.m_fScalX = float.Parse(arryOneLine[3].Split("=".ToCharArray())[1]);
            pKeyFrame.m_fScalY = float.Parse(arryOneLine[4].Split("=".ToCharArray())[1]);

            float fAlpha = float.Parse(arryOneLine[5].Split("=".ToCharArray())[1]);
            float fR = float.Parse(arryOneLine[6].Split("=".ToCharArray())[1]);
            float fG = float.Parse(arryOneLine[7].Split("=".ToCharArray())[1]);
            float fB = float.Parse(arryOneLine[8].Split("=".ToCharArray())[1]);
            pKeyFrame.m_Color = new Color(fR, fG, fB, fAlpha);
            m_listKey.Add(pKeyFrame);
        }

        return true;
    }

    private void UpdataFrame()
    {
        if (m_listKey != null)
        {
            if (m_listKey.Count <= 0)
                return;            

            // With a total of 3, frames 1 to 3 are counted, and the Update that finds the counter
            // at 3 flags a reset instead of advancing.
            if (m_nFrameNow >= m_nFrameAllNum)
            {
                m_bRest = true;
                return;
            }
            else
                m_nFrameNow ++;

            if (m_nFrameIndex >= m_listKey.Count)
                return;

            tagKeyFrameDate pKeyFrame = m_listKey[m_nFrameIndex];

            if (pKeyFrame != null)
            {
                // Only the current keyframe is checked, so if its number is never reached, for
                // instance one above the total, later keyframes never apply.
                if (m_nFrameNow == pKeyFrame.m_nKeyFrame)
                {
                    // m_nFrameIndex累加 下一个动画帧
                    m_nFrameIndex ++;
                    float nZ = gameObject.transform.localPosition.z;
                    gameObject.transform.localPosition = new Vector3((float)pKeyFrame.m_nPosX, 
						    (float)pKeyFrame.m_nPosY, nZ);
                    gameObject.transform.localScale = new Vector3(m_defaultScal.x * pKeyFrame.m_fScalX, 
						    m_defaultScal.y * pKeyFrame.m_fScalY, m_defaultScal.z);

                    if (m_widget!= null && m_bUseKeyColor)
                    {
                        m_widget.color = pKeyFrame.m_Color;
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }
}
