namespace MinoVel
{
	/// <summary>
	/// Whether a list is being loaded or saved.
	/// </summary>
	internal enum ListCopyOperation
	{
		Load,
		Save
	}

	/// <summary>
	/// Where a list is loaded from or saved to.
	/// </summary>
	internal enum ListCopySourceTarget
	{
		None,
		ExistingList,
		ExternalFile,
		Clipboard
	}

	/// <summary>
	/// How a saved list treats the items already in its target.
	/// </summary>
	internal enum ListExportTargetCopyingMode
	{
		None,
		Overwrite,
		Append
	}
}
