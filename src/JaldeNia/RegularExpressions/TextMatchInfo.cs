namespace JaldeNia.RegularExpressions
{
    /// <summary>
    /// A piece of a tokenized text: either a regex match (IsMatch) or the text between matches.
    /// </summary>
    internal class TextMatchInfo
    {
        public TextMatchInfo(string text, int start, bool isMatch)
        {
            Text = text;
            Start = start;
            IsMatch = isMatch;
        }

        public string Text { get; }

        public int Start { get; }

        public int Length
        {
            get { return Text.Length; }
        }

        public bool IsMatch { get; }
    }
}
