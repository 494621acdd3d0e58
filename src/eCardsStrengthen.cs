/// <summary>
/// Limits of one strengthen request; ECS_MAXSELECT is how many of the selected materials are kept
/// for the strengthen animation.
/// </summary>
public enum eCardsStrengthen : byte
{
  ECS_MAXSELECT = 5,
}
