namespace MinoVel
{
    /// <summary>
    /// Kinds of entry in a ProfilePanel's list.
    /// </summary>
    internal enum ProfilePanelItemType
    {
        DefaultProfile = 0,
        UserProfile = 1,
        NewProfile = 2
    }
}
