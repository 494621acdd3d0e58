/// <summary>
/// Match kinds, with NONE at zero and E_MT_MAX at ten bounding them.
/// </summary>
public enum eMatchType : byte
{
  E_MT_NONE = 0,
  E_MT_LADDER = 1,
  E_MT_DAY = 2,
  E_MT_SPORTS = 3,
  E_MT_TEAMSPIRIT = 4,
  E_MT_SUPERLEAGUE = 5,
  E_MT_RETRIEVER = 6,
  E_MT_FOOTBALLROAD = 7,
  E_MT_MAIL = 8,
  E_MT_TEST = 9,
  E_MT_MAX = 10,
}
