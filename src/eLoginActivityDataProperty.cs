/// <summary>
/// Field indexes of a login activity record, keyed at zero; MAX is 3.
/// </summary>
public enum eLoginActivityDataProperty : byte
{
  LoginActivity_Index_DAYNUM = 0,
  LoginActivity_ForcastContent = 1,
  LoginActivity_GiftBag_ID = 2,
  MAX = 3,
}
