/// <summary>
/// Field indexes of a recharge record, starting with ID at zero; MAX is 6.
/// </summary>
public enum eMallRechargeDataProperty : byte
{
  MALL_RECHARGE_ID = 0,
  MALL_RECHARGE_NAME = 1,
  MALL_RECHARGE_PRICE = 2,
  MALL_RECHARGE_GOT = 3,
  MALL_RECHARGE_BVIP = 4,
  MALL_RECHARGE_SPRITENAME = 5,
  MAX = 6,
}
