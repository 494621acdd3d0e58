/// <summary>
/// Activity title kinds (nMType) the client tests for but eActivityType does not list; the other
/// kinds are eActivityType values. These follow E_Activity_MAX, outside the kinds the panel shows.
/// </summary>
public enum eActivityTitleMType : byte
{
  EActivity_Show_Number_Type = 13,
  EActivity_Daily_Continuity_Charge = 14,
  EActivity_Time_Continuity_Charge = 15,
  EActivity_Daily_Lost_REWARD = 16,
}
