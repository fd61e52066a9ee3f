namespace MinoVel
{
	/// <summary>
	/// Why a search item could not be searched for.
	/// </summary>
	internal enum SearchItemErrorType
	{
		None,
		RegexInvalid,
		FindWhatInvalidSyntax,
		FindWhatTooLong
	}
}
