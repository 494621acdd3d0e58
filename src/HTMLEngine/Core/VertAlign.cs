/*
 * Vertical alignment choices, valued in declared order: Top zero, Middle one, Bottom two.
 */
namespace HTMLEngine.Core
{
    internal enum VertAlign
    {
        Top,
        Middle,
        Bottom,
    }
}
