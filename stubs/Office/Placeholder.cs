// Stand-in placeholder: the Office library's types come in their own issue.
