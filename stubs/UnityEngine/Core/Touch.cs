// Stand-in for UnityEngine.Touch (Unity engine); written from the game's calls. A test builds these for Input.SetTouches.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
}
