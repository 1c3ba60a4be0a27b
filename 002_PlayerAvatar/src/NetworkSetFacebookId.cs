/// <summary>
/// Payload adding a facebook_id string to the NetworkJson base fields.
/// </summary>
public class NetworkSetFacebookId : NetworkJson
{
	public string facebook_id;
}
