/// <summary>
/// Field indexes of a level activity record; MAX of 4 equals the field count.
/// </summary>
public enum eLevelActivityDataProperty : byte
{
  LevelActivity_INDEX = 0,
  LevelActivity_ForcastContent = 1,
  LevelActivity_LEVELNUM = 2,
  LevelActivity_GiftBag_ID = 3,
  MAX = 4,
}
