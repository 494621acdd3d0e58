/// <summary>
/// Field indexes of a package mall record, zero through seven; MAX of 8 equals the field count.
/// </summary>
public enum eMallPackageDataProperty : byte
{
  MALL_PACKAGE_SERID = 0,
  MALL_PACKAGE_ID = 1,
  MALL_PACKAGE_SPRITENAME = 2,
  MALL_PACKAGE_NAME = 3,
  MALL_PACKAGE_DES = 4,
  MALL_PACKAGE_PRICE = 5,
  MALL_PACKAGE_BUSE = 6,
  MALL_PACKAGE_CONSTYPE = 7,
  MAX = 8,
}
