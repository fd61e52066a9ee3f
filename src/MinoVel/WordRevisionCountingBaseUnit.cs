namespace MinoVel
{
    /// <summary>
    /// The unit that the revision count's percentages are taken of.
    /// </summary>
    internal enum WordRevisionCountingBaseUnit
    {
        Words,
        Characters,
        CharactersWithSpaces
    }
}
