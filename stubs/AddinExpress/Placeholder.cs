// Stand-in placeholder: the AddinExpress library's types come in their own issue.
