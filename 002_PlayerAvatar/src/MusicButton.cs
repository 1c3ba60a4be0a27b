/*
 * Ties a ToggleButton to the stored music preference: the start state is read from it, and On and
 * Off write it back.
 */
using UnityEngine;

public class MusicButton : ToggleButton
{
	private UserPreferences userPreferences;
	
	protected override void Awake ()
	{
		base.Awake ();
		userPreferences = Singleton<UserPreferences>.instance;
	}
	
	protected override void Start () 
	{
		base.Start ();
	}
	
	protected override void SetStartState ()
	{
		isOn = userPreferences.playerData.music;
		
		base.SetStartState ();
	}
	
	public override void OnClick ()
	{
		base.OnClick ();
		
		// base.OnClick runs the overridden On or Off, which sets the flag, so isOn is resynced
		// only after that call.
		isOn = userPreferences.playerData.music;
		userPreferences.Save ();
	}
	
	protected override void On (bool showAnimation)
	{
		base.On (showAnimation);
		
		userPreferences.playerData.music = true;
	}
	
	protected override void Off (bool showAnimation)
	{
		base.Off (showAnimation);
		
		userPreferences.playerData.music = false;
	}
}
