/// <summary>
/// Skill kinds valued 1 and 16; the default value zero names neither.
/// </summary>
public enum eSkillType : byte
{
  EST_INITIATIVE = 1,
  EST_PASSIVE = 16,
}
