/*
 * Line drawing options: four orientations, and 3D style Flat (0), Inset (1) or Outset (2).
 */
namespace JaldeNia.UI
{
    internal enum LineOrientation
    {
        Horizontal,
        Vertical,
        DiagonalUp,
        DiagonalDown
    }

    internal enum Line3DStyle
    {
        Flat = 0,
        Inset = 1,
        Outset = 2
    }
}
