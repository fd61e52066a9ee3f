/*
 * Kinds of elements in a Word field code; None is 0, the rest numbered 1 to 7 in order.
 */
namespace JaldeNia.Office.Word
{
    internal enum WordFieldElementType
    {
        None = 0,
        SimpleArgument,
        ComplexArgument,
        FormattingSwitch,
        ParameterizedSwitch,
        ParameterlessSwitch,
        Field,
        FreeformCodeContents
    }
}
