/// <summary>
/// Kinds with implicit byte values, from NONE at zero through E_STRENG_MAX at eight.
/// </summary>
public enum eStrengType : byte
{
  E_STRENG_NONE,
  E_STRENG_PLAYER,
  E_STRENG_EQUIP,
  E_STRENG_TEAMICON,
  E_STRENG_POW_BABY,
  E_STRENG_ENERGY_BABY,
  E_STRENG_MONEY_BABY,
  E_STRENG_EXP_BABY,
  E_STRENG_MAX,
}
