/// <summary>
/// Field indexes of an honor mall record; MAX of 7 equals the count.
/// </summary>
public enum eMallHonorDataProperty : byte
{
  MALL_HONOR_SERID = 0,
  MALL_HONOR_ID = 1,
  MALL_HONOR_SPRITENAME = 2,
  MALL_HONOR_NAME = 3,
  MALL_HONOR_DES = 4,
  MALL_HONOR_PRICE = 5,
  MALL_HONOR_CONSTYPE = 6,
  MAX = 7,
}
