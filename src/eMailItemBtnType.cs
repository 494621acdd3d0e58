/// <summary>
/// Mail item button kinds, int-backed with implicit values starting from NONE at zero.
/// </summary>
public enum eMailItemBtnType
{
  E_IBT_NONE,
  E_IBT_REFUSAL,
  E_IBT_ACCEPT,
  E_IBT_BACK,
  E_IBT_RECEIVE,
  E_IBT_VIDEO,
  E_IBT_MAX,
}
