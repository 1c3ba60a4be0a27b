// Stand-in for UnityEngine.KeyCode (Unity engine); written from the game's calls (Unity's numbering).
namespace UnityEngine
{
	public enum KeyCode
	{
		Tab = 9,
		Escape = 27,
		Space = 32,
		LeftBracket = 91,
		RightBracket = 93,
		A = 97,
		D = 100,
		I = 105,
		J = 106,
		K = 107,
		M = 109,
		U = 117,
		Y = 121,
		Keypad9 = 265,
		UpArrow = 273,
		RightArrow = 275,
		LeftArrow = 276
	}
}
