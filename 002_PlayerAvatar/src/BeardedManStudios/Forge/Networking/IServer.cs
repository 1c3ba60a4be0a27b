/*
 * Server connection control: banned addresses, disconnects, timed bans by network id, committing
 * pending disconnects, and switching new connections on or off.
 */
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public interface IServer
	{
		List<string> BannedAddresses { get; set; }

		void Disconnect(NetworkingPlayer player, bool forced);
		void BanPlayer(ulong networkId, int minutes);
		void CommitDisconnects();

		bool AcceptingConnections { get; }
		void StopAcceptingConnections();
		void StartAcceptingConnections();
	}
}
