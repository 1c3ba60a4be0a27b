/*
 * Set up either from an existing NetworkObject or from a NetWorker plus optional metadata.
 */
using BeardedManStudios.Forge.Networking;

namespace BeardedManStudios.Forge.Networking
{
	public interface INetworkBehavior
	{
		void Initialize(NetworkObject obj);
		void Initialize(NetWorker networker, byte[] metadata = null);
	}
}
