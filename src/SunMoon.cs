/*
 * Data holders for activities. A tagActivityTitle groups its shown entries, its training and
 * special-training states and its exchange list. Each tagActivityShowInfo carries its conditions,
 * gifts and a shown gift.
 */
using System.Collections.Generic;

public class tagReturnActivity
{
    public bool bReturn = false;
    public bool bGot = false;
}
public class tagCdkeyExchangeActivity
{
    public int nSid;
    public string strMoney = string.Empty;
    public string strName = string.Empty;
    public int nSortSid;
}

public class tagTrainingActivity
{
    public int nTotalTrainingNum;
    public int nTodayNum;
    public int nTimer;
    public int nTimeSpan;
    public bool bCloseTraingFlag = false;
}

public class tagSpecialTrainingActivity
{
    public int nLastDoneSpecialTrainingDayNum;
    public int nLastDoneSpecialTrainingNum;
    public bool bCanTraining = true;
    public int nCountTimeState  = 0;
}

public class tagRankActivity
{
    public int nRankNum;
    public string strTeamIcon;
    public int nLevel;
    public string strTrend;
}

public class tagBestLineUpActivity
{
    public Dictionary<int, Property> pBestLineUpProperty;
    public int nLineUpID;
    public Property pLineUpProperty;
    public string[] strArrayPlayerInofr;
    public int nActivityOpenTimeSecond;
    public int nActivityEndTimeSecond;
}

public class tagActivityTitle
{
    public int nSortId;
    public int nMType;
    public int nSType;
    /// <summary>
    /// These collections and sub-objects are created with each title, so they are non-null unless
    /// reassigned.
    /// </summary>
    public List<tagActivityShowInfo> m_ListTagShowInfo = new List<tagActivityShowInfo>();
    public int nActiveNum;
    public string strActivityName;
    public string strInstruction;
    public int nBeginTimeSecond;
    public int nEndTimeSecond;
    public tagTrainingActivity m_tagTraining = new tagTrainingActivity();
    public tagSpecialTrainingActivity m_tagSpecialTraining = new tagSpecialTrainingActivity();
    public List<tagCdkeyExchangeActivity> m_ListTagCdkeyExchangeActivity = new List<tagCdkeyExchangeActivity>();
    public int itfActiveNum
    {
        get
        {
            // Recounts on every read and overwrites nActiveNum, so the field is only current right
            // after this getter runs. Example: three shown entries with bGet true, false and true
            // give 2.
            nActiveNum = 0;

            if (null != m_ListTagShowInfo)
            {
                foreach (tagActivityShowInfo childTemp in m_ListTagShowInfo)
                {
                    if (childTemp.bGet)
                    {
                        ++nActiveNum;
                    }
                }
            }

            return nActiveNum;
        }
    }
}

public class tagActivityShowInfo
{
    public int nSid;
    public int nSortId;
    public int nMType;
    /// <summary>
    /// Conditions and gifts start as empty lists for each new entry.
    /// </summary>
    public List<tagActivityItemCondition> tagListItemCondition = new List<tagActivityItemCondition>();
    public bool bGet;
    public int nTotalNum;
    public int nDoneNum;
    public List<tagActivityGift> taglistGift = new List<tagActivityGift>();
    public tagActivityShowGift tagShowGift = new tagActivityShowGift();
    public int nButtonState;
}

public class tagActivityItemCondition
{
    public int nConditId;
    public int nConditDoneNum;
    public int nConditNeedNum;
}

public class tagActivityGift
{
    public int nGiftSid;
    public int nGiftNum;
}

public class tagActivityShowGift
{
    public int nShoewGiftSid;
    public int nShowGiftNum;
}
