// Stand-in for BeardedManStudios.Forge.Networking.NetWorker (Forge networking); only named by the game's
// interfaces, never used.
namespace BeardedManStudios.Forge.Networking
{
	public class NetWorker
	{
	}
}
