using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named clips on the Animation of its object, or on jointAnimation once that is handed over. It keeps the
/// current clip's time itself, so IsDone and currAnimNormalizedTime hold at the end of a clip that plays once, and it
/// falls back to the base animation when such a clip ends if revertToBaseAnimation is set.
/// </summary>
public class TaggedAnimPlayer : MonoBehaviour
{
	public Animation jointAnimation;
	public bool revertToBaseAnimation = true;
	public float defaultBlendSpeed = 0.0f;

	private string mCurrAnim = string.Empty;
	private string mBaseAnim = string.Empty;
	private float mCurrAnimTime;
	private float mCurrAnimSpeed = 1.0f;
	private bool mDone = true;

	public bool autoReturnToBaseAnim
	{
		get { return revertToBaseAnimation; }
		set { revertToBaseAnimation = value; }
	}

	public string currAnim
	{
		get { return mCurrAnim; }
	}

	/// <summary>
	/// Seconds into the current clip.
	/// </summary>
	public float currAnimTime
	{
		get { return mCurrAnimTime; }
		set
		{
			mCurrAnimTime = value;
			AnimationState state = this[mCurrAnim];
			if (state != null)
			{
				state.time = value;
			}
		}
	}

	public float currAnimSpeed
	{
		get { return mCurrAnimSpeed; }
		set
		{
			mCurrAnimSpeed = value;
			AnimationState state = this[mCurrAnim];
			if (state != null)
			{
				state.speed = value;
			}
		}
	}

	/// <summary>
	/// 0 at the start of the current clip and 1 at its end; a looping clip wraps.
	/// </summary>
	public float currAnimNormalizedTime
	{
		get
		{
			AnimationState state = this[mCurrAnim];
			if (state == null || state.length <= 0.0f)
			{
				return 1.0f;
			}
			return IsLooping(state) ? Mathf.Repeat(mCurrAnimTime, state.length) / state.length : Mathf.Clamp01(mCurrAnimTime / state.length);
		}
	}

	private Animation Player
	{
		get { return jointAnimation != null ? jointAnimation : GetComponent<Animation>(); }
	}

	public AnimationState this[string strAnimName]
	{
		get { return GetAnimationStateByName(strAnimName); }
	}

	public AnimationState GetAnimationStateByName(string strAnimName)
	{
		Animation player = Player;
		if (player == null || string.IsNullOrEmpty(strAnimName))
		{
			return null;
		}
		return player[strAnimName];
	}

	public List<string> GetAnimationNames()
	{
		List<string> names = new List<string>();
		Animation player = Player;
		if (player != null)
		{
			foreach (AnimationState state in player)
			{
				names.Add(state.name);
			}
		}
		return names;
	}

	public void SetBaseAnim(string strAnimName)
	{
		mBaseAnim = strAnimName;
	}

	public bool PlayAnim(string strAnimName)
	{
		return PlayAnim(strAnimName, defaultBlendSpeed);
	}

	public bool PlayAnim(string strAnimName, float fBlendSpeed)
	{
		return PlayAnim(strAnimName, fBlendSpeed, WrapMode.Default);
	}

	/// <summary>
	/// Starts the clip from its beginning at currAnimSpeed; false when the clip is not loaded.
	/// </summary>
	public bool PlayAnim(string strAnimName, float fBlendSpeed, WrapMode wrapMode)
	{
		AnimationState state = this[strAnimName];
		if (state == null)
		{
			return false;
		}
		if (wrapMode != WrapMode.Default)
		{
			state.wrapMode = wrapMode;
		}
		state.time = 0.0f;
		state.speed = mCurrAnimSpeed;
		if (fBlendSpeed > 0.0f)
		{
			Player.CrossFade(strAnimName, fBlendSpeed);
		}
		else
		{
			Player.Play(strAnimName);
		}
		mCurrAnim = strAnimName;
		mCurrAnimTime = 0.0f;
		mDone = false;
		return true;
	}

	/// <summary>
	/// True when the current clip plays once and has reached its end, or when nothing has been played.
	/// </summary>
	public bool IsDone()
	{
		AnimationState state = this[mCurrAnim];
		return mDone || state == null || (!IsLooping(state) && mCurrAnimTime >= state.length);
	}

	public bool IsPlaying(string strAnimName)
	{
		Animation player = Player;
		return player != null && player.IsPlaying(strAnimName);
	}

	public void SetTime(float fTime)
	{
		currAnimTime = fTime;
	}

	/// <summary>
	/// The state's wrap mode, else its Animation's, else its clip's.
	/// </summary>
	private bool IsLooping(AnimationState state)
	{
		WrapMode wrapMode = state.wrapMode != WrapMode.Default ? state.wrapMode : Player.wrapMode;
		if (wrapMode == WrapMode.Default && state.clip != null)
		{
			wrapMode = state.clip.wrapMode;
		}
		return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
	}

	private void Update()
	{
		AnimationState state = this[mCurrAnim];
		if (mDone || state == null)
		{
			return;
		}
		mCurrAnimTime += Time.deltaTime * mCurrAnimSpeed;
		if (!IsLooping(state) && mCurrAnimTime >= state.length)
		{
			mCurrAnimTime = state.length;
			mDone = true;
			if (revertToBaseAnimation && mBaseAnim != mCurrAnim && this[mBaseAnim] != null)
			{
				this[mBaseAnim].speed = 1.0f;
				Player.Play(mBaseAnim);
			}
		}
	}
}
