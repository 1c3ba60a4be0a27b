using PlayerAvatar;
using UnityEngine;

/// <summary>
/// Multiplies ground velocity by 1.5 while the component is present.
/// </summary>
public class VelocityBonus : MonoBehaviour
{
	Modifier modifier;

	void OnEnable()
	{
		modifier = new Modifier(1.5f);
		GetComponent<Player>().PlayerStatistics.groundVelocity.AddModifier(modifier);
	}

	/// <summary>
	/// Added in OnEnable and removed in OnDisable, so disabling and re-enabling restores the bonus.
	/// </summary>
	void OnDisable()
	{
		GetComponent<Player>().PlayerStatistics.groundVelocity.RemoveModifier(modifier);
	}
}
