namespace MinoVel
{
    /// <summary>
    /// Which table rows the row-height check reports.
    /// </summary>
    internal enum PfcDefaultRowHeightScope
    {
        FixedHeight,
        FixedAndMinHeight,
        FixedHeightWithInvisibleText
    }
}
