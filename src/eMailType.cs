/// <summary>
/// Mail categories, with Special at zero; E_MT_ALL comes just before the E_MT_MAX bound of five.
/// </summary>
public enum eMailType : byte
{
  E_MT_Special = 0,
  E_MT_SYS = 1,
  E_MT_FRIEND = 2,
  E_MT_MATCH = 3,
  E_MT_ALL = 4,
  E_MT_MAX = 5,
}
