/// <summary>
/// Byte codes for match events, from NONE at zero through dribbling, cards, passes, shots, set
/// pieces and substitutions up to E_MET_PENALTY at 24. E_MET_MAX is 25, one past the last code, so
/// real events run from 1 to 24.
/// </summary>
public enum eMatchEventType : byte
{
  E_MET_NONE = 0,
  E_MET_DRIBBLING = 1,
  E_MET_BREAKTHROUGH = 2,
  E_MET_DRIBBLINGDESTRUCTION = 3,
  E_MET_YELLOWCARD = 4,
  E_MET_REDCARD = 5,
  E_MET_WARNING = 6,
  E_MET_INTERCEPT = 7,
  E_MET_STEALS = 8,
  E_MET_INJURIES = 9,
  E_MET_PASS = 10,
  E_MET_DESTRUCTIONSHOT = 11,
  E_MET_GETSHOT = 12,
  E_MET_OUTSHOT = 13,
  E_MET_SHOOTINGSUCCESS = 14,
  E_MET_USESKILL = 15,
  E_MET_PENALTIES = 16,
  E_MET_FREEKICK = 17,
  E_MET_CORNERKICK = 18,
  E_MET_SUBSTITUTION = 19,
  E_MET_LEAVE = 20,
  E_MET_CHANGEGOALKEEPER = 21,
  E_MET_CAPABILITY = 22,
  E_MET_POSSESSION = 23,
  E_MET_PENALTY = 24,
  E_MET_MAX = 25,
}
