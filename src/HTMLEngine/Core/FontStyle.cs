/*
 * Bit flags for font style that combine by OR; for example, Bold|Underline equals 5.
 */
using System;

namespace HTMLEngine.Core
{
    [Flags]
    internal enum FontStyle
    {
        Normal = 0,
        Bold = (1 << 0),
        Italic = (1 << 1),
        Underline = (1 << 2),
        Strike = (1 << 3),
    }
}
