/// <summary>
/// Byte indexes for the fields of an exchange activity record, zero through eight; MAX is 9, one
/// past the last field and so the field count.
/// </summary>
public enum eExchangeActivityDataProperty : byte
{
  ExchangeActivity_INDEX = 0,
  ExchangeActivity_ForcastContent = 1,
  ExchangeActivity_Type = 2,
  ExchangeActivity_Instruction = 3,
  ExchangeActivity_ItemOpenTime = 4,
  ExchangeActivity_OpenTime = 5,
  ExchangeActivity_Content = 6,
  ExchangeActivity_AwardContent = 7,
  ExchangeActivity_GetNum = 8,
  MAX = 9,
}
