// Stand-in for UnityEngine.SceneManagement.LoadSceneMode (Unity engine); written from the game's calls.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}
}
