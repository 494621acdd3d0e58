/// <summary>
/// Slots of the starting lineup array; the goalkeeper is the last of the 11.
/// </summary>
public enum eLineupPlayerType : byte
{
  E_LINE_UP_GK = 10,
}
