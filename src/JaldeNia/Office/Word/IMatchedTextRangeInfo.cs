
/*
 * Describes a text match in a Word range: settable range, start and end positions, matched text
 * and a validity flag, with SetFromRange taking a range as input.
 */
namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    public interface IMatchedTextRangeInfo
    {
        Word.Range Range { get; set; }

        int MatchStart { get; set; }

        int MatchEnd { get; set; }

        string MatchText { get; set; }

        bool IsValid { get; set; }

        void SetFromRange(Word.Range range);
    }
}
