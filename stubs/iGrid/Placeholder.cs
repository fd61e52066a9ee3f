// Stand-in placeholder: the iGrid library's types come in their own issue.
