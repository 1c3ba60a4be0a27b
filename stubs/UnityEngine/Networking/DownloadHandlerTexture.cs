// Stand-in for UnityEngine.Networking.DownloadHandlerTexture (Unity engine); written from the game's calls.
// The downloaded image becomes a blank placeholder Texture2D of the PNG's size (1x1 for other data),
// made on first use, on the game's thread.
using System;
using System.Buffers.Binary;

namespace UnityEngine.Networking
{
	public class DownloadHandlerTexture : DownloadHandler
	{
		Texture2D made;

		public Texture2D texture
		{
			get
			{
				if (made == null && data != null)
				{
					bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
					made = new Texture2D(png ? BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)) : 1, png ? BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)) : 1);
				}
				return made;
			}
		}

		public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;
	}
}
