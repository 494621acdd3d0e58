/// <summary>
/// Field indexes of an item record, zero through seven; MAX is 8.
/// </summary>
public enum eItemDataProperty : byte
{
  INDEX_ID = 0,
  PIC = 1,
  PIC_BG = 2,
  NAME = 3,
  TYPE = 4,
  INFO = 5,
  GIFT_ID = 6,
  STAR_LEVEL = 7,
  MAX = 8,
}
