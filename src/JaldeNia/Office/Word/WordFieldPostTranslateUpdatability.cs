namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Describes whether a field can be safely updated after translation. Several members are
    /// conditional, so a caller must check translatable arguments, properties or variables and any
    /// references to removed source content before updating. None means no decision was recorded;
    /// callers then derive a choice from the WdFieldNames field type. Update risk rises toward
    /// UpdateNotRecommended, which needs manual verification after translation.
    /// UpdatableExternalData is reserved for fields that pull from external documents.
    /// </summary>
    internal enum WordFieldPostTranslateUpdatability
    {
        /// <summary>
        /// Not known if the field will be updatable, create choice from elements in Word WdFieldNames enum.
        /// </summary>
        None = 0,

        /// <summary>
        /// The field will always be able to update automatically.
        /// </summary>
        AlwaysUpdatable,

        /// <summary>
        /// The field will be updatable automatically only if contained inside a header/footer story.
        /// </summary>
        AutomaticallyUpdatableInsideHeaderFooter,

        /// <summary>
        /// The field will be updatable automatically.
        /// </summary>
        AutomaticallyUpdatable,

        /// <summary>
        /// The field will never be updatable.
        /// </summary>
        NeverUpdatable,

        /// <summary>
        /// Mail merge fields can theoretically be updated manually if query options are set properly,
        ///  but they inflict too many problems and should be either updated before saving to final format
        ///  or inserted just prior to using them (for dynamic creation).
        /// </summary>
        UpdatableMailMerge,

        /// <summary>
        /// Prompt fields can theoretically be updated manually, but this is uncommon usage group of document for translation
        ///  and should be ignored. If a prompt field returns references to the original text,
        ///  the field will need to be restored by the translator manually.
        /// </summary>
        UpdatablePromptField,

        /// <summary>
        /// An uncertain field that will fit the explanation above if:
        ///
        /// 1.) Its contents are translatable, such as composite fields employing Set (translatable variables)
        ///     https://support.microsoft.com/en-us/kb/214870
        /// 2.) The fields are not used for reference to any of the segments (cells, slides) which
        ///     are removed from the document package; this needs to be checked before a decision can be reached.
        /// </summary>
        UpdatableIfTranslatableArguments,

        /// <summary>
        /// An uncertain field that will fit the explanation above if:
        ///
        /// 1.) The referenced property (document's) is translatable
        /// 2.) There are no references to the original text (or the referenced document contents)
        ///     in the referenced property (document's) itself (again, the source text needs not be translated first).
        ///     This can be checked at runtime: if referencing a non-translatable property, check
        ///     if it contains any references to the source text (e.g. using Realign or similar methods).
        ///     If those references are found. Also, the IsExternal method is provided for this purpose, but not used.
        /// </summary>
        UpdatableIfTranslatableProperty,

        /// <summary>
        /// An uncertain field that fits the explanation above if:
        ///
        /// 1.) The referenced variable (document's) is translatable
        /// 2.) There are no references to the original text (or the referenced document contents)
        ///     in the referenced variable (document's) itself (again, the source text needs not be translated first).
        ///     This can be checked at runtime: if referencing a non-translatable variable,
        ///     check if this variable is contained in an IF field as well, and if it references
        ///     the references the content by which the evaluation of that IF field depends on.
        ///     The best course of action is to suggest that the field be disabled after checking for
        ///     existence of specific variables (via MacroButton calls).
        ///     Also, the IsExternal method is provided for this purpose, but not used.
        /// </summary>
        UpdatableIfTranslatableVariable,

        /// <summary>
        /// A field is updatable, but never without a serious risk of data loss or alteration
        /// unless the user verifies the field manually post-translation.
        /// </summary>
        UpdateNotRecommended,

        /// <summary>
        /// Reserved for external data fields. Note that if the located externa document is on a shared location,
        /// there will likely not be a problem updating it no matter which option is chosen.
        /// </summary>
        UpdatableExternalData
    }
}
