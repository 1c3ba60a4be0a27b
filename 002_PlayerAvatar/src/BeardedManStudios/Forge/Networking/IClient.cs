/*
 * Client-side view that exposes the server as a NetworkingPlayer.
 */
namespace BeardedManStudios.Forge.Networking
{
	public interface IClient
	{
		NetworkingPlayer Server { get; }
	}
}
