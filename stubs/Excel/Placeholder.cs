// Stand-in placeholder: the Excel library's types come in their own issue.
