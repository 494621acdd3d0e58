/// <summary>
/// Match phases in declared order, from NONE through READY, lineup, the halves and END; E_MS_MX is
/// seven.
/// </summary>
public enum eMatchStates : byte
{
  E_MS_NONE = 0,
  E_MS_READY = 1,
  E_MS_LINEUP = 2,
  E_MS_FIRSTHALF = 3,
  E_MS_INTERMISSION = 4,
  E_MS_ENDHALF = 5,
  E_MS_END = 6,
  E_MS_MX = 7,
}
