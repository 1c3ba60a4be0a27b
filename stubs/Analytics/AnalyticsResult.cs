// Stand-in for UnityEngine.Analytics.AnalyticsResult (Unity Analytics); written from the game's calls.
namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}
}
