namespace MinoVel
{
    /// <summary>
    /// One preflight check: its kind, identifier, title and defaults for a new profile.
    /// </summary>
    internal interface IPfcCheck
    {
        PfcCheckType Type { get; }
        string Id { get; }
        string Description { get; }
        bool DefaultActive { get; }
        /// <summary>
        /// A new parameter object (PfcCheckParams*) on every read.
        /// </summary>
        object DefaultParameters { get; }
    }
}
