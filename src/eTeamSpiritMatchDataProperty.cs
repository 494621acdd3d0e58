/// <summary>
/// Field indexes of a team spirit match record; MAX of 4 is the count.
/// </summary>
public enum eTeamSpiritMatchDataProperty : byte
{
  TEAMSPIRIT_INDEX_ID = 0,
  TEAMSPIRIT_PIC = 1,
  TEAMSPIRIT_NAME = 2,
  TEAMSPIRIT_FRAGMENT = 3,
  MAX = 4,
}
