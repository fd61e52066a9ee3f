namespace MinoVel
{
    /// <summary>
    /// How two rules that must not run together are chosen between.
    /// </summary>
    internal enum SymbolizerMutuallyExclusiveRuleType
    {
        SpecificLangOverridesGenericLang
    }
}
