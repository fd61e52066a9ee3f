namespace MinoVel
{
    internal partial class PfcModificationOptionLibrary
    {
        /// <summary>
        /// The option that leaves a match as it is: Ignore.
        /// </summary>
        public const int ModificationOptionCodeDoNotChange = OPTION_IGNORE;
    }
}
