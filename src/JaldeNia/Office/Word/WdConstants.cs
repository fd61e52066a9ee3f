namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Word's special values (Microsoft.Office.Interop.Word.WdConstants) as plain numbers, to compare
    /// with the int and float values that Word's properties return.
    /// </summary>
    internal static class WdConstants
    {
        /// <summary>What a property returns when its value is mixed over the range.</summary>
        public const int wdUndefined = 9999999;

        /// <summary>A count that moves as far forward as the story allows.</summary>
        public const int wdForward = 1073741823;
    }
}
