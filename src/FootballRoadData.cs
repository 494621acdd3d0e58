/*
 * Plain data holders for the football road: a random event record with display strings, a reward
 * taken from a star step, and one ranking row.
 */
using System.Collections.Generic;


public class tagFootballRoadEventData
{
    public eFootballRoadEventType eEventType;
    public int nEventDescId = 0;
    public List<string> listVal = new List<string>();
}

public class tagFootBallGiftData 
{
    public eFootballRoadEventType eventType;
    public uint uID;
    public int nMoney;
    public int nExp;
    public eCardsType eType;
}

public class tagFootballRoadRankData
{
    public int nRank;
    public int nLogo;
    public int nGuid;
    public int nVictoryPercent;
    public int nMatchNum;
    public string strName;
}
