/// <summary>
/// Star levels that split decompose yields into the two totals of DisintegrationPanel: rules for
/// 4 stars and up count in the first total, 3-star rules in the second.
/// </summary>
public enum em_Resolve_Rule_Type : byte
{
  en_Resolve_Rule_Type01 = 4,
  en_Resolve_Rule_Type02 = 3,
}
