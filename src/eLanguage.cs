/// <summary>
/// Language pack ids (column 0 of languagepacks.txt) that the league panel joins into its texts.
/// Year, month and day are the same texts LadderMatchPanel reads as 843, 844 and 845.
/// </summary>
public enum eLanguage : int
{
  CHINA_YEAR = 843,
  CHINA_MOUNTH = 844,
  CHINA_DAY = 845,
  CHINA_QI = 865,
  E_LEAGUE_SEASON = 866,
  FIELD_TEAM_WEEK_PK = 867,
  FIELD_MY_MATCH_WEEK_PK = 868,
  FIELD_GUESS_BUDGET = 869,
}
