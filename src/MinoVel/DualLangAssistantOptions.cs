using System;
using JaldeNia;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    #region Types for the dual-language assistant options

    /// <summary>
    /// Options for building a two-column dual-language table; Clone is a shallow memberwise copy,
    /// which is enough because every member is a value type.
    /// </summary>
    internal class DualLangAssistantTableOptions : ICloneable<DualLangAssistantTableOptions>, ICloneable
    {
        private float _column1Width;

        /// <summary>The format when creating a dual-language table</summary>
        public DualLangAssistantTableFormat Format { get; set; }

        /// <summary>The new table's width</summary>
        /// <remarks>This is in units specified by <see cref="WidthUnit"/>.</remarks>
        public float Width { get; set; }

        /// <summary>The unit used for the new table's width and margins</summary>
        public DualLangAssistantMeasurementUnit WidthUnit { get; set; }

        /// <summary>Whether to add a border, and its width</summary>
        public Word.WdLineWidth? BorderWidth { get; set; }

        /// <summary>The table's alignment on the page</summary>
        public Word.WdRowAlignment Alignment { get; set; }

        /// <summary>The table's indentation</summary>
        public int Indentation { get; set; }

        /// <summary>The translation column</summary>
        /// <remarks>2 is the default</remarks>
        public byte TranslationColumn { get; set; }

        /// <summary>The width of the first column</summary>
        public float Column1Width
        {
            get { return _column1Width; }
            // Out-of-range values are not rejected: a negative width becomes 10 and anything above
            // 90 becomes 0, so callers cannot rely on reading back what they set.
            set
            {
                // Handle invalid value
                if (value < 0)
                {
                    _column1Width = 10.0f;
                    return;
                }

                // Handle invalid value
                if (value > 90)
                {
                    _column1Width = 0;
                    return;
                }

                // Values from 0 to 90 are stored as given, so Column2Width is always between 10
                // and 100; for example 30 gives a second column of 70.
                _column1Width = value;
            }
        }

        /// <summary>The width of the second column</summary>
        public float Column2Width { get { return 100 - Column1Width; } }

        /// <summary>Whether to alter the original text's paragraph style to match the translation's paragraph style</summary>
        public bool RespectParagraphStyles { get; set; }

        /// <summary>Whether to hide the original text</summary>
        public bool HideOriginalText { get; set; }

        /// <summary>Whether to display newly added text after hiding the original text</summary>
        public bool DisplayHiddenTextAfterHiding { get; set; }

        /// <summary>The color to highlight the translation with</summary>
        public Word.WdColorIndex TranslationColor { get; set; }

        /// <summary>Constructor</summary>
        public DualLangAssistantTableOptions()
        {
            Format = DualLangAssistantTableFormat.TableRowPerPara;
            // Width is read in WidthUnit, so 100 here means 100% only because WidthUnit is set to
            // Percent below.
            Width = 100;  // 100%
            WidthUnit = DualLangAssistantMeasurementUnit.Percent;
            BorderWidth = null;
            Alignment = Word.WdRowAlignment.wdAlignRowLeft;
            Indentation = 0;  // No indentation
            TranslationColumn = 2;
            // Goes through the clamping setter; 50 is in range, so both columns come out at 50.
            Column1Width = 50;  // 50%
            RespectParagraphStyles = false;
            TranslationColor = Word.WdColorIndex.wdYellow;
            HideOriginalText = false;
            DisplayHiddenTextAfterHiding = true;
        }

        #region ICloneable methods

        /// <summary>Clone this object</summary>
        public DualLangAssistantTableOptions Clone()
        {
            return (DualLangAssistantTableOptions)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }

    /// <summary>
    /// Options for interleaving the original and translated text in the body of the document.
    /// </summary>
    internal class DualLangAssistantTextOptions : ICloneable<DualLangAssistantTextOptions>, ICloneable
    {
        /// <summary>The format when adding dual-language text</summary>
        public DualLangAssistantTextFormat Format { get; set; }

        /// <summary>Whether to add the translation on the left or right of the original text</summary>
        public DualLangAssistantTranslationSide TranslationSide { get; set; }

        /// <summary>The separator between the original text and the translation text</summary>
        public DualLangAssistantSeparator Separator { get; set; }

        /// <summary>Whether to duplicate number text for initial footnote/endnote/page numbers when duplicating paragraphs</summary>
        public bool DuplicateInitialNumbering { get; set; }

        /// <summary>Whether to duplicate any and all short paragraphs rather than choosing only significant paragraphs to duplicate</summary>
        public bool DuplicateSimpleParagraphs { get; set; }

        /// <summary>Options about which paragraphs to not duplicate even if <see cref="DuplicateSimpleParagraphs"/> is true</summary>
        public DualLangAssistantNoDuplicateParagraphOptions NoDuplicateSimpleParagraphOptions { get; set; }

        /// <summary>The spacing to apply before translated paragraphs (<see langword="null"/> to leave paragraph spacing unchanged)</summary>
        public int? NewParagraphSpacingBefore { get; set; }

        /// <summary>The spacing to apply after translated paragraphs (<see langword="null"/> to leave paragraph spacing unchanged)</summary>
        public int? NewParagraphSpacingAfter { get; set; }

        /// <summary>Whether to skip paragraphs with any amount of hidden text</summary>
        public bool SkipHiddenParagraphs { get; set; }

        /// <summary>Whether to hide the original text</summary>
        public bool HideOriginalText { get; set; }

        /// <summary>Whether to display newly added text after hiding the original text</summary>
        public bool DisplayHiddenTextAfterHiding { get; set; }

        /// <summary>The color to highlight the translation with</summary>
        public Word.WdColorIndex TranslationColor { get; set; }

        /// <summary>Constructor</summary>
        public DualLangAssistantTextOptions()
        {
            Format = DualLangAssistantTextFormat.TextAfterEachPara;
            Separator = DualLangAssistantSeparator.Slash;
            DuplicateInitialNumbering = false;
            DuplicateSimpleParagraphs = false;
            NewParagraphSpacingBefore = null;
            NewParagraphSpacingAfter = null;
            TranslationSide = DualLangAssistantTranslationSide.Right;
            TranslationColor = Word.WdColorIndex.wdYellow;
            SkipHiddenParagraphs = false;
            HideOriginalText = false;
            DisplayHiddenTextAfterHiding = false;
            // The default excludes paragraphs by special Unicode categories only, with no extra
            // argument.
            NoDuplicateSimpleParagraphOptions = new DualLangAssistantNoDuplicateParagraphOptions(DualLangAssistantNoDuplicateParagraphType.SpecialUnicodeCategories, null);
        }

        #region ICloneable methods

        /// <summary>Clone this object</summary>
        public DualLangAssistantTextOptions Clone()
        {
            // The memberwise copy shares the reference-type options object, so it is replaced with
            // its own copy below; otherwise editing the clone would change the original.
            var c = (DualLangAssistantTextOptions)this.MemberwiseClone();
            if (this.NoDuplicateSimpleParagraphOptions != null)
                c.NoDuplicateSimpleParagraphOptions = this.NoDuplicateSimpleParagraphOptions.Clone();
            else
                c.NoDuplicateSimpleParagraphOptions = null;
            return c;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }

    #endregion
}
