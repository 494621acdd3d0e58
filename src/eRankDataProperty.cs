/// <summary>
/// Field indexes of a rank record; MAX of 4 equals the field count.
/// </summary>
public enum eRankDataProperty : byte
{
  INDEX_ID = 0,
  RANK_TYPE = 1,
  RANK_ORDER = 2,
  RANK_REWARD_NAME = 3,
  MAX = 4,
}
