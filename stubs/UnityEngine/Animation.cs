// Engine stand-in (Unity 3.x/4.x, headless): legacy Animation with clips, states, queueing and events; poses are not computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public int intParameter;
		public float floatParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		List<AnimationEvent> m_events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); m_events.Sort((a, b) => a.time.CompareTo(b.time)); }
		internal List<AnimationEvent> eventList { get { return m_events; } }
		internal override Object CloneAsset()
		{
			var c = (AnimationClip)MemberwiseClone();
			c.m_events = new List<AnimationEvent>(m_events);
			return c;
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;
		public bool enabled;
		public int layer;
		public float length { get { return clip != null ? clip.length : 0f; } }
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		// Serialized part (copied by Instantiate); the states are rebuilt from the clips.
		List<AnimationClip> m_clips = new List<AnimationClip>();
		AnimationClip m_clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		List<AnimationState> m_playingClones = new List<AnimationState>(), m_queue = new List<AnimationState>();

		public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_clip != null && !m_clips.Contains(m_clip)) m_clips.Add(m_clip);
				foreach (AnimationClip c in m_clips)
					if (c != null && !m_states.ContainsKey(c.name)) m_states[c.name] = new AnimationState(c, c.name);
				return m_states;
			}
		}
		IEnumerable<AnimationState> All() { return States.Values.Concat(m_playingClones).ToList(); }

		public AnimationState this[string name]
		{
			get { AnimationState s; return name != null && States.TryGetValue(name, out s) ? s : null; }
		}
		public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip.name != newName) { clip = (AnimationClip)clip.CloneAsset(); clip.name = newName; }
			m_clips.RemoveAll(c => c.name == newName);
			m_states.Remove(newName);
			m_clips.Add(clip);
		}
		public AnimationClip GetClip(string name) { return m_clips.FirstOrDefault(c => c.name == name); }
		public void RemoveClip(string name) { Stop(name); m_clips.RemoveAll(c => c.name == name); m_states.Remove(name); }

		public bool isPlaying { get { return All().Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return All().Any(s => s.enabled && (s.name == name || s.clip.name == name)); }

		public bool Play() { return m_clip != null && Play(m_clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// An already playing state is not rewound (as in Unity); a stopped one starts from its time (0 after Stop).
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in All())
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
			m_queue.Clear();
			s.enabled = true;
			return true;
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState src = this[animation];
			if (src == null) return null;
			var q = new AnimationState(src.clip, animation + " - Queued Clone") { wrapMode = src.wrapMode, speed = src.speed, layer = src.layer };
			if (queue == QueueMode.PlayNow || !isPlaying) StartClone(q);
			else m_queue.Add(q);
			return q;
		}
		void StartClone(AnimationState q) { m_playingClones.Add(q); q.enabled = true; }
		public void Stop()
		{
			foreach (AnimationState s in All()) StopState(s);
			m_queue.Clear();
		}
		public void Stop(string name)
		{
			foreach (AnimationState s in All()) if (s.name == name) StopState(s);
		}
		void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			m_playingClones.Remove(s);
		}
		/// <summary>
		/// Does nothing here; Unity's Sample applies the poses of the current animation states to
		/// the object at once.
		/// </summary>
		public void Sample() { }

		internal override void EngineEnable()
		{
			if (playAutomatically && m_clip != null) Play();
		}

		WrapMode EffectiveWrapMode(AnimationState s)
		{
			if (s.wrapMode != WrapMode.Default) return s.wrapMode;
			return wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
		}

		// Called by the frame loop after Update and coroutines.
		internal void Tick(float dt)
		{
			foreach (AnimationState s in All())
			{
				if (!s.enabled) continue;
				float prev = s.time, next = prev + dt * s.speed, len = s.length;
				s.time = next;
				WrapMode wm = EffectiveWrapMode(s);
				if (wm == WrapMode.Loop || wm == WrapMode.PingPong)
				{
					if (len <= 0f) continue;
					double start = Math.Floor(prev / len) * len;
					for (int i = 0; start < next && i < 100; start += len, i++)
						Fire(s, (float)(Math.Max(prev, start) - start), (float)(Math.Min(next, start + len) - start), false);
				}
				else if (wm == WrapMode.ClampForever)
				{
					if (prev < len || len <= 0f) Fire(s, prev, Math.Min(next, len), next >= len);
				}
				else if (next >= len)
				{
					Fire(s, prev, len, true);
					if (s.enabled && s.time >= len) Finish(s);
				}
				else Fire(s, prev, next, false);
			}
		}
		void Fire(AnimationState s, float from, float to, bool includeEnd)
		{
			foreach (AnimationEvent ev in s.clip.eventList.ToArray())
				if (ev.time >= from && (ev.time < to || (includeEnd && ev.time <= to)) && !destroyed)
					Engine.Message(new[] { gameObject }, ev.functionName, ev, SendMessageOptions.RequireReceiver);
		}
		void Finish(AnimationState s)
		{
			StopState(s);
			if (m_queue.Count > 0 && !isPlaying)
			{
				AnimationState q = m_queue[0];
				m_queue.RemoveAt(0);
				StartClone(q);
			}
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear between its keys; past the last key it holds, or repeats when postWrapMode is Loop.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public WrapMode postWrapMode = WrapMode.Clamp;
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// A key at a time already present is added again beside it, and the first index with that
		/// time is returned; Unity adds nothing in that case and returns -1.
		/// </summary>
		public int AddKey(float time, float value)
		{
			keys = keys.Concat(new[] { new Keyframe(time, value) }).OrderBy(k => k.time).ToArray();
			return Array.FindIndex(keys, k => k.time == time);
		}
		/// <summary>
		/// Unity interpolates between keys along a Hermite curve built from each key's tangents,
		/// which Keyframe here does not carry, so only straight-line curves give the same values;
		/// before the first key this always holds the first value, while Unity applies preWrapMode.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			Keyframe first = keys[0], last = keys[keys.Length - 1];
			if (postWrapMode == WrapMode.Loop && last.time > first.time && time > last.time)
				time = first.time + (time - first.time) % (last.time - first.time);
			if (postWrapMode == WrapMode.PingPong && last.time > first.time && time > last.time)
				time = last.time - Math.Abs((time - first.time) % (2 * (last.time - first.time)) - (last.time - first.time));
			if (time <= first.time) return first.value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return last.value;
		}
	}
}
