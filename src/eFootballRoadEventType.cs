/// <summary>
/// Byte-backed event kinds, with NONE at zero and E_FRET_MAX one past E_FRET_TKS.
/// </summary>
public enum eFootballRoadEventType : byte
{
  E_FRET_NONE = 0,
  E_FRET_MONEY = 1,
  E_FRET_EXP = 2,
  E_FRET_PLAYERCARDS = 3,
  E_FRET_EQUIPCARDS = 4,
  E_FRET_GOODS = 5,
  E_FRET_MATCH = 6,
  E_FRET_TKS = 7,
  E_FRET_MAX = 8,
}
