/// <summary>
/// Skill combination kinds, with NONE at zero and ESCT_MAX at five bounding them.
/// </summary>
public enum eSkillCombType : byte
{
  ESCT_NONE = 0,
  ESCT_PLAYER = 1,
  ESCT_COUNTRY = 2,
  ESCT_CLUB = 3,
  ESCT_EQUIP = 4,
  ESCT_MAX = 5,
}
