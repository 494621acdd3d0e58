/// <summary>
/// Field indexes of a jump record; MAX of 4 equals the field count.
/// </summary>
public enum eJumpDataProperty : byte
{
  INDEX_ID = 0,
  JUMP_SHOW_NAME = 1,
  JUMP_PANEL_NAME = 2,
  JUMP_PANEL_TAG = 3,
  MAX = 4,
}
