/// <summary>
/// Tactics kinds: pass, attack, defend and organize at one to four; E_Tactics_MAX is five.
/// </summary>
public enum eTacticsType : byte
{
  E_Tactics_NONE = 0,
  E_Tactics_Pass = 1,
  E_Tactics_Attack = 2,
  E_Tactics_Defend = 3,
  E_Tactics_Organize = 4,
  E_Tactics_MAX = 5,
}
