/// <summary>
/// Mail item kinds valued from zero; E_MIT_MAX of seven equals their count.
/// </summary>
public enum eMailItemType : byte
{
  E_MIT_MONEY = 0,
  E_MIT_RMB = 1,
  E_MIT_PORP = 2,
  E_MIT_HONOR = 3,
  E_MIT_EXP = 4,
  E_MIT_PACKAGE = 5,
  E_MIT_CHENGJIU = 6,
  E_MIT_MAX = 7,
}
