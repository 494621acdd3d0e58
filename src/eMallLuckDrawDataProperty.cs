/// <summary>
/// Field indexes of a luck draw mall record; NAME comes last at seven, so MAX is 8.
/// </summary>
public enum eMallLuckDrawDataProperty : byte
{
  MALL_LUCKDRAW_SERID = 0,
  MALL_LUCKDRAW_ID = 1,
  MALL_LUCKDRAW_SPRITENAME = 2,
  MALL_LUCKDRAW_DES = 3,
  MALL_LUCKDRAW_AGAINPRICE = 4,
  MALL_LUCKDRAW_BTENAGAINPRICE = 5,
  MALL_LUCKDRAW_CONSTYPE = 6,
  MALL_LUCKDRAW_NAME = 7,
  MAX = 8,
}
