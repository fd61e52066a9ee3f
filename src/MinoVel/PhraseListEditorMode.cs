namespace MinoVel
{
    /// <summary>
    /// What a phrase list editor shows for each phrase: its text only, or its text and the text
    /// that replaces it.
    /// </summary>
    internal enum PhraseListEditorMode
    {
        OriginalTextOnly,
        OriginalTextAndReplacementText
    }
}
