/// <summary>
/// A single field index, LEVEL at zero, so MAX is one.
/// </summary>
public enum eRoleExpDataProperty : byte
{
  LEVEL = 0,
  MAX = 1,
}
