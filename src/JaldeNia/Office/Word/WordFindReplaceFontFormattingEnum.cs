/*
 * Flags naming which font properties a find or replace sets, one bit each from 1 to 2048;
 * combinations add up, e.g. Bold|Italic = 96.
 */
using System;

namespace JaldeNia.Office.Word
{
    [Flags]
    internal enum WordFindReplaceFontFormattingEnum
    {
        None = 0,
        Name = 1,
        Size = 2,
        Color = 4,
        UnderlineStyle = 8,
        UnderlineColor = 16,
        Bold = 32,
        Italic = 64,
        Strikethrough = 128,
        Caps = 256,
        Position = 512,
        Hidden = 1024,
        Highlight = 2048
    }
}
