/*
 * Plain data holders for league views, filled by LeagueMatchEntitySys from server tuples.
 * eBattleType records which tuple shape was parsed. Fields that the shape does not carry keep
 * their defaults, null or 0.
 */
using UnityEngine;

/// <summary>
/// One league fixture. Scores and nBattleFieldId are set only from the eight-field shape, strGuess
/// only from the six-field shape and strRoundNull only from the four-field shape.
/// </summary>
public class tagLeagueBattleInfor
{
    public int nRoundNum;
    public string strAttackPlayerLogo;
    public string strAttackPlayerName;
    public int nScore1;
    public int nScore2;
    public string strPassivePlayerLogo;
    public string strPassivePlayerName;
    public string strGuess;
    public string nBattleFieldId;
    public string strRoundNull;
    public eBattleInforType eBattleType;
}

/// <summary>
/// For the two-field shape the handler fills the strings with "null", both scores with 0 and the
/// battle id with "0".
/// </summary>
public class tagMyMatchInfor
{
    public int nLeagueType;
    public int nTurnNum;
    public string strAttackPlayerLogo;
    public string strAttackPlayerName;
    public int nScore1;
    public int nScore2;
    public string strPassivePlayerLogo;
    public string strPassivePlayerName;
    public string nBattleFieldId;
    public eBattleInforType eBattleType;
}

/// <summary>
/// The scores and strGuessAward are filled only from the 13-field shape.
/// </summary>
public class tagMyGuessInfor
{
    public int nLeagueType;
    public int nGroupNum;
    public int nTurnNum;
    public int nRoundNum;
    public string strBattleTime;
    public string strAttackPlayerName;
    public int nScore1;
    public int nScore2;
    public string strPassivePlayerName;
    public string strGuessTeam;
    public string strGuessPay;
    public string strGuessMoney;
    public string strGuessAward;
    public eBattleInforType eBattleType;
}

public class tagLeagueRankInfor
{
   public string LeagueUserName;
   public int LeagueIntegration;
}

/// <summary>
/// A single instance is overwritten by each guess-panel reply; the level and stat ints default to
/// 0.
/// </summary>
public class tagGuessPanelInfor
{
    public string strAttackPlayerLogo;
    public string strAttackPlayerName;
    public int nAttackPlayerLevel = 0;
    public int nAttackPlayerAttackNum = 0;
    public int nAttackPlayerOrganizeNum = 0;
    public int nAttackPlayerDefendNum = 0;

    public string strPassivePlayerLogo;
    public string strPassivePlayerName;    
    public int nPassivePlayerLevel = 0;
    public int nPassivePlayerAttackNum = 0;
    public int nPassivePlayerOrganizeNum = 0;
    public int nPassivePlayerDefendNum = 0;

    public string strVictoryPay;
    public string strPeacePay;
    public string strFailPay;
}
