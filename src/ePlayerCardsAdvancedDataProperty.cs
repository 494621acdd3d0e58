/// <summary>
/// Field indexes of an advancement record keyed by LAYER; MAX of 5 equals the count.
/// </summary>
public enum ePlayerCardsAdvancedDataProperty : byte
{
  LAYER = 0,
  ADVANCED_CARDS_NUM = 1,
  ADVANCED_DRUG_NUM = 2,
  ADVANCED_ADDITIONPROPERTY_PERCENT = 3,
  ADVANCED_LEVEL_MAX = 4,
  MAX = 5,
}
