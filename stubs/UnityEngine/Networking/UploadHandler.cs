// Stand-in for UnityEngine.Networking.UploadHandler (Unity engine); written from the game's calls.
namespace UnityEngine.Networking
{
	public class UploadHandler
	{
		public byte[] data { get; protected set; }
	}
}
