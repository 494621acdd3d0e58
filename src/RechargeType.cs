/// <summary>
/// VIP tiers of the shop's VIP page: 0 is no VIP, E_Vip_Max is the top tier and also the number of
/// "vip" recharge rows (tiers 1 to 3).
/// </summary>
public enum RechargeType : byte
{
  E_Vip_0 = 0,
  E_Vip_Max = 3,
}
