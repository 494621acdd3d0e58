/*
 * Horizontal text alignment choices, valued from zero in declared order: Left, Right, Center,
 * Justify.
 */
namespace HTMLEngine.Core
{
    internal enum TextAlign
    {
        Left,
        Right,
        Center,
        Justify,
    }
}
