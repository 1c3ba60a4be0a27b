// Stand-in for UnityEngine.SystemLanguage (Unity engine); written from the game's calls (Unity's numbering).
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		Japanese = 23,
		Polish = 27,
		Portuguese = 28,
		Russian = 30,
		Turkish = 37,
		Unknown = 42
	}
}
