/// <summary>
/// GUI event codes with implicit byte values zero to three in declared order.
/// </summary>
public enum eGuiEvent : byte
{
  GUI_EVENT_CLICK,
  GUI_EVENT_INIT_BEGIN,
  GUI_EVENT_INIT_END,
  GUI_EVENT_LINEUP_PRESSBTN_RELEASE,
}
