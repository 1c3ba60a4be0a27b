// Stand-in for UnityEngine.Networking.UploadHandlerRaw (Unity engine); written from the game's calls.
namespace UnityEngine.Networking
{
	public class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}
}
