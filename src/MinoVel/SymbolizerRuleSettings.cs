namespace MinoVel {
    /// <summary>
    /// Pairs a rule object, shared through the repository, with its per-run parameters and active
    /// flag.
    /// </summary>
    class SymbolizerRuleSettings {
        /// <summary>
        /// The instance of the symbolizer rule.
        /// </summary>
        public ISymbolizerRule Rule { get; set; }

        /// <summary>
        /// The run-time paramters of the rule.
        /// </summary>
        public object Parameters { get; set; }

        /// <summary>
        /// Indicates whether the rule is the current user selection.
        /// </summary>
        /// <remarks>
        /// Engines have and apply this property when they run, 
        /// but they have no long-living instance like ISymbolizerRule.
        /// </remarks>
        public bool IsActive { get; set; }
    }
}
