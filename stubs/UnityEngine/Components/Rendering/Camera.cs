// Stand-in for UnityEngine.Camera (Unity engine); written from the game's calls.
// Camera.main is the first enabled Camera on an active GameObject tagged "MainCamera"; the
// camera covers the whole screen.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		public float aspect => (float)Screen.width / Screen.height;

		public int pixelWidth => Screen.width;

		public int pixelHeight => Screen.height;
	}
}
