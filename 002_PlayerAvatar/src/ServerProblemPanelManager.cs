/*
 * Center panel that keeps a single copy: on Awake, if FindObjectsOfType finds another one besides
 * itself, it destroys its own object.
 */
using UnityEngine;

public class ServerProblemPanelManager : CenterPanelManager
{
	protected override void Awake ()
	{
		base.Awake ();
		CheckForPanelAlreadyExists ();
	}

	protected void CheckForPanelAlreadyExists ()
	{
		ServerProblemPanelManager[] panels = FindObjectsOfType<ServerProblemPanelManager> ();
		if (panels.Length > 1) {
			Destroy (this.gameObject);
		}
	}
	
	public override void OnAcceptButtonPressed ()
	{
		base.OnAcceptButtonPressed ();
	}
}
