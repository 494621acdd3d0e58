/*
 * Bit flags for text decoration, so Underline and Strike can combine; None is zero.
 */
using System;

namespace HTMLEngine.Core
{
    [Flags]
    internal enum DrawTextDeco
    {
        None = 0,
        Underline = (1 << 0),
        Strike = (1 << 1),
    }
}
