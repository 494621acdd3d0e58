/// <summary>
/// Ranking kinds, with NONE at zero and E_RANK_MAX at six bounding them.
/// </summary>
public enum eRankType : byte
{
  E_Rank_NONE = 0,
  E_RANK_FRIEND = 1,
  E_RANK_LEAGUE = 2,
  E_RANK_LADDER = 3,
  E_RANK_PEAKMAX = 4,
  E_RANK_MAXTEAM = 5,
  E_RANK_MAX = 6,
}
