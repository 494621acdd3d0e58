/// <summary>
/// Field indexes of a chest mall record; MAX of 7 equals the count.
/// </summary>
public enum eMallChestDataProperty : byte
{
  MALL_CHEST_SERID = 0,
  MALL_CHEST_ID = 1,
  MALL_CHEST_SPRITENAME = 2,
  MALL_CHEST_NAME = 3,
  MALL_CHEST_DES = 4,
  MALL_CHEST_PRICE = 5,
  MALL_CHEST_CONSTYPE = 6,
  MAX = 7,
}
