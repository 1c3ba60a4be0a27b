/*
 * Builds network objects from a received frame and delivers each one through a callback instead of
 * a return value.
 */
using System;
using BeardedManStudios.Forge.Networking.Frame;

namespace BeardedManStudios.Forge.Networking
{
	public interface INetworkObjectFactory
	{
		// This will make a new object during networking
		void NetworkCreateObject(NetWorker networker, int identity, uint id, FrameStream frame, Action<NetworkObject> callback);
	}
}
