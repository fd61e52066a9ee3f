namespace MinoVel
{
    /// <summary>
    /// The name WordHelpers.ChangeDocumentScopeSettings gives the document scope customization
    /// dialogue, which is ExtendedDocScopeSelectorCustomizer.
    /// </summary>
    internal class ExtendedDocScopeSelectorCustomizationDlg : ExtendedDocScopeSelectorCustomizer
    {
    }
}
