/// <summary>
/// Field indexes of a help record; MAX of 3 equals the field count.
/// </summary>
public enum eHelpDataProperty : byte
{
  INDEX_ID = 0,
  HELP_TITLE_NAME = 1,
  HELP_CONTENT = 2,
  MAX = 3,
}
