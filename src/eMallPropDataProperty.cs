/// <summary>
/// Field indexes of a prop mall record; MAX of 7 equals the count.
/// </summary>
public enum eMallPropDataProperty : byte
{
  MALL_PROP_SERID = 0,
  MALL_PROP_ID = 1,
  MALL_PROP_SPRITENAME = 2,
  MALL_PROP_NAME = 3,
  MALL_PROP_DES = 4,
  MALL_PROP_PRICE = 5,
  MALL_PROP_CONSTYPE = 6,
  MAX = 7,
}
