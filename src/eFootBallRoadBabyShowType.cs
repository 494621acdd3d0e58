/// <summary>
/// Byte-backed show type, with NONE at zero and E_FBTBST_MAX bounding the valid values.
/// </summary>
public enum eFootBallRoadBabyShowType : byte
{
  E_FBTBST_NONE = 0,
  E_FBTBST_START = 1,
  E_FBTBST_EVENT = 2,
  E_FBTBST_MAX = 3,
}
