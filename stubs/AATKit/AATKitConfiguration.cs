// Stand-in for AATKitConfiguration (AATKit ad SDK's Unity binding); written from the game's calls.
public class AATKitConfiguration
{
	public enum Consent
	{
		OBTAINED,
		WITHHELD
	}

	public bool ConsentRequired { get; set; }
	public Consent SimpleConsent { get; set; }
	public bool UseGeoLocation { get; set; }
	public bool UseDebugShake { get; set; }
}
