/// <summary>
/// Field indexes of a skill combination record; MAX of 6 equals the count.
/// </summary>
public enum eSkillCombinationDataProperty : byte
{
  INDEX_ID = 0,
  NAME = 1,
  TYPE = 2,
  ARRYPLAYER = 3,
  GIFT_INFO = 4,
  OTHER_ID = 5,
  MAX = 6,
}
