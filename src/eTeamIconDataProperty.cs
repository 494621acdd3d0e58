/// <summary>
/// Field indexes of a team icon record, zero through eleven; MAX of 12 equals the field count.
/// </summary>
public enum eTeamIconDataProperty : byte
{
  INDEX_ID = 0,
  PIC = 1,
  NAME = 2,
  FRAGMENT_ID = 3,
  STAR_LEVEL = 4,
  ORGANIZATIOR = 5,
  ATTACK_POWER = 6,
  DEDENSE_POWER = 7,
  KEEP_POWER = 8,
  ALL_POWER = 9,
  USE_DES = 10,
  CLUB_DES = 11,
  MAX = 12,
}
