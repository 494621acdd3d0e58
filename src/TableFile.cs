/*
 * Reads a tab-separated text asset from Resources into Data, one string array per non-empty line.
 * OpenFile clears earlier data, loads the asset by name, parses it through _impAnalysisStr and
 * then unloads it. It returns false when no such asset exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class TableFile
{
    public string m_strPath = string.Empty;
    TextAsset m_TextAsset;

    public UInt32 g_nCol;
    public UInt32 g_nRow;

    public Dictionary<UInt32, string[]> Data;//声明一个二维数组存放数据
    public bool OpenFile( string strFileName)
    {
        CloseFile();
        // Keeps only the part before the first dot, so "data/player.txt" becomes "data/player",
        // since Resources.Load takes paths without extensions.
        strFileName = strFileName.Split(new string[] { "." }, System.StringSplitOptions.None)[0];
        m_TextAsset = Resources.Load(m_strPath + strFileName) as TextAsset;
        if (m_TextAsset != null)
        {

            bool boo = _impAnalysisStr(strFileName);
            Resources.UnloadAsset(m_TextAsset);
            m_TextAsset = null;
            return boo;
        }
        else
        {
            return false;
        }
    }

    public void CloseFile()
    {
        if (Data != null)
        {
            Data = null;
            g_nCol = 0;
            g_nRow = 0;
            System.GC.Collect();
        }
    }

    private string _impReadLine(ref string strTxt)
    {
        if (strTxt != string.Empty)
        {
            int iIndex = strTxt.IndexOf("\n");
            string strTmp;
            if (iIndex == -1)
            {
                strTmp = strTxt;
                strTxt = string.Empty;
            }
            else
            {
                strTmp = strTxt.Substring(0, iIndex);
                strTxt = strTxt.Remove(0, iIndex + 1);
            }
            strTmp = strTmp.TrimEnd(new char[] { '\r', '\n' });

            return strTmp;
        }
        else
        {
            return string.Empty;
        }
    }

    private bool _impAnalysisStr(string strFileName)
    {
        if (m_TextAsset == null)
            return false;

        Data = new Dictionary<UInt32, string[]>();
        string strTemp = m_TextAsset.text;

        string[] strTarr = strTemp.Split('\n');
        uint nLine = 0;

        for (uint iRow = 0; iRow < strTarr.Length; iRow++)
        {
            // Empty lines are skipped and do not count toward the row index.
            strTarr[iRow] = strTarr[iRow].TrimEnd('\r');
            if (strTarr[iRow].Length <= 0)
                continue;
            string[] strHarr = strTarr[iRow].Split('\t');

            // The first non-empty line gets key 0 - 1, which wraps to uint.MaxValue under C#'s
            // default unchecked arithmetic. Later lines get 0, 1, 2, so three lines are keyed
            // MaxValue, 0, 1.
            Data.Add(nLine - 1, strHarr);
            nLine++;
            g_nRow =(uint) strHarr.Length;
        }
        // g_nRow ends as the field count of the last line read, and g_nCol as the line count minus
        // one, so three lines give 2.
        g_nCol = nLine > 0 ? nLine - 1 : 0;
        return true;
    }
}
