namespace MinoVel
{
    /// <summary>
    /// The largest font size difference within a paragraph that the varying-paragraph check
    /// normalizes, in points or in percent.
    /// </summary>
    internal enum PfcFontSizeNormalization
    {
        NormalizeOnePointDiff,
        NormalizeTwoPointDiff,
        NormalizeThreePointDiff,
        NormalizeTenPercentDiff,
        NormalizeTwentyPercentDiff,
        NormalizeThirtyPercentDiff,
        NormalizeFortyPercentDiff
    }
}
