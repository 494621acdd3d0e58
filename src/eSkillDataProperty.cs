/// <summary>
/// Field indexes of a skill record, zero through nine; MAX is 10.
/// </summary>
public enum eSkillDataProperty : byte
{
  INDEX_ID = 0,
  PIC = 1,
  NAME = 2,
  STAR_LEVEL = 3,
  TYPE = 4,
  PROPERTYINFO = 5,
  PROPERTY_VAL = 6,
  PROPERTY_PERCENT = 7,
  COMPLEX_PERCENT = 8,
  LEVEL_EXP = 9,
  MAX = 10,
}
