using System;
using System.Diagnostics;

namespace JaldeNia.Debugging
{
    /// <summary>
    /// Times the block of a using statement and, if asked, writes "title: N ms" to the debug
    /// output when disposed.
    /// </summary>
    internal sealed class SimpleTiming : IDisposable
    {
        private readonly string _title;
        private readonly bool _writeOutput;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public SimpleTiming(string title, bool writeOutput)
        {
            _title = title;
            _writeOutput = writeOutput;
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            if (_writeOutput)
            {
                Debug.WriteLine(string.Format("{0}: {1} ms", _title, _stopwatch.ElapsedMilliseconds));
            }
        }
    }
}
