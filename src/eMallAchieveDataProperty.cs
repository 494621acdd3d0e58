/// <summary>
/// Field indexes of an achievement mall record, zero through seven; MAX of 8 equals the field
/// count.
/// </summary>
public enum eMallAchieveDataProperty : byte
{
  MALL_ACHIEVE_SERID = 0,
  MALL_ACHIEVE_ID = 1,
  MALL_ACHIEVE_SPRITENAME = 2,
  MALL_ACHIEVE_NAME = 3,
  MALL_ACHIEVE_DES = 4,
  MALL_ACHIEVE_PRICE = 5,
  MALL_ACHIEVE_OVERLAP = 6,
  MALL_ACHIEVE_CONSTYPE = 7,
  MAX = 8,
}
