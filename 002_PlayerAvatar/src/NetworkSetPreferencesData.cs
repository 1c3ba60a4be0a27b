/*
 * Preferences upload payload: CreateSecureString MD5-hashes the salted preferences, user_id and
 * date into s, then DES-encrypts preferences to Base64.
 */
using System;

[Serializable]
public class NetworkSetPreferencesData : NetworkJsonSecured
{
	public string preferences;

	public NetworkSetPreferencesData()
	{
		preferences = "";
	}

	#region implemented abstract members of NetworkJsonSecured

	public override void CreateSecureString ()
	{
		string baseSecureString = "SALT_PREFIX_PLACEHOLDER" + preferences + user_id + date + "SALT_SUFFIX_PLACEHOLDER";
		
		s = HashStringGenerator.GenerateMd5Hash(baseSecureString);

		// Must run after the hash, so that s covers the plain text.
		EncryptPreferences ();
	}

	#endregion

	private void EncryptPreferences ()
	{
		preferences = DES.EncryptToBase64 (preferences, "KEY_HERE");
	}
}
