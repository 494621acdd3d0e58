/// <summary>
/// Scene kinds, from NONE at zero up to E_SCENCE_T_MAX at seven.
/// </summary>
public enum eScenceType : byte
{
  E_SCENCE_T_NONE = 0,
  E_SCENCE_T_LOGIN = 1,
  E_SCENCE_T_CREATEROLE = 2,
  E_SCENCE_T_SELECTEROLE = 3,
  E_SCENCE_T_GAME = 4,
  E_SCENCE_T_LOADING = 5,
  E_SCENCE_T_BATTEL = 6,
  E_SCENCE_T_MAX = 7,
}
