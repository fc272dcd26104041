// Stand-in for the Unity engine's particles and audio as plain data holders (nothing is drawn or heard):
// ParticleSystem, ParticleEmitter, AudioSource, AudioClip.
namespace UnityEngine
{
	/// <summary>A particle system that shows nothing: it never has particles alive, so it is never playing.</summary>
	public class ParticleSystem : Component
	{

		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public void Stop(bool withChildren) { }
		public void Clear() { }
	}

	/// <summary>The legacy emitter, as a data holder: no particles are alive.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public int particleCount { get { return 0; } }
		public void ClearParticles() { }
		public void Emit() { }
	}
}
