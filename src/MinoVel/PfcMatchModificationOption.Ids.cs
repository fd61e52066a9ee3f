namespace MinoVel
{
    internal partial class PfcMatchModificationOption
    {
        // The Type of the standard options PfcModificationOptionLibrary creates, which the
        // matches compare PfcMatchUpdateOptions.UpdateOption with.
        public const int STANDARD_OPT_ID_IGNORE = 0;
        public const int STANDARD_OPT_ID_REMOVE = 1001;
        public const int STANDARD_OPT_ID_HIGHLIGHT_COLOR = 1002;
        public const int STANDARD_OPT_ID_REPLACE_WITH_SPACE = 1011;
    }
}
