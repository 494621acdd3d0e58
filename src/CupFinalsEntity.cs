/*
 * Declares data-only classes with public fields and no methods, so the values they hold depend
 * entirely on the code that fills and reads them.
 */
using System.Collections.Generic;
public class tagMyCupInfor
{
    public string attackPlayerLogo;
    public string attackPlayerName;
    public string score;
    public string passivePlayerLogo;
    public string passivePlayerName;
    public string battleFieldId;
}
public class tagMainPanelMatchInfor
{
    private List<tagJoinPlayerInfor> m_ListEightInfor = null;
}

public class tagJoinPlayerInfor
{
    public string strRoleId;
    public string strPlayerName;
    public int nPlayerLogo;
}
/// <summary>
/// Holds the two role ids, battle id and guess fields as strings and adds a type field, whereas the
/// three round classes below use int fields with matching names and have no type field.
/// </summary>
public class tagBattleInfor
{
    public int nType;
    public string strRoleId1;
    public int nScore1;
    public string strRoleId2;
    public int nScore2;
    public string strBattleId;
    public string strGuessUid;
    public string strGuessCardId;
}
public class tagEightBattleInfor
{
    public int nRoleId1;
    public int nScore1;
    public int nRoleId2;
    public int nScore2;
    public int nBattleId;
    public int nGuessUid;
    public int nGuessCardId;
}
public class tagFourBattleInfor
{
    public int nRoleId1;
    public int nScore1;
    public int nRoleId2;
    public int nScore2;
    public int nBattleId;
    public int nGuessUid;
    public int nGuessCardId;

}
public class tagFinalBattleInfor
{
    public int nRoleId1;
    public int nScore1;
    public int nRoleId2;
    public int nScore2;
    public int nBattleId;
    public int nGuessUid;
    public int nGuessCardId;

}

/// <summary>
/// Fields ending in 1 belong to the first side and fields ending in 2 to the second, paired name
/// for name.
/// </summary>
public class tagGuessInfor
{
    public int nPlayerLogo1;
    public string strPlayerName1;
    public int nLeve1;
    public int nPlayerLogo2;
    public string strPlayerName2;
    public int nLeve2;
    public int nAttack1;
    public int nOrganize1;
    public int nDefend1;
    public int nAttack2;
    public int nOrganize2;
    public int nDefend2;
}
