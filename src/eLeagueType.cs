/// <summary>
/// League tiers, with NONE at zero, Super at one and E_League_MAX at six.
/// </summary>
public enum eLeagueType : byte
{
  E_League_NONE = 0,
  E_League_Super = 1,
  E_League_First = 2,
  E_League_Second = 3,
  E_League_Third = 4,
  E_League_Amateur = 5,
  E_League_MAX = 6,
}
