/// <summary>
/// Two field indexes, index and name, with a MAX of 2 as their count.
/// </summary>
public enum eMatchDuplicateDataProperty : byte
{
  INDEX_ID = 0,
  NAME = 1,
  MAX = 2,
}
