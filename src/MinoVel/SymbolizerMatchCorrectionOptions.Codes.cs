namespace MinoVel
{
    internal partial class SymbolizerMatchCorrectionOptions
    {
        /// <summary>
        /// The correction option that leaves a match as it is: the library's "keep unchanged".
        /// </summary>
        public const int Standard_NoChange = SymbolizerModificationOptionLibrary.OPTION_KEEPUNCHANGED;
    }
}
