/// <summary>
/// Byte indexes of a role's base properties, 0 through 26. Power and energy each have a value, a
/// cap and four timing fields laid out in parallel. MAX of 27 is the total.
/// </summary>
public enum eRoleBaseProperty : byte
{
  GUID = 0,
  NAME = 1,
  EXP = 2,
  LEVEL = 3,
  LEVEL_MAX = 4,
  MONEY = 5,
  RMB = 6,
  LOGO = 7,
  POWER = 8,
  POWER_MAX = 9,
  POWER_RTIME_NEXT_ONE = 10,
  POWER_RTIME_ONCE = 11,
  POWER_RTIME_ALL = 12,
  POWER_RTIME_BEGINTIME = 13,
  ENERGY = 14,
  ENERGY_MAX = 15,
  ENERGY_RTIME_NEXT_ONE = 16,
  ENERGY_RTIME_ONCE = 17,
  ENERGY_RTIME_ALL = 18,
  ENERGY_RTIME_BEGINTIME = 19,
  VIP = 20,
  VIP_LEFTTIME = 21,
  LoginSrvTime = 22,
  HONOR = 23,
  INFO = 24,
  MONEY_ROBBERY = 25,
  ACHIEVE_POINT = 26,
  MAX = 27,
}
