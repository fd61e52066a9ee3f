namespace MinoVel
{
    /// <summary>
    /// Special characters the symbolizer's rules insert.
    /// </summary>
    internal static class Strings
    {
        public const char CharNbsp = '\u00A0';
        public const char CharZeroWidthSpace = '\u200B';
        public const string Nbsp = "\u00A0";
        public const string ZeroWidthSpace = "\u200B";
    }
}
