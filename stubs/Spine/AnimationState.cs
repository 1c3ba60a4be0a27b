// Stand-in for Spine.AnimationState (Spine runtime); written from the game's calls. Clips carry no
// keys here, only a length: DefaultClipLength.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		const float DefaultClipLength = 0.5f;

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public float TimeScale { get; set; } = 1;

		// Raised each time a looping clip wraps, and once when a non-looping clip reaches its end.
		public event TrackEntryDelegate Complete;

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		// Replaces the track's entry and drops anything queued after it.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			return tracks[trackIndex] = NewEntry(animationName, loop);
		}

		// Queues after the last entry of the track. A positive delay counts on the previous entry's
		// track time from its start; zero or less counts from its end.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
				return SetAnimation(trackIndex, animationName, loop);
			while (last.Next != null)
				last = last.Next;
			float duration = last.Animation.Duration;
			if (delay <= 0)
				delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
			TrackEntry entry = NewEntry(animationName, loop);
			entry.Delay = delay;
			return last.Next = entry;
		}

		static TrackEntry NewEntry(string animationName, bool loop)
		{
			return new TrackEntry(new Animation(animationName, DefaultClipLength), loop);
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
					continue;
				float before = entry.TrackTime, duration = entry.Animation.Duration;
				entry.TrackTime += delta;
				bool completed = entry.Loop
					? (int)(entry.TrackTime / duration) > (int)(before / duration)
					: before < duration && entry.TrackTime >= duration;
				TrackEntry next = entry.Next;
				if (next != null && entry.TrackTime >= next.Delay)
				{
					next.TrackTime = entry.TrackTime - next.Delay;
					tracks[i] = next;
				}
				if (completed && Complete != null)
					Complete(entry);
			}
		}
	}
}
