using System;

namespace MinoVel
{
    /// <summary>
    /// The counts WordRevisionCountStatistics.GetStatistics works out; Default is all three.
    /// </summary>
    [Flags]
    internal enum WordRevisionCountStatisticsOptions
    {
        None = 0,
        WordCount = 0x01,
        CharCount = 0x02,
        CharCountNoSpaces = 0x04,

        Default = WordCount | CharCount | CharCountNoSpaces
    }
}
