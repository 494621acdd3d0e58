/// <summary>
/// Field indexes of a guide record holding open and close event-and-task pairs; MAX is 7.
/// </summary>
public enum eNoviceGuideDataProperty : byte
{
  NOVICE_GUIDE_GUID = 0,
  NOVICE_GUIDE_ROOT = 1,
  NOVICE_GUIDE_NODE = 2,
  NOVICE_GUIDE_OPEN_EVENT = 3,
  NOVICE_GUIDE_OPEN_TASK = 4,
  NOVICE_GUIDE_CLOSE_EVENT = 5,
  NOVICE_GUIDE_CLOSE_TASK = 6,
  MAX = 7,
}
