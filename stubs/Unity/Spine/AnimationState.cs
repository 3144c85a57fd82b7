// Stand-in for the Spine 2.x runtime (spine-csharp): AnimationState with its tracks, TrackEntry,
// Animation, Event and EventData. There is no skeleton data here, so:
// - every animation plays for PlaceholderDuration (1 s) of state time (delta * TimeScale); a
//   non-looping entry with nothing queued is cleared once it ends, so GetCurrent then answers null,
//   as in the runtime;
// - custom events (the keys the scripts' handlers switch on, e.g. "shoot_bow", "dead") live in the
//   animation data, which is absent: none is raised.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string name;
		public Animation(string name) { this.name = name; }
	}

	public class EventData
	{
		public string name;
		public EventData(string name) { this.name = name; }
	}

	public class Event
	{
		public EventData Data { get; private set; }
		public Event(EventData data) { Data = data; }
		public override string ToString() { return Data.name; }
	}

	public class TrackEntry
	{
		public Animation animation;
		internal bool loop;
		internal float delay;
		internal float time;
		internal TrackEntry next;
	}

	public class AnimationState
	{
		public const float PlaceholderDuration = 1f;

		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
#pragma warning disable 67 // the event keys are in the animation data, which is absent
		public event EventDelegate Event;
#pragma warning restore 67

		public float TimeScale = 1f;

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		// Replaces the track's entry and drops what was queued after it.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry { animation = new Animation(animationName), loop = loop };
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// Queues after the last entry of the track; delay counts from that entry's start, and a delay
		// <= 0 counts from its end. On an empty track the entry starts at once.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry { animation = new Animation(animationName), loop = loop };
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null) last = last.next;
			last.next = entry;
			entry.delay = delay <= 0f ? delay + PlaceholderDuration : delay;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null) return;
			tracks[trackIndex] = null;
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index) tracks.Add(null);
			tracks[index] = entry;
		}

		// Advances every track by delta (scaled by TimeScale); SkeletonAnimation calls it each frame.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float time = current.time + delta;
				current.time = time;
				TrackEntry next = current.next;
				if (next != null)
				{
					if (time >= next.delay)
					{
						next.time = time - next.delay;
						SetCurrent(i, next);
					}
				}
				else if (!current.loop && time >= PlaceholderDuration)
				{
					ClearTrack(i);
				}
			}
		}
	}
}

namespace Spine.Unity
{
	// The scripts import this namespace; the 2.x component types they use are global.
	internal static class NamespaceAnchor { }
}
