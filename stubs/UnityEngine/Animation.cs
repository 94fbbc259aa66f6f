// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, WrapMode, PlayMode and QueueMode (Unity 4): clips play for their length in game time and move nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public partial class AnimationClip : Object
	{
		// composers give blank clips a length
		public float length { get; set; }
		public WrapMode wrapMode;
	}

	public partial class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, speed = 1, weight;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0; } }
	}

	public sealed partial class Animation : Behaviour
	{
		AnimationClip _clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		bool autoPlayed;
		List<AnimationState> states = new List<AnimationState>();
		List<string> queue = new List<string>();

		// a copy made by Instantiate gets states of its own
		internal override void EngineCloned()
		{
			states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, speed = s.speed, enabled = s.enabled, time = s.time, weight = s.weight });
			queue = new List<string>(queue);
		}

		public AnimationClip clip
		{
			get { return _clip; }
			set { _clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public bool Play() { return _clip != null && Play(_clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>
		/// mode is ignored here: every other state stops, as with StopAll, while Unity's
		/// StopSameLayer stops only the states on the same layer.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			var st = this[animation];
			if (st == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			autoPlayed = true;
			foreach (var s in states)
				if (s != st) Stop(s);
			queue.Clear();
			st.enabled = true;
			st.weight = 1;
			if (st.length <= 0) Stop(st);
			return true;
		}

		/// <summary>
		/// CrossFade only calls Play here, so the new state starts at once at full weight and the
		/// others stop, whereas Unity blends them over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else this.queue.Add(animation);
			return this[animation];
		}

		void Stop(AnimationState s) { s.enabled = false; s.time = 0; }

		public void Stop() { foreach (var s in states) Stop(s); queue.Clear(); }

		public void Rewind() { foreach (var s in states) s.time = 0; }

		/// <summary>
		/// Does nothing in this stub; Unity applies the current state times to the object at once.
		/// </summary>
		public void Sample() { }

		internal override void EngineUpdate()
		{
			if (!enabled) return;
			if (!autoPlayed) {
				autoPlayed = true;
				if (playAutomatically && _clip != null) Play();
			}
			foreach (var s in states) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.length <= 0 || (s.time >= s.length && (mode == WrapMode.Once || mode == WrapMode.Default))) Stop(s);
				else if (mode == WrapMode.ClampForever && s.time > s.length) s.time = s.length;
			}
			if (queue.Count > 0 && !isPlaying) {
				var next = queue[0];
				queue.RemoveAt(0);
				var rest = new List<string>(queue);
				Play(next);
				queue.AddRange(rest);
			}
		}
	}
}
