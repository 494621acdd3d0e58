/// <summary>
/// Weekdays valued Monday 1 to Sunday 7, with NONE at zero and E_Week_MAX at eight.
/// </summary>
public enum eWeekType : byte
{
  E_Week_NONE = 0,
  E_Week_Monday = 1,
  E_Week_Tuesday = 2,
  E_Week_Wednesday = 3,
  E_Week_Thursday = 4,
  E_Week_Friday = 5,
  E_Week_Saturday = 6,
  E_Week_Sunday = 7,
  E_Week_MAX = 8,
}
