/*
 * Popup animation flags: directions use the low bits 1 to 16 and effects start at 262144, so
 * LeftToRight|Slide = 262145.
 */
using System;

namespace JaldeNia.UI
{
    [Flags]
    internal enum PopupAnimations
    {
        None = 0,
        LeftToRight = 1,
        RightToLeft = 2,
        TopToBottom = 4,
        BottomToTop = 8,
        Center = 16,
        Slide = 262144,
        Blend = 524288,
        Roll = 1048576,
        SystemDefault = 2097152
    }
}
