/// <summary>
/// Detailed positions with implicit int values: strikers 1 to 5, midfielders 6 to 11, backers 12 to
/// 14, GOALKEEPER 15, and MAX 16.
/// </summary>
public enum ePlayerCardsSmallStations
{
  NONE,
  ZHANZHUANGSTRIKER,
  QIANGDIANSTRIKER,
  UPFRONTSTRIKER,
  SHADOWSTRIKER,
  WINGERSTRIKER,
  MIDFIELDER,
  WINGERMIDFIELDER,
  FRONTORGANIZATIONSMIDFIELDER,
  DELAYEDTISSUEMIDFIELDER,
  ATTACKINGMIDFIELDER,
  DEFENSIVEMIDFIELDER,
  FULLBACKER,
  LINEBACKER,
  OFFENSIVEBACKER,
  GOALKEEPER,
  MAX,
}
