/// <summary>
/// Field indexes of a language pack record; MAX of 3 equals the field count.
/// </summary>
public enum eLanguagePacksDataProperty : byte
{
  INDEX_ID = 0,
  CHINA = 1,
  ENGISH = 2,
  MAX = 3,
}
