/*
 * Progress upload payload: CreateSecureString MD5-hashes the salted progress, user_id and date
 * into s, and progress itself stays plain text.
 */
using System;

[Serializable]
public class NetworkSetProgressData : NetworkJsonSecured
{
	public string progress;

	public NetworkSetProgressData()
	{
		progress = "";
	}

	#region implemented abstract members of NetworkJsonSecured

	public override void CreateSecureString ()
	{
		string baseSecureString = "SALT_PREFIX_PLACEHOLDER" + progress + user_id + date + "SALT_SUFFIX_PLACEHOLDER";

		s = HashStringGenerator.GenerateMd5Hash(baseSecureString);
	}

	#endregion
}
