/// <summary>
/// First language-pack ids of the stat-name blocks that card stat lists count up from: equipment
/// from CORNER on uses the player stat names (6301 names player column 16, CORNER, as BigCardPanel
/// shows them), baby from POWER uses the ids GuiMgr shows for POWER..MONEY (838..841), and the
/// badge block ORGANIZATIOR..ALL_POWER takes the five ids after the player names.
/// </summary>
public enum StringDefine
{
  SprialBaseAttribute_Atk = 838,
  EquipBaseProperty_Attribute1Name = 6301,
  TeamIconDataProperty_NameAtk = 6341,
}
