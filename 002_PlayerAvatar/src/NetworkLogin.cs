/// <summary>
/// Login request payload with no fields beyond its NetworkJson base.
/// </summary>
public class NetworkLogin : NetworkJson
{
}
