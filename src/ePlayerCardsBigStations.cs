/// <summary>
/// Broad field positions, int-backed, with NONE at zero and MAX at five.
/// </summary>
public enum ePlayerCardsBigStations
{
  NONE,
  FORWARD,
  MIDFIELDER,
  BACKCOURT,
  GOALKEEPER,
  MAX,
}
