/*
 * Wraps one comic strip: a root object whose child TaggedAnimPlayer plays a named animation, plus
 * an optional sound theme player created as a child of the root. The constructor leaves the player
 * inactive at speed zero. Spawn activates it at the camera's position, starts the animation and
 * sound, and announces OnStart through the game event broker. OnUpdate must be called regularly to
 * time one-shot strips, which call Stop when the clip length is reached. Stop hides the strip and
 * announces OnEnd, and Shutdown destroys the root.
 */
using UnityEngine;



public class ComicStrip
{
	public ComicStripSchema Data;


	public ComicStrip( string strComicStripEventName, string strTableName, ComicStripSchema data, GameObject obj, string strAnimName )
	{
		mEvent			= strComicStripEventName;
		mstrTableName	= strTableName;
		Data			= data;
		mGameObject		= obj;

		// If either is missing, no animation player is found. IsActive is then false, Spawn and
		// OnUpdate return at once, and the Pause getter reports false.
		if( mGameObject == null || Data == null )
			return;

		if( !string.IsNullOrEmpty( data.soundTheme.Key ) )
		{
			GameObject go = new GameObject( "ComicStripSoundThemePlayer_" + strComicStripEventName );
			go.transform.parent = obj.transform;
			mSoundThemePlayer = go.AddComponent(typeof(LantanoSoundThemePlayer)) as LantanoSoundThemePlayer;
			// The sound player waits to be triggered from code; Spawn does that with
			// Data.soundEventName.
			mSoundThemePlayer.PlayLoadedEventOn = LantanoSoundThemePlayer.PlayOnEventEnum.CodeTriggered;
			mSoundThemePlayer.soundThemeKey = Data.soundTheme;

			SingletonSpawningMonoBehaviour<USoundThemeManager>.Instance.GetSoundTheme( Data.soundTheme );
		}

		mstrAnimName	= strAnimName;
		
		mAnimPlayer 	= mGameObject.GetComponentInChildren<TaggedAnimPlayer>();
		// Speed zero and an inactive object keep the strip hidden and still until Spawn.
		mAnimPlayer.currAnimSpeed = 0f;
		mAnimPlayer.gameObject.SetActive(false);

		// One entry per phase: Intro, Loop and Outro.
		animData = new ComicStripAnimData[3];
		animData[0] = new ComicStripAnimData( ComicStripAnimData.AnimType.Intro,	Data.IntroAnimation,	mAnimPlayer );
		animData[1] = new ComicStripAnimData( ComicStripAnimData.AnimType.Loop,		Data.LoopAnimation,		mAnimPlayer );
		animData[2] = new ComicStripAnimData( ComicStripAnimData.AnimType.Outro,	Data.OutroAnimation,	mAnimPlayer );
	}


	public bool IsActive
	{
		get
		{
			if( mAnimPlayer == null )
				return false;
			
			return mAnimPlayer.gameObject.activeInHierarchy;
		}
	}


	public GameObject GameObject
	{
		get
		{
			if( mAnimPlayer == null )
				return null;
			
			return mAnimPlayer.gameObject;
		}
	}


	public bool Pause
	{
		get
		{
			if( mAnimPlayer == null )
				mbPaused = false;

			return mbPaused;
		}

		set	
		{
			mbPaused = value;

			// Pausing works through the animation speed. OnUpdate also multiplies that speed into
			// the one-shot timer, so a paused strip neither animates nor times out.
			if( mbPaused )
				mAnimPlayer.currAnimSpeed = 0f;
			else
				mAnimPlayer.currAnimSpeed = 1f;
		}
	}


	public void Shutdown()
	{
		if( mGameObject == null )
			return;

		if( mSoundThemePlayer != null )
		{
			mSoundThemePlayer = null;
		}

		// Destroying the root also destroys the sound player child. Stop is not called here, so no
		// OnEnd event is sent.
		Object.Destroy( mGameObject );
		mGameObject = null;
	}
	
	
	public void Spawn( Camera camera )
	{
		if( mAnimPlayer == null || string.IsNullOrEmpty( mstrAnimName ) )
			return;
		
		if( camera == null )
			return;
		
		mAnimPlayer.gameObject.SetActive( true );
		mAnimPlayer.currAnimSpeed = 1f;
		
		mAnimPlayer.gameObject.transform.position = camera.transform.position;
		mAnimPlayer.PlayAnim( mstrAnimName );
		
		AnimationState animationState = mAnimPlayer.GetAnimationStateByName( mstrAnimName );
		// The clip length bounds the one-shot timer in OnUpdate.
		mfAnimationMaxTime = animationState.length;
		mfAnimationTimer = 0f;

		// Sound plays only when both the theme key and the event name key are set.
		if( !string.IsNullOrEmpty( Data.soundTheme.Key ) && !string.IsNullOrEmpty( Data.soundEventName.Key ) )
		{
			if( camera != null )
				mSoundThemePlayer.transform.position = camera.transform.position;

			mSoundThemePlayer.PlaySoundEvent( Data.soundEventName.Key, Data.soundTheme );
		}
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( mAnimPlayer.gameObject, new ComicStripEventData( mstrTableName, mEvent, ComicStripEventData.Context.OnStart ) );
	}
	
	
	public void OnUpdate()
	{
		if( mAnimPlayer == null )
			return;
		
		if( !IsActive )
			return;
		
		// Looping strips are never stopped here; they stay visible until Stop is called.
		if( Data.IsOneShot )
		{
			if( mfAnimationTimer >= mfAnimationMaxTime )
			{
				Stop();
				return;
			}
			
			// For example, at a delta of 0.02 and speed 1 the timer gains 0.02 per call, so a
			// 2-second clip stops after about 100 calls. At speed 0 it never advances.
			mfAnimationTimer += GameTimeManager.GetGlobalDeltaTime() * mAnimPlayer.currAnimSpeed;
		}
	}


	public float GetAnimationTime()
	{
		return mfAnimationTimer;
	}


	public void Stop()
	{
		if( !IsActive )
			return;

		if( Data.StopSoundWhenComicStripIsHidden && mSoundThemePlayer != null )
		{
			mSoundThemePlayer.StopPlayingSoundEventSingleOccurrence( Data.soundEventName.Key );
		}

		mAnimPlayer.gameObject.SetActive( false );
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( mAnimPlayer.gameObject, new ComicStripEventData( mstrTableName, mEvent, ComicStripEventData.Context.OnEnd ) );
	}
	
	
	protected GameObject mGameObject;
	protected string mEvent;
	private bool mbPaused;
	
	protected TaggedAnimPlayer mAnimPlayer;
	protected float mfAnimationMaxTime;
	protected float mfAnimationTimer;
	
	protected string mstrTableName = string.Empty;
	protected string mstrAnimName = string.Empty;
	
	protected ComicStripAnimData[] animData;
	
	protected LantanoSoundThemePlayer mSoundThemePlayer;
	
	public class ComicStripAnimData
	{
		// THERE SHOULD'T BE A LOT OF COMPLEX STUFFS IN HERE!
		// IF THERE IS PLEASE ADD THEM AS COMPONENTS TO THE GameObject!!
		public enum AnimType
		{
			None, Intro, Loop, Outro,
		}
		public string strAnimName;
		public float fMaxTime;
		public float fTime;
		public AnimType animType;
		
		public ComicStripAnimData( AnimType animType, string strAnimName, TaggedAnimPlayer animPlayer )
		{
			this.animType = animType;
			this.strAnimName = strAnimName;
			
			// An empty name marks the phase None, leaves fMaxTime and fTime at zero and skips the
			// animation lookup.
			if( string.IsNullOrEmpty( strAnimName ) )
			{
				this.animType = AnimType.None;
				return;
			}
			
			AnimationState animationState = animPlayer.GetAnimationStateByName( strAnimName );
			fMaxTime = animationState.length;
			fTime = 0;
		}
	};
};
