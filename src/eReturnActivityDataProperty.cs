/// <summary>
/// Field indexes of a return activity record, index and gift bag; MAX is 2.
/// </summary>
public enum eReturnActivityDataProperty : byte
{
  ReturnActivity_Index = 0,
  ReturnActivity_GiftBag_ID = 1,
  MAX = 2,
}
