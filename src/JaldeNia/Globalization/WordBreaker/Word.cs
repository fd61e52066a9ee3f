namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// A word found by the <see cref="WordBreaker"/>: its text and where it starts in the
    /// processed text.
    /// </summary>
    internal class Word
    {
        public Word(string text, int start)
        {
            Text = text;
            Start = start;
        }

        public string Text { get; }

        public int Start { get; }

        public int Length
        {
            get { return Text.Length; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
