/// <summary>
/// Skill addition kinds: base value, base percent or complex percent, bounded by ESAT_MAX.
/// </summary>
public enum eSkillAdditionType : byte
{
  ESAT_NONE = 0,
  ESAT_BASE_VAL = 1,
  ESAT_BASE_PERCENT = 2,
  ESAT_COMPLEX_PERCENT = 3,
  ESAT_MAX = 4,
}
