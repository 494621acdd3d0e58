/// <summary>
/// Field indexes of a lineup record, whose positions come in two sets of four; MAX of 12 equals the
/// field count.
/// </summary>
public enum eLineUpDataProperty : byte
{
  INDEX_ID = 0,
  Sort_ID = 1,
  NAME = 2,
  Pic = 3,
  FORWARD_POS = 4,
  MIDFIELDER_POS = 5,
  BACKCOURT_POS = 6,
  GOALKEEPER_POS = 7,
  FORWARD_POS_SMALL = 8,
  MIDFIELDER_POS_SMALL = 9,
  BACKCOURT_POS_SMALL = 10,
  GOALKEEPER_POS_SMALL = 11,
  MAX = 12,
}
