/// <summary>
/// Field indexes of a tactics record; MAX of 6 equals the field count.
/// </summary>
public enum eTacticsDataProperty : byte
{
  INDEX_ID = 0,
  TacticsPic = 1,
  TacticsNAME = 2,
  TacticsType = 3,
  TacticsUnLockLevel = 4,
  Tactics_text = 5,
  MAX = 6,
}
