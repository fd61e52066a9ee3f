namespace MinoVel
{
    /// <summary>
    /// Which formatting types a DtpCommandFormattingEditor shows: none, the paragraph ones or the font ones.
    /// </summary>
    internal enum DtpCommandFormattingEditorView
    {
        None,
        ParagraphFormatting,
        FontFormatting
    }
}
