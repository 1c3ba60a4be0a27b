// Stand-in for UnityEngine.Networking.UnityWebRequestTexture (Unity engine); written from the game's calls.
namespace UnityEngine.Networking
{
	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
	}
}
