namespace MinoVel
{
    /// <summary>
    /// What a profile is meant for. None (the default) means the profile file had no type and
    /// none is written back.
    /// </summary>
    internal enum PfcProfileType
    {
        None,
        PreCat,
        PreDelivery,
        Other
    }
}
