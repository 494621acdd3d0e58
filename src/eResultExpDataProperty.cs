/// <summary>
/// Two field indexes, an index and an experience value; MAX of 2 is their count.
/// </summary>
public enum eResultExpDataProperty : byte
{
  RESULTEXP_INDEX = 0,
  RESULTEXP_EXPVAL = 1,
  MAX = 2,
}
