/// <summary>
/// Field indexes of a share activity record keyed by day number; MAX is 2.
/// </summary>
public enum eShareActivityDataProperty : byte
{
  ShareActivity_Index_DayNum = 0,
  ShareActivity_AwardContent = 1,
  MAX = 2,
}
