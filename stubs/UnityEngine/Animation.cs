// Stand-in for the Unity engine's legacy animation: Animation (clips by name, play, cross-fade, queue), AnimationState,
// AnimationClip, WrapMode, PlayMode, QueueMode, and AnimationCurve/Keyframe. There is no pose; the clock is real: the
// frame loop (PlayerLoop) advances playing states by Time.deltaTime, and a clip that does not loop stops at its end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 5
	}

	public partial class AnimationClip : Object
	{
		/// <summary>
		/// A plain settable field in this stub, unlike Unity, where AnimationClip.length is
		/// read-only and follows from the clip's own animation data.
		/// </summary>
		public float length;
		public WrapMode wrapMode;

		public AnimationClip() { }
	}

	[Serializable]
	public partial class AnimationState
	{
		[SerializeField] internal string mName;
		[SerializeField] internal AnimationClip mClip;
		internal Animation mOwner;
		internal float mFadeTarget = 1f;
		internal float mFadeSpeed;
		private bool mEnabled;

		public string name { get { return mName; } set { mName = value; } }
		public AnimationClip clip { get { return mClip; } }
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return mClip != null ? mClip.length : 0f; } }

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				mEnabled = value;
				if (value && mOwner != null)
				{
					Animation.sPlaying.Add(mOwner);
				}
			}
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : (mOwner != null ? mOwner.wrapMode : WrapMode.Default);
				return w != WrapMode.Default ? w : (mClip != null ? mClip.wrapMode : WrapMode.Default);
			}
		}

		internal void Stop()
		{
			mEnabled = false;
			time = 0f;
			weight = 0f;
			mFadeSpeed = 0f;
		}

		/// <summary>Moves the clock one step; a clip that plays once stops and rewinds at its end.</summary>
		internal void Advance(float dt)
		{
			time += dt * speed;
			if (mFadeSpeed > 0f)
			{
				weight = Mathf.MoveTowards(weight, mFadeTarget, mFadeSpeed * dt);
				if (weight == mFadeTarget)
				{
					mFadeSpeed = 0f;
					if (mFadeTarget == 0f)
					{
						Stop();
						return;
					}
				}
			}
			WrapMode w = EffectiveWrap;
			if ((w == WrapMode.Default || w == WrapMode.Once) && (speed >= 0f ? time >= length : time <= 0f))
			{
				Stop();
			}
		}
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		/// <summary>Animations with a state enabled, for the frame loop's clock.</summary>
		internal static readonly HashSet<Animation> sPlaying = new HashSet<Animation>();

		public AnimationClip clip;
		public WrapMode wrapMode;
		[SerializeField] private List<AnimationState> mStates = new List<AnimationState>();
		private readonly List<KeyValuePair<string, PlayMode>> mQueue = new List<KeyValuePair<string, PlayMode>>();

		private List<AnimationState> States
		{
			get
			{
				foreach (AnimationState s in mStates)
				{
					s.mOwner = this;
				}
				return mStates;
			}
		}

		public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }

		public bool isPlaying { get { return States.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public int GetClipCount() { return mStates.Count; }
		public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States.Add(new AnimationState { mName = newName, mClip = clip, mOwner = this });
		}

		public void RemoveClip(string clipName) { mStates.RemoveAll(s => s.name == clipName); }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return clip != null && Play(FindName(clip), mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>Plays the state at full weight and stops the others (of its layer); a playing state keeps its time.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState s in States.Where(s => s != state && (mode == PlayMode.StopAll || s.layer == state.layer)))
			{
				s.Stop();
			}
			state.weight = 1f;
			state.mFadeSpeed = 0f;
			state.enabled = true;
			return true;
		}
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

		/// <summary>Fades the state in and the others (of its layer) out over fadeLength; faded-out states stop.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return;
			}
			if (fadeLength <= 0f)
			{
				Play(animation, mode);
				return;
			}
			foreach (AnimationState s in States.Where(s => s != state && s.enabled && (mode == PlayMode.StopAll || s.layer == state.layer)))
			{
				FadeTo(s, 0f, fadeLength);
			}
			if (!state.enabled)
			{
				state.time = 0f;
				state.weight = 0f;
			}
			FadeTo(state, 1f, fadeLength);
			state.enabled = true;
		}

		private static void FadeTo(AnimationState s, float target, float fadeLength)
		{
			s.mFadeTarget = target;
			s.mFadeSpeed = fadeLength > 0f ? 1f / fadeLength : float.MaxValue;
		}

		/// <summary>PlayNow plays at once; CompleteOthers plays when nothing else plays.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return null;
			}
			// Unity plays a queued clip through a new state copied from the named one and returns
			// that copy; this stub plays, queues and returns the named state itself, so a queued
			// play and a running play of one clip share one time and weight.
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				state.time = 0f;
				Play(animation, mode);
			}
			else
			{
				mQueue.Add(new KeyValuePair<string, PlayMode>(animation, mode));
				sPlaying.Add(this);
			}
			return state;
		}

		public void Stop()
		{
			mQueue.Clear();
			foreach (AnimationState s in States)
			{
				s.Stop();
			}
		}

		private string FindName(AnimationClip c)
		{
			AnimationState s = States.FirstOrDefault(st => st.clip == c);
			if (s == null)
			{
				AddClip(c, c.name);
				return c.name;
			}
			return s.name;
		}

		/// <summary>The frame loop's clock: advances the enabled states of live animations on active objects.</summary>
		internal static void Tick(float dt)
		{
			foreach (Animation a in sPlaying.ToArray())
			{
				if (a.mDestroyed || a.gameObject == null || a.gameObject.mDestroyed)
				{
					sPlaying.Remove(a);
					continue;
				}
				if (!a.enabled || !a.gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (AnimationState s in a.States.Where(s => s.enabled).ToArray())
				{
					s.Advance(dt);
				}
				if (!a.isPlaying && a.mQueue.Count > 0)
				{
					KeyValuePair<string, PlayMode> next = a.mQueue[0];
					a.mQueue.RemoveAt(0);
					a.Play(next.Key, next.Value);
				}
				if (!a.isPlaying && a.mQueue.Count == 0)
				{
					sPlaying.Remove(a);
				}
			}
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>A curve of keys, evaluated by cubic Hermite between them and clamped outside.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() : this(new Keyframe[0]) { }

		/// <summary>
		/// Unity curves also carry preWrapMode and postWrapMode, which can loop or ping-pong the
		/// curve past its end keys; this stub has neither and always holds the first or last key's
		/// value there, as Unity does with its default clamp modes.
		/// </summary>
		public float Evaluate(float t)
		{
			if (keys.Length == 0)
			{
				return 0f;
			}
			if (t <= keys[0].time)
			{
				return keys[0].value;
			}
			Keyframe last = keys[keys.Length - 1];
			if (t >= last.time)
			{
				return last.value;
			}
			int i = 1;
			while (keys[i].time < t)
			{
				i++;
			}
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time;
			if (dt <= 0f)
			{
				return b.value;
			}
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return a.value;
			}
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
