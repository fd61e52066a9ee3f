namespace MinoVel
{
    /// <summary>
    /// The kinds of tracked change the revision counter counts; a move is counted once, at its
    /// destination.
    /// </summary>
    internal enum CountableWordRevisionType
    {
        Insertion,
        Deletion,
        Move
    }
}
