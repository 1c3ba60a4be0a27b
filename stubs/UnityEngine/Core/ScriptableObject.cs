// Stand-in for UnityEngine.ScriptableObject (Unity engine); written from the game's calls. Loaded by Resources from JSON.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
