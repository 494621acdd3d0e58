/// <summary>
/// Panel kinds for rules and awards, with league entries at one to three, ladder entries at four
/// and five, and the MAX bound at six.
/// </summary>
public enum eRuleAndAwardPanelType : byte
{
  E_RULE_AWARD_PANEL_NONE = 0,
  E_RULE_AWARD_PANEL_LEAGUE_RULE = 1,
  E_RULE_AWARD_PANEL_LEAGUE_GUESS_RULE = 2,
  E_RULE_AWARD_PANEL_LEAGUE_AWARD = 3,
  E_RULE_AWARD_PANEL_LADDER_RULE = 4,
  E_RULE_AWARD_PANEL_LADDER_AWARD = 5,
  E_RULE_AWARD_PANEL_MAX = 6,
}
