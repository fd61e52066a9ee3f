namespace MinoVel
{
    /// <summary>
    /// Parts of the add-in that AppHelpers.IsFeatureAvailable answers for.
    /// </summary>
    internal enum AppFeature
    {
        /// <summary>
        /// The tools of version 2 and later (preflight checker, author anonymizer, dual-language
        /// assistant, options), which AddinModule hides in a version 1 build.
        /// </summary>
        FullVersion
    }
}
