/// <summary>
/// Field indexes of a manager level-up record keyed by level; MAX is 2.
/// </summary>
public enum eManagerLevelUpDataProperty : byte
{
  ManagerLevelUp_Index_Level = 0,
  ManagerLevelUp_TextContent = 1,
  MAX = 2,
}
