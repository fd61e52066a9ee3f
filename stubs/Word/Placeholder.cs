// Stand-in placeholder: the Word library's types come in their own issue.
