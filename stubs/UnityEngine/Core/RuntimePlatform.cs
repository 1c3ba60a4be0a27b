// Stand-in for UnityEngine.RuntimePlatform (Unity engine); written from the game's calls (Unity's numbering).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}
}
