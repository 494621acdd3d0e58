/// <summary>
/// Team menu kinds, with NONE at zero and E_Menu_MAX at four bounding them.
/// </summary>
public enum eTeamMenuType : byte
{
  E_Menu_NONE = 0,
  E_Menu_Team = 1,
  E_Menu_Tactics = 2,
  E_Menu_MiddleCard = 3,
  E_Menu_MAX = 4,
}
