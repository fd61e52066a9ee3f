namespace MinoVel
{
    /// <summary>
    /// The spacing the slash rule asks for around '/'; profiles store it by name.
    /// </summary>
    internal enum SymbolizerSlashSpacing
    {
        NoSpaces,
        NoSpacesZeroWidthSpaceAfter,
        SpacesBothSides
    }
}
