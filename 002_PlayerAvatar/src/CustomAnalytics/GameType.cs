namespace CustomAnalytics
{
	/// <summary>
	/// Member names reach analytics after the "GameType_" prefix.
	/// </summary>
	public enum GameType
	{
		SinglePlayer
	}
}
