using PlayerAvatar;
using UnityEngine;

/// <summary>
/// Multiplies ground velocity by 1.5 while the component is present.
/// </summary>
public class VelocityBonus : MonoBehaviour
{
	Modifier modifier;

	void Start()
	{
		modifier = new Modifier(1.5f);
		GetComponent<Player>().PlayerStatistics.groundVelocity.AddModifier(modifier);
	}

	/// <summary>
	/// Added in Start and removed in OnDisable, so disabling and re-enabling leaves the bonus
	/// removed.
	/// </summary>
	void OnDisable()
	{
		GetComponent<Player>().PlayerStatistics.groundVelocity.RemoveModifier(modifier);
	}
}
