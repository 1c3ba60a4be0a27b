// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine); written from the game's calls.
// Holds the body of the reply.
namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; }
		public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
	}
}
