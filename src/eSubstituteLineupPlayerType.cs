/// <summary>
/// Slots of the substitute array; E_SUB_LINE_UP_GH is the last of the 9.
/// </summary>
public enum eSubstituteLineupPlayerType : byte
{
  E_SUB_LINE_UP_GH = 8,
}
