/// <summary>
/// Mall categories, with NONE at zero and E_MALL_MAX at nine, one past the last.
/// </summary>
public enum eMALLType : byte
{
  E_MALL_NONE = 0,
  E_MALL_RECHARGE = 1,
  E_MALL_LUCKDRAW = 2,
  E_MALL_CHEST = 3,
  E_MALL_PACKAGE = 4,
  E_MALL_PROP = 5,
  E_MALL_VIP = 6,
  E_MALL_HONOR = 7,
  E_MALL_ACHIEVE = 8,
  E_MALL_MAX = 9,
}
