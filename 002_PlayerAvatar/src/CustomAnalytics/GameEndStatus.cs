namespace CustomAnalytics
{
	/// <summary>
	/// Member names reach analytics after the "GameEndStatus_" prefix.
	/// </summary>
	public enum GameEndStatus
	{
		Win,
		Lose
	}
}
