// Stand-in for Spine.Animation (Spine runtime); written from the game's calls.
namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; }
		public float Duration { get; }
	}
}
