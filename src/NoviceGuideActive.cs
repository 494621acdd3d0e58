/// <summary>
/// Novice guide node ids (NOVICE_GUIDE_GUID of noviceGuide.txt) compared with the active guide.
/// </summary>
public enum NoviceGuideActive : int
{
  GUIDE_ACTIVE_1103 = 1103,
  GUIDE_ACTIVE_1107 = 1107,
}
