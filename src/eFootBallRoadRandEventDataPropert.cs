/// <summary>
/// Field indexes of a random event record; MAX of 5 equals the field count.
/// </summary>
public enum eFootBallRoadRandEventDataPropert : byte
{
  INDEX_ID = 0,
  TYPE = 1,
  TITEL = 2,
  STAR_TIPS = 3,
  EVENT_TIPS = 4,
  MAX = 5,
}
