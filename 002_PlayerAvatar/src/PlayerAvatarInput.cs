/*
 * Collects input sources and polls each one every frame in registration order, then calls
 * Unregister on each one when the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAvatarInput : MonoBehaviour
{
	List<IAvatarInput> inputs = new List<IAvatarInput>();

	public void RegisterInput(IAvatarInput input)
	{
		inputs.Add(input);
	}

	void Update()
	{
		foreach (var input in inputs)
		{
			input.UpdateInput();
		}
	}

	void OnDestroy()
	{
		foreach (var input in inputs)
		{
			input.Unregister();
		}
	}
}
