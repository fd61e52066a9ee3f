/*
 * Chosen button of a three-button radio set, numbered 1 to 3, so the zero default matches no
 * member.
 */
namespace JaldeNia.UI
{
    internal enum TripleRadioButtonSetValue
    {
        OptionOne = 1,
        OptionTwo = 2,
        OptionThree = 3
    }
}
