/// <summary>
/// Sizes of the team's player arrays: 11 starters and 9 substitutes (TeamEntitySys.InitData).
/// </summary>
public enum LineUpPlayerMaxNum : byte
{
  E_MAX_SUB_PLAYER_NUMBER = 9,
  E_MAX_LINE_UP_NUM = 11,
}
