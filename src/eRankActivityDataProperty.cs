/// <summary>
/// Field indexes of a rank activity record, rank then gift id; MAX is 2.
/// </summary>
public enum eRankActivityDataProperty : byte
{
  RankActivity_Rank_INDEX = 0,
  RankActivity_Gift_ID = 1,
  MAX = 2,
}
