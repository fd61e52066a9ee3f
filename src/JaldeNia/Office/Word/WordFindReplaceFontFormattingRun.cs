namespace JaldeNia.Office.Word
{
    using System;

    /// <summary>
    /// Class defining a run of text with its highlight color and
    /// the font formatting available in the replacement dialog
    /// of MS Word.
    /// </summary>
    internal class WordFindReplaceFontFormattingRun : ICloneable<WordFindReplaceFontFormattingRun>, ICloneable
    {
        private WordFindReplaceFontFormatting _formatting;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WordFindReplaceFontFormattingRun"/> class.
        /// </summary>
        public WordFindReplaceFontFormattingRun()
        {
            // default ctor
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordFindReplaceFontFormattingRun"/> class.
        /// </summary>
        /// <param name="start">
        /// The start.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        public WordFindReplaceFontFormattingRun(int start, int length)
        {
            this.Start = start;
            this.Length = length;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordFindReplaceFontFormattingRun"/> class.
        /// </summary>
        /// <param name="start">
        /// The start.
        /// </param>
        /// <param name="length">
        /// The length.
        /// </param>
        /// <param name="formatting">
        /// The formatting.
        /// </param>
        public WordFindReplaceFontFormattingRun(int start, int length, WordFindReplaceFontFormatting formatting)
            : this(start, length)
        {
            // Passing null formatting stores a fresh empty formatting object, so this overload
            // always leaves _formatting set.
            _formatting = formatting ?? new WordFindReplaceFontFormatting();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        /// <value>
        /// The start.
        /// </value>
        public int Start { get; set; }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets the highlight color.
        /// </summary>
        /// <value>
        /// The highlight color.
        /// </value>
        public Microsoft.Office.Interop.Word.WdColorIndex HighlightColor { get; set; }

        /// <summary>
        /// Gets or sets the formatting.
        /// </summary>
        /// <value>
        /// The formatting.
        /// </value>
        public WordFindReplaceFontFormatting Formatting
        {
            get
            {
                // Lazily created on first read, so Formatting never returns null even after the
                // setter stored null.
                if (_formatting == null)
                {
                    _formatting = new WordFindReplaceFontFormatting();
                }

                return _formatting;
            }

            set
            {
                _formatting = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this exact object instance.
        /// </summary>
        /// <returns>
        /// An exact clone of this object.
        /// </returns>
        public WordFindReplaceFontFormattingRun Clone()
        {
            // Reads the backing field rather than the property so cloning does not create
            // formatting on the source; a null _formatting still yields a clone with fresh empty
            // formatting through the constructor. The formatting is cloned, not shared.
            return new WordFindReplaceFontFormattingRun(this.Start, this.Length, this._formatting == null ? null : this._formatting.Clone()) { HighlightColor = this.HighlightColor };
        }

        /// <summary>
        /// Returns a new object that is a copy of this instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
