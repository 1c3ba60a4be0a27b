/*
 * Holds a lobby player's name, network id, avatar id and team id as plain settable properties,
 * meeting the mock player contract, and adds a Created flag that the interface does not require.
 */
using UnityEngine;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity.Lobby;

namespace BeardedManStudios.Forge.Networking.Unity.Lobby
{
	public class LobbyPlayer : IClientMockPlayer
	{
		string _name;
		uint _networkID;
		int _avatarID;
		int _teamID;
		bool _created;

		public string Name { get { return _name; } set { _name = value; } }
		public uint NetworkId { get { return _networkID; } set { _networkID = value; } }
		public int AvatarID { get { return _avatarID; } set { _avatarID = value; } }
		public int TeamID { get { return _teamID; } set { _teamID = value; } }
		public bool Created { get { return _created; } set { _created = value; } }
	}
}
