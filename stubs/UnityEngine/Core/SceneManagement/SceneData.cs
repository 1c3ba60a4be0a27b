// Part of the Unity engine stand-in: what one loaded scene is (Scene is a handle to it).
namespace UnityEngine.SceneManagement
{
	internal sealed class SceneData
	{
		internal readonly string name;

		internal SceneData(string name) { this.name = name; }
	}
}
