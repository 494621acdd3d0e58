/// <summary>
/// Card states: none, substitute or playing, with a MAX of 3 as the count.
/// </summary>
public enum ePlayerCradsState : byte
{
  E_PCS_NONE = 0,
  E_PCS_Substitute = 1,
  E_PCS_PLAY = 2,
  MAX = 3,
}
