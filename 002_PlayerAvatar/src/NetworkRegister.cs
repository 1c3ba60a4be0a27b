/// <summary>
/// Register request payload with no fields beyond its NetworkJson base.
/// </summary>
public class NetworkRegister : NetworkJson
{
}
