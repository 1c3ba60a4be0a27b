// Stand-in for Spine.TrackEntry (Spine runtime); written from the game's calls.
namespace Spine
{
	public class TrackEntry
	{
		internal TrackEntry Next;
		internal float Delay;

		public TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
		}

		public Animation Animation { get; }
		public bool Loop { get; set; }
		public float TrackTime { get; set; }
	}
}
