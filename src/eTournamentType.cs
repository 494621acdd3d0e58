/// <summary>
/// Tournament kinds, with NONE at zero and E_Tournament_MAX at three bounding them.
/// </summary>
public enum eTournamentType : byte
{
  E_Tournament_NONE = 0,
  E_Tournament_SOHO = 1,
  E_Tournament_Enemy = 2,
  E_Tournament_MAX = 3,
}
