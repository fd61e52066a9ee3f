/*
 * Gives the excessive-spaces rule's eight options readable names by aliasing the library's
 * numbered option constants OPTION1 through OPTION8, so the spaces rule's corrections can be
 * chosen by effect rather than by number.
 */
namespace MinoVel
{
    internal partial class SymbolizerModificationOptionLibrary
    {
        // The excessive-spaces rule's options, in the order CreateGlobalRuleOptions_Spaces adds them.
        public const int OPTION_TYPE_SHORTEN_TO_SPACE = OPTION1;
        public const int OPTION_TYPE_SHORTEN_TO_SPACE_LEFT = OPTION2;
        public const int OPTION_TYPE_SHORTEN_TO_TAB = OPTION3;
        public const int OPTION_TYPE_SHORTEN_TO_LINE = OPTION4;
        public const int OPTION_TYPE_SHORTEN_TO_PARA = OPTION5;
        public const int OPTION_TYPE_SHORTEN_TO_NOTHING = OPTION6;
        public const int OPTION_TYPE_REPLACE_WITH_SINGLE_INDENT = OPTION7;
        public const int OPTION_TYPE_SHORTEN_TO_NBSP = OPTION8;
    }
}
