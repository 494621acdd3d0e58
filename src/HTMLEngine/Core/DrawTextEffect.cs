/*
 * A single choice of text drawing effect: none, shadow or outline, not combinable flags.
 */
namespace HTMLEngine.Core
{
    public enum DrawTextEffect
    {
        None = 0,
        Shadow = 1,
        Outline = 2,
    }
}
