// Stand-in for UnityEngine.ParticleSystem, ParticleEmitter and ParticleRenderer (Unity 4): they keep their settings and emit nothing.
namespace UnityEngine
{
	public sealed partial class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startLifetime = 5, emissionRate = 10, duration = 5, playbackSpeed = 1, time;
		public bool loop = true, playOnAwake = true;
		// emitting; seconds the last particles still live; stopped by a call
		bool playing, awoken, stopped;
		float rest;

		public bool isPlaying { get { return playing || (rest > 0 && !stopped); } }
		public bool IsAlive() { return playing || rest > 0; }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!playing) time = 0;
			awoken = playing = true;
			stopped = false;
			if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			if (playing) rest = startLifetime;
			playing = false;
			stopped = true;
			if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
		}

		public void Clear() { rest = 0; }
		/// <summary>
		/// count is ignored: the system only counts as alive for startLifetime seconds, where Unity
		/// emits that many particles.
		/// </summary>
		public void Emit(int count) { rest = startLifetime; }

		internal override void EngineUpdate()
		{
			if (!awoken) {
				awoken = true;
				if (playOnAwake) Play(false);
			}
			float dt = Time.deltaTime * playbackSpeed;
			if (!playing) rest -= dt;
			else if (!loop && (time += dt) >= duration) {
				playing = false;
				rest = startLifetime;
			}
		}
	}

	// legacy particles: alive while emitting and for maxEnergy seconds after (counted as one)
	public partial class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float maxEnergy = 3;
		public Vector3 worldVelocity;
		float rest;

		public int particleCount { get { return rest > 0 ? 1 : 0; } }
		public void Emit() { rest = maxEnergy; }
		/// <summary>
		/// count is ignored here as well, where Unity emits that many particles.
		/// </summary>
		public void Emit(int count) { rest = maxEnergy; }
		public void ClearParticles() { rest = 0; }

		internal override void EngineUpdate()
		{
			if (enabled && emit) rest = maxEnergy;
			else if (enabled) rest -= Time.deltaTime;
		}
	}

	public sealed partial class ParticleRenderer : Renderer
	{
	}
}
