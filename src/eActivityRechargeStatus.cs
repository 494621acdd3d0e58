/// <summary>
/// Values of an activity row's nButtonState: -1 not reached yet, 0 can be claimed (1, claimed, is
/// not named).
/// </summary>
public enum eActivityRechargeStatus
{
  ST_GOTO_FINISH = -1,
  ST_CAN_GET = 0,
}
