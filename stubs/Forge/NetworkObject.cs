// Stand-in for BeardedManStudios.Forge.Networking.NetworkObject (Forge networking); only named by the game's
// interfaces, never used.
namespace BeardedManStudios.Forge.Networking
{
	public class NetworkObject
	{
	}
}
