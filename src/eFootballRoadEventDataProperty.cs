/// <summary>
/// Field indexes zero through eleven for a road event record; MAX is 12, one past the last index.
/// </summary>
public enum eFootballRoadEventDataProperty : byte
{
  INDEX_ID = 0,
  ROOT_ID = 1,
  ROUND_ID = 2,
  ROUND_NUM = 3,
  ROOT_NAME = 4,
  ROOT_PIC = 5,
  ROUND_NAME = 6,
  ROUND_TIPS = 7,
  ROUND_VS_TEAM = 8,
  REWARD_MONEY = 9,
  REWARD_EXP = 10,
  CONSUME_VITALITY = 11,
  MAX = 12,
}
