/// <summary>
/// Star ratings compared with a card's STAR_LEVEL column; ECS_THREE is three stars.
/// </summary>
public enum eCardStar : byte
{
  ECS_THREE = 3,
}
