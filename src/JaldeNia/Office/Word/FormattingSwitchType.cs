/*
 * Kinds of Word field formatting switch: general (0), numeric (1), date (2).
 */
namespace JaldeNia.Office.Word
{
    internal enum FormattingSwitchType {
        General = 0,
        Numeric = 1,
        Date = 2
    };
}
