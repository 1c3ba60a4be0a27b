// Stand-in for UnityEngine.Networking.DownloadHandlerBuffer (Unity engine); written from the game's calls.
namespace UnityEngine.Networking
{
	public class DownloadHandlerBuffer : DownloadHandler
	{
	}
}
