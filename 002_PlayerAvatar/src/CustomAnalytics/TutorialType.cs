namespace CustomAnalytics
{
	/// <summary>
	/// Member names reach analytics after the "TutorialType_" prefix.
	/// </summary>
	public enum TutorialType
	{
		TutorialFromOptions,
		TutorialMoveAndPickupBall,
		TutorialServe,
		TutorialJumpAndAttack,
		TutorialEnableSuperPower,
		TutorialUseSuperPower
	}
}
