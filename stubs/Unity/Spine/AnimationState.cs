// Stand-in for the Spine 2.x runtime (spine-csharp): AnimationState with its tracks, TrackEntry,
// Animation, Event and EventData. There is no skeleton data here, so:
// - every animation plays for PlaceholderDuration (1 s) of state time (delta * TimeScale);
// - Start is raised when an entry becomes current, Complete each time it reaches its end (every
//   loop for looping ones), End when it is replaced or cleared; a non-looping entry with nothing
//   queued is cleared once it ends, so GetCurrent then answers null, as in the runtime;
// - custom events (the keys the scripts' handlers switch on, e.g. "shoot_bow", "dead") live in the
//   animation data, which is absent: none is raised unless registered in PlaceholderEvents
//   (animation name -> event names, raised at the start of each play, on its first update, so they
//   come before any animation queued with a short delay takes over). It is empty by default; a host
//   or a test that needs, say, the hero's "shoot" to fire fills it.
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
		internal bool started;
	}

	public class AnimationState
	{
		public const float PlaceholderDuration = 1f;
		public static readonly Dictionary<string, string[]> PlaceholderEvents = new Dictionary<string, string[]>();

		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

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
			if (End != null) End(this, trackIndex);
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index) tracks.Add(null);
			TrackEntry old = tracks[index];
			tracks[index] = entry;
			if (old != null && End != null) End(this, index);
			if (Start != null) Start(this, index);
		}

		// Advances every track by delta (scaled by TimeScale); SkeletonAnimation calls it each frame.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float last = current.time;
				float time = last + delta;
				current.time = time;

				// A play begins on the entry's first update, and again at each loop.
				bool begins = !current.started || (current.loop && System.Math.Ceiling(time / PlaceholderDuration) > System.Math.Ceiling(last / PlaceholderDuration));
				current.started = true;
				string[] names;
				if (begins && Event != null && PlaceholderEvents.TryGetValue(current.animation.name, out names))
				{
					foreach (string n in names)
					{
						Event(this, i, new Spine.Event(new EventData(n)));
						if (tracks[i] != current) break;
					}
					if (tracks[i] != current) continue;
				}

				if (Completed(current.loop, last, time))
				{
					if (Complete != null) Complete(this, i, (int)(time / PlaceholderDuration));
					if (tracks[i] != current) continue;
				}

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

		// Whether the play reached the end of the animation (of a loop, for looping ones) during (last, time].
		static bool Completed(bool loop, float last, float time)
		{
			if (time <= last) return false;
			if (!loop) return last < PlaceholderDuration && time >= PlaceholderDuration;
			return System.Math.Floor(time / PlaceholderDuration) > System.Math.Floor(last / PlaceholderDuration);
		}
	}
}

namespace Spine.Unity
{
	// The scripts import this namespace; the 2.x component types they use are global.
	internal static class NamespaceAnchor { }
}
