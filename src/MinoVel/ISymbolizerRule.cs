namespace MinoVel
{
    /// <summary>
    /// One symbolizer rule: its type, the id profiles store it under and its description.
    /// </summary>
    internal interface ISymbolizerRule
    {
        SymbolizerRuleType Type { get; }
        string Id { get; }
        string Description { get; }
    }
}
