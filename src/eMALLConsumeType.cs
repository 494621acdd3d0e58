/// <summary>
/// Currency of a shop row (its *_CONSTYPE column): 1 gold money, 2 diamonds, as
/// GuiMgr.SetCurrencyIconByConsType draws them.
/// </summary>
public enum eMALLConsumeType : byte
{
  E_CONSUME_GOLDMONEY = 1,
  E_CONSUME_DIAMONDS = 2,
}
