/*
 * One piece of a Word field code: start, end, text and read-only element type.
 */
namespace JaldeNia.Office.Word
{
    internal interface IWordFieldCodeElement
    {
        int Start { get; set; }
        int End { get; set; }
        string Text { get; set; }
        WordFieldElementType Type { get; }
    }
}
