// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine); written from the game's calls.
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name => data?.name;

		public GameObject[] GetRootGameObjects()
		{
			SceneData d = data;
			return Host.liveObjects.Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
		}
	}
}
