// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine); written from the game's calls.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state) => this.state = state ?? "";

		public bool IsName(string name) => name == state || name.EndsWith("." + state) && state != "";
	}
}
