// Stand-in for the Unity engine's particles, lights, projectors and audio as plain data holders (nothing is drawn or
// heard): ParticleSystem, ParticleEmitter, Light, Projector, AudioSource, AudioClip.
namespace UnityEngine
{
	/// <summary>A particle system that shows nothing: it never has particles alive, so it is never playing.</summary>
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;

		public bool isPlaying { get { return false; } }
		public bool isStopped { get { return true; } }
		public int particleCount { get { return 0; } }
		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop() { }
		public void Stop(bool withChildren) { }
		public void Clear() { }
		public void Emit(int count) { }
	}

	/// <summary>The legacy emitter, as a data holder: no particles are alive.</summary>
	public class ParticleEmitter : Component
	{
		[SerializeField] private bool mEnabled = true;
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public int particleCount { get { return 0; } }
		public void ClearParticles() { }
		public void Emit() { }
		public void Emit(int count) { }
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public int cullingMask = -1;
	}

	public class Projector : Behaviour
	{
		public Material material;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public bool orthographic;
		public float orthographicSize = 10f;
		public int ignoreLayers;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>A source that plays silently: isPlaying holds for the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		private float mEndsAt = -1f;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		public bool isPlaying { get { return clip != null && (loop ? mEndsAt >= 0f : Time.time < mEndsAt); } }
		public void Play() { mEndsAt = clip != null ? Time.time + clip.length : -1f; }
		public void Stop() { mEndsAt = -1f; }
		public void Pause() { mEndsAt = -1f; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
	}
}
