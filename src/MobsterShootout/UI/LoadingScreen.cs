using UnityEngine;
using System.Collections;

namespace MobsterShootout.UI
{
	public class LoadingScreen : SingletonMonoBehaviour<LoadingScreen>, IGluiActionHandler
	{
		public const string UnloadEnvironmentKey = "UNLOAD";
		
		public const string BeginFadeOutAction = "LOADING_SCREEN_BEGIN_FADE_OUT";
		public const string FadeOutCompleteAction = "LOADING_SCREEN_FADE_OUT_COMPLETE";

		public const string EnvironmentToLoadKey = "EnvironmentLoader.EnvironmentToLoad";
		public const string NextActionKey = "EnvironmentLoader.NextAction";

		private const int EXCLUSIVE_INPUT_LEVEL = 100;// basically this is for when we enable boot type things and exclusive input will render everything below it hidden

		public enum LoadStatus {
			Starting,
			UnloadingCurrentLevel,
			UnloadedCurrentLevel,
			LoadingShootout,
			LoadedShootout,
			Done,
			LoadAnimationOpening,
			LoadAnimationOpenIdle,
			STATUS_COUNT,
		}

		public enum AnimSate {
			OnBoot,
			FullyOpen_Idle,
			FullyClosed_Idle,
			Closing,
			Opening,
		}

		// Animated mesh direct link
		public ProgressBarEaser LoadingMeter;
		public GluiTweener FadeTweener;

		public GluiText VersionText;

		public TaggedAnimPlayer LoadingPanel;
		public GluiSprite BootTexture;

		public GluiSprite FightTexture;
		public GluiSprite LogoTexture;

		public GluiText[] TextFields;

		public GluiText LoadingTipTextField;

		// Update progress bar
		public GluiText UpdateText;
		public ProgressBarEaser UpdateMeter;
		public GluiText UpdateConnectionText;

		public bool LoadInProgress { get { return loadInProgress; }	}
		private bool loadInProgress = false;
	
		public bool IsBootingUp
		{
			get; protected set;
		}

		private string targetEnvironment = string.Empty;

		private string mstrFightTexture = string.Empty;
		private LoadStatus mLoadStatus = LoadStatus.STATUS_COUNT;

		private FSM mFsm;
		private System.Action mOnSceneShutdown;
		private LoadScreenSchema mLoadScreenData;

		private bool mWaitingOnMenuExit = false;

		private string[] mTipTexts;

		private int miTotalNumberOfTips = -1;
		private int miTipTextIndex = -1;

		public void LoadLevel( DataBundleRecordKey selectedEnvironmentKey, string strNextAction, bool bSkipIntro, System.Action OnSceneShutdown )
		{
			LoadLevel(selectedEnvironmentKey, strNextAction, null, bSkipIntro, OnSceneShutdown);
		}
		public void LoadLevel( DataBundleRecordKey selectedEnvironmentKey, string strNextAction, GameObject sender, bool bSkipIntro, System.Action OnSceneShutdown )
		{
			if( SingletonMonoBehaviour<LoadingScreen>.Instance.LoadInProgress ) return;
			
			if( selectedEnvironmentKey != UnloadEnvironmentKey && DataBundleRecordKey.IsNullOrEmpty( selectedEnvironmentKey ) )
			{
				Debug.LogError("Invalid environment key of: " + selectedEnvironmentKey + " passed to load level"); 
				return;
			}

			string strSceneName = UnloadEnvironmentKey;
			if(selectedEnvironmentKey != UnloadEnvironmentKey )
			{
				EnvironmentSchema environment = selectedEnvironmentKey.InitializeRecord<EnvironmentSchema>();
				if( environment == null )
				{
					Debug.LogError("Invalid environment key of: " + selectedEnvironmentKey + " passed to load level"); 
					return;
				}
				strSceneName = environment.sceneName;
			}

			LoadLevel( strSceneName, strNextAction, sender, bSkipIntro, OnSceneShutdown );
		}

		public void LoadLevel( string strSceneName, string strNextAction, GameObject sender, bool bSkipIntro, System.Action OnSceneShutdown  )
		{
			if( SingletonMonoBehaviour<LoadingScreen>.Instance.LoadInProgress ) return;

			mOnSceneShutdown = OnSceneShutdown;
			mLoadScreenData = null;
		
			//	serialize the target environment as void must not have args
			SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save( EnvironmentToLoadKey, strSceneName );
			SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save( NextActionKey, strNextAction );

			SingletonMonoBehaviour<LoadingScreen>.Instance.loadInProgress = true;

			gameObject.SetActive( true );
			SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer(gameObject, EXCLUSIVE_INPUT_LEVEL, InputLayerType.Exclusive);


			if( !mFsm.IsCurrentOrQueuedState<AnimSate>( AnimSate.OnBoot )) //only reset on site when we arent on screen (boot up)
			{
				ResetPreviewAssets();
			}

			if( bSkipIntro )
			{
				mFsm.QueueState<AnimSate>(AnimSate.FullyClosed_Idle);
				mFsm.UpdateFSM();
				GoToNextState();
			}
			else
			{
				mLoadScreenData = GetLoadScreenData( strSceneName );
				mFsm.QueueState<AnimSate>(AnimSate.Closing);
			}
		}

		private LoadScreenSchema GetLoadScreenData( string strLevelToLoadName )
		{
			if( strLevelToLoadName == UnloadEnvironmentKey ) return null;

			// cross reference to see which connects with the next level we should go to

			LocationSchema location = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;
			if( location == null )
			{
				return null;
			}
		
			LoadScreenSchema levelData = location.LoadScreen.InitializeRecord<LoadScreenSchema>();
			if( levelData == null ) return null;

			return levelData;
		}
		
		private void ResetPreviewAssets()
		{
			ClearTextFields();
			ClearTipText();

			EnableFightImage( false );

			LoadingMeter.renderer.enabled = false;
		}

		private void EnableFightImage( bool bEnable )
		{
			if( FightTexture == null ) return;

			FightTexture.Visible = bEnable; 
			FightTexture.Refresh();
		}

		private void LoadFightImage()
		{
			if( mLoadScreenData == null )
			{
				LoadingMeter.renderer.enabled = true;

				EnableFightImage( false );
				return;
			}

			mstrFightTexture = DataBundleRuntime.Instance.GetValue<string>(typeof(LoadScreenSchema), "LoadScreen", mLoadScreenData.Name, "Image", true, null);
			if( !string.IsNullOrEmpty( mstrFightTexture ) )
			{
				LoadingMeter.renderer.enabled = false;

				SharedResourceLoader.SharedResource sharedResource = ResourceCache.Cache( mstrFightTexture );
				Texture2D fightTexture = sharedResource.Resource as Texture2D;

				FightTexture.Texture = fightTexture;
			}
		}

		private void UnloadFightImage()
		{
			EnableFightImage( false );

			if( !string.IsNullOrEmpty( mstrFightTexture ) )
			{
				FightTexture.Texture = null;
				
				ResourceCache.UnCache(mstrFightTexture);
				mstrFightTexture = string.Empty;
			}
			mLoadScreenData = null;
		}

		#region FSM Management
		private class FullyState : DoNothingState
		{
			private TaggedAnimPlayer mAnim;
			private string mstrAnimName;
			private float mfAnimTime;

			public FullyState( TaggedAnimPlayer anim, string strAnimName, float fAnimTime )
			{
				mAnim = anim;
				mstrAnimName = strAnimName;
				mfAnimTime = fAnimTime;
			}

			public override void OnEnter(FSM fsm, int prevState)
			{
				mAnim.PlayAnim(mstrAnimName);
				mAnim.currAnimTime = mfAnimTime;
				mAnim.currAnimSpeed = 0.0f;
			}
		}

		private class PlayAnimState : DoNothingState
		{
			private TaggedAnimPlayer mAnim;
			private string mstrAnimName;
			private int miNextState;

			public PlayAnimState( TaggedAnimPlayer anim, string strAnimName, int nextState )
			{
				mAnim = anim;
				mstrAnimName = strAnimName;
				miNextState = nextState;
			}

			public override void OnEnter(FSM fsm, int prevState)
			{
				mAnim.currAnimTime = 0.0f;
				mAnim.currAnimSpeed = 1.0f;

				mAnim.PlayAnim(mstrAnimName, 0.0f);
			}
			public override void OnUpdate(FSM fsm)
			{
				if( mAnim.currAnim == mstrAnimName && mAnim.currAnimNormalizedTime >= 1.0f )
				{
					fsm.QueueState(miNextState);
				}
			}
		}

		private void Start()
		{
			ResetPreviewAssets();

			SetupFSM();

			if( LogoTexture != null )
			{
				Texture2D logoTexture = UIUtilities.GetLocalizedLogoTexture();
				if(logoTexture)
				{
					LogoTexture.Texture = logoTexture;
				}
			}
		}

		private void Update()
		{
			if( mFsm != null ) mFsm.UpdateFSM();
		}

		private void SetupFSM()
		{
			mFsm = new FSM();
			mFsm.Init(gameObject);

			mFsm.RegisterState<AnimSate>(AnimSate.OnBoot, new FullyState( LoadingPanel, "LoadingPanelIn", 1.0f ));
			mFsm.RegisterState<AnimSate>(AnimSate.FullyOpen_Idle, new FullyState( LoadingPanel, "LoadingPanelOut", 1.0f ));
			mFsm.RegisterState<AnimSate>(AnimSate.FullyClosed_Idle, new FullyState( LoadingPanel, "LoadingPanelIn", 1.0f ));

			mFsm.RegisterState<AnimSate>(AnimSate.Closing, new PlayAnimState( LoadingPanel, "LoadingPanelIn", (int) AnimSate.FullyClosed_Idle ));
			mFsm.RegisterState<AnimSate>(AnimSate.Opening, new PlayAnimState( LoadingPanel, "LoadingPanelOut", (int) AnimSate.FullyOpen_Idle ));


			SetupStateCallbacks();

			mFsm.QueueState<AnimSate>(AnimSate.OnBoot);
		}

		private void SetupStateCallbacks()
		{
			mFsm.RegisterStateCallback<AnimSate>( AnimSate.OnBoot, FSM.StateCallBackType.OnPostEnterCallBack, () =>
			{
				IsBootingUp = true;
				ClearTextFields();
				ClearTipText();
				LoadingMeter.renderer.enabled = false;

				LoadingMeter.JumpTo( 0.0f );
			} );
			mFsm.RegisterStateCallback<AnimSate>( AnimSate.OnBoot, FSM.StateCallBackType.OnPreExitCallBack, () =>
			{
				if( BootTexture != null ) 
				{
					Destroy( BootTexture.gameObject );
					BootTexture = null;
				}
			} );
			mFsm.RegisterStateCallback<AnimSate>( AnimSate.Closing, FSM.StateCallBackType.OnPostEnterCallBack, () =>
			{
				ClearTextFields();
				ClearTipText();
				LoadingMeter.JumpTo( 0.0f );
				LoadFightImage();
			} );
			mFsm.RegisterStateCallback<AnimSate>( AnimSate.Closing, FSM.StateCallBackType.OnPreExitCallBack, () =>
			{
				// when we are on location screens setup the the area name and merc bios and such
				if( mLoadScreenData != null )
				{
					ResetTextFields();

					EnableFightImage( true );
					mWaitingOnMenuExit = true;
				}

				DisplayNewTipText();
				GoToNextState();
			} );

			mFsm.RegisterStateCallback<AnimSate>( AnimSate.Opening, FSM.StateCallBackType.OnPreEnterCallBack, () =>
			{
				IsBootingUp = false;
				LoadingMeter.renderer.enabled = false;
				if(UpdateText)
				{
					UpdateText.Visible = false;
				}

				EnableFightImage( false );
				UnloadFightImage();

				BroadcastLoadStatus(LoadStatus.LoadAnimationOpening);
		
				if(string.IsNullOrEmpty(targetEnvironment) || targetEnvironment == UnloadEnvironmentKey)
				{
					TryGameCenterLogin();
				}
			} );

			// when the loading panel is covering the screen load our data
			mFsm.RegisterStateCallback<AnimSate>( AnimSate.FullyClosed_Idle, FSM.StateCallBackType.OnPostEnterCallBack, () =>
				{
					if( mOnSceneShutdown != null )
					{
						mOnSceneShutdown();
						mOnSceneShutdown = null;
					}

					HandleLoad();
					
					StartCoroutine( SingletonMonoBehaviour<LoadingScreen>.Instance.LevelChangeCoroutine( targetEnvironment ) );
				} );

			mFsm.RegisterStateCallback<AnimSate>( AnimSate.FullyOpen_Idle, FSM.StateCallBackType.OnPostEnterCallBack, () =>
			{
				LoadingPanel.currAnimTime = 1.0f;
				LoadingPanel.currAnimSpeed = 0.0f;

				ClearTextFields();
				ClearTipText();

				SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(gameObject, EXCLUSIVE_INPUT_LEVEL);
				gameObject.SetActive( false );

				loadInProgress = false;

				BroadcastLoadStatus(LoadStatus.LoadAnimationOpenIdle);

				if( miTotalNumberOfTips < 0 ) LoadTipText();
			} );
		}

		private void TryGameCenterLogin()
		{
		}

		#endregion


		#region text management


		// Tips

		public void LoadTipText()
		{
			string strTipPrefix = string.Empty;
			SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable( "LoadingScreen", "TipPrefix", out strTipPrefix, "text_tip_", false);		

			SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable( "LoadingScreen", "TotalNumberOfTips", out miTotalNumberOfTips, 0, false );		
		
			mTipTexts = new string[ miTotalNumberOfTips ];

			for( int i = 0; i < mTipTexts.Length; i++ )
			{
				int iIndex = ( i + 1 );
				string strTipKey = strTipPrefix;
				if( iIndex < 10 )
				{
					strTipKey += "0";
				}

				strTipKey += iIndex.ToString();

				mTipTexts[i] = StringUtils.GetStringFromStringRef("LocalizedStrings", strTipKey);
			}

		}

		public void ShuffleTipText()
		{
			if( mTipTexts == null ) return;

			for( int i = 0; i < mTipTexts.Length; i++ )
			{
				int iRandomIndex = Random.Range(0, mTipTexts.Length);

				if( i != iRandomIndex )
				{
					string temp = mTipTexts[i];
					mTipTexts[i] = mTipTexts[iRandomIndex];
					mTipTexts[iRandomIndex] = temp;
				}
			}
		}

		public void ClearTipText()
		{
			if( LoadingTipTextField == null ) return;

			SetText( LoadingTipTextField, string.Empty );
		}

		public void DisplayNewTipText()
		{
			if( LoadingTipTextField == null ) return;
			if( mTipTexts == null || mTipTexts.Length <= 0 ) return;

			if( miTipTextIndex >= mTipTexts.Length || miTipTextIndex < 0 ) 
			{
				ShuffleTipText();
				miTipTextIndex = 0;
			}

			string strNewText = mTipTexts[ miTipTextIndex ];

			SetText( LoadingTipTextField, strNewText );

			miTipTextIndex++;
		}


		// Text Fields

		public void ClearTextFields()
		{
			foreach( GluiText text in TextFields )
			{
				SetText( text, string.Empty );
			}
		}

		public static void SetText( GluiText textField, string strText )
		{
			if( textField == null ) return;

			if( string.IsNullOrEmpty( strText ) ) strText = string.Empty;

			textField.Text = strText;
		}
		public static void ResetTextField( GluiText textField, LoadScreenElementSchema e )
		{
			if( textField == null ) return;
			if( e == null ) return;

			// setup our optional variables
			textField.Color = e.TextColor;
			textField.GlyphScale = e.GlyphScale;
			textField.gameObject.transform.localPosition = new Vector3( e.PositionX, e.PositionY, e.PositionZ );
			textField.gameObject.transform.localRotation = Quaternion.Euler( new Vector3( e.RotationX, e.RotationY, e.RotationZ ) );
			textField.gameObject.transform.localScale = new Vector3( e.ScaleX, e.ScaleY, e.ScaleZ );
			textField.WordWrap = e.WordWrap;
			textField.Shrink = e.Shrink;

			string text = StringUtils.GetStringFromStringRef( e.Text );

			SetText( textField, text );
		}

		private void ResetTextFields()
		{
			if( mLoadScreenData != null )
			{
				if( TextFields == null || TextFields.Length <= 0 ) return;
				if( mLoadScreenData.LoadScreenElementTable == null ) return;

				LoadScreenElementSchema[] texts = mLoadScreenData.LoadScreenElementTable.InitializeRecords<LoadScreenElementSchema>();
				if( texts == null ) return;

				for( int i=0; i < TextFields.Length; i ++ )
				{
					if( i >= texts.Length ) return;

					ResetTextField( TextFields[i], texts[i] );
				}
			}
		}
		#endregion
		
		#region Loading functions
		// size - in megabytes
		private static float CalcCurrentMegabytesInUse()
		{
			return 0;
		}

		private void HandleLoad()
		{
			object environmentToLoad = SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData( EnvironmentToLoadKey );
			string targetEnvironment = environmentToLoad as string;
			if(string.IsNullOrEmpty(targetEnvironment))
			{
				Debug.LogWarning(string.Format("GluiState_EnvironmentLoader called without setting '{0}' value in GluiPersistentDataCache.", EnvironmentToLoadKey));
				return;
			}
		
			//	clear the targeted environment from the persistant cache -
			//	sometimes we have issues here so I suspect that clearing will help somewhere else
			SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Remove( EnvironmentToLoadKey );

			LevelChange(targetEnvironment);
		}
		
		private void GoToNextState()
		{
			object nextActionData = SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData( NextActionKey );
			string strNextAction = nextActionData as string;
			if(string.IsNullOrEmpty(strNextAction))
			{
				Debug.LogWarning(string.Format("GluiState_EnvironmentLoader called without setting '{0}' value in GluiPersistentDataCache.", NextActionKey));
				return;
			}
		
			//	clear the next action from the persistant cache
			SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Remove( NextActionKey );

			GluiActionSender.SendGluiAction( strNextAction, gameObject, null );
		}



		private static void LevelChange(string targetEnvironment)
		{
			LevelChange( targetEnvironment, false );
		}

		private static void LevelChange(string targetEnvironment, bool skipFadeIn)
		{
			SingletonMonoBehaviour<LoadingScreen>.Instance.LevelChangeInternal(targetEnvironment, skipFadeIn);
		}


		private void BroadcastLoadStatus(LoadStatus status)
		{
			mLoadStatus = status;

			if(!SingletonMonoBehaviour<GameEventBroker>.Exists)
				return;
			
			var loadEvent = new LoadingEventData(status, targetEnvironment);
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, loadEvent);
		}

		private void LevelChangeInternal( string target, bool skipFadeIn )
		{
			targetEnvironment = target;
			LoadingMeter.JumpTo( 0.0f );

			if( skipFadeIn )
				StartCoroutine( SingletonMonoBehaviour<LoadingScreen>.Instance.LevelChangeCoroutine( targetEnvironment ) );
		}

		public void EnableLoadingMeter( bool bEnable )
		{
			if( LoadingMeter == null ) return;

			LoadingMeter.JumpTo( 0.0f );
			LoadingMeter.renderer.enabled = bEnable;
		}

		public void SetLoadingMeterValue( float fPercent )
		{
			if( LoadingMeter == null ) return;

			LoadingMeter.JumpTo( fPercent );
		}

		private IEnumerator LevelChangeCoroutine(string targetEnvironment)
		{
			Debug.Log("Begin LevelChange()");

			BroadcastLoadStatus(LoadStatus.Starting);
			LoadingMeter.JumpTo( 0.1f );


			// get the start time
			float beforeMB = CalcCurrentMegabytesInUse();

			System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
			
			// destroy EnvironmentRoot
			sw.Reset();
			sw.Start();

			if(SingletonMonoBehaviour<EnvironmentRoot>.Exists)
				Destroy(SingletonMonoBehaviour<EnvironmentRoot>.Instance.gameObject);

			LoadingMeter.JumpTo( 0.4f );

			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(0.5f);

			sw.Stop();
			Debug.Log(string.Format("Level Change (TargetEnvironment = {0}), destroy EnvironmentRoot object took: {1}ms", targetEnvironment, sw.ElapsedMilliseconds));
			


			//---------------------------------------------------
			// Unload unused Assets to free up memory
			//---------------------------------------------------
			sw.Reset();
			sw.Start();

			BroadcastLoadStatus(LoadStatus.UnloadingCurrentLevel);
			LightmapSettings.lightmaps = new LightmapData[0];
			yield return Resources.UnloadUnusedAssets();
			BroadcastLoadStatus(LoadStatus.UnloadedCurrentLevel);

			sw.Stop();
			Debug.Log(string.Format("Level Change (TargetEnvironment = {0}), Resources.UnloadUnusedAssets() took: {1}ms", targetEnvironment, sw.ElapsedMilliseconds));
			


			//---------------------------------------------------
			// Start a CONCURRENT level load, and wait for it to complete
			//---------------------------------------------------
			sw.Reset();

			LoadingMeter.JumpTo( 0.5f );

			if( targetEnvironment != UnloadEnvironmentKey ) // for unload we are done
			{
				sw.Start();

				// load the current (base) level additively.
				yield return Application.LoadLevelAdditiveAsync(targetEnvironment);

				sw.Stop();
				Debug.Log(string.Format("Level Change (TargetEnvironment = {0}), Application.LoadLevelAdditive took: {1}ms", targetEnvironment, sw.ElapsedMilliseconds));

				LoadingMeter.JumpTo( 0.7f );

				yield return new WaitForEndOfFrame();

				yield return new WaitForSeconds(1.5f);

				//---------------------------------------------------
				// Load the ShootoutManager GO in the scene
				//---------------------------------------------------
				sw.Start();
				BroadcastLoadStatus(LoadStatus.LoadingShootout);

				EGameModeType gameModeType = EGameModeType.SPSingle;
				SingletonMonoBehaviour<ShootoutManager>.Instance.Initialize(gameModeType);

				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new ShootoutLoadingEventData(gameModeType, targetEnvironment));

				BroadcastLoadStatus(LoadStatus.LoadedShootout);
				
				sw.Stop();
				Debug.Log(string.Format("Level Change (TargetEnvironment = {0}), ShootoutManager.Instance.Initialize(EGameModeType.SPSingle) took: {1}ms", targetEnvironment, sw.ElapsedMilliseconds));
				LoadingMeter.JumpTo( 1.0f );

				SingletonMonoBehaviour<EnvironmentCameraController>.Instance.RecalibrateGyro();
			}
			else
			{
				LoadingMeter.JumpTo( 1.0f );
			}

			Debug.Log(string.Format("Memory use BEFORE level load: {0}MB, AFTER level load: {1}MB", beforeMB, CalcCurrentMegabytesInUse()));

			Debug.Log("End LevelChange()");

			BroadcastLoadStatus(LoadStatus.Done);

			if( !mWaitingOnMenuExit )
			{
				OnLoadedAllLevelResources();
			}
		}

		public void OnLoadedAllLevelResources()
		{
			LoadingMeter.JumpTo( 1.0f );

			if( mFsm.GetCurrentState() != (int)AnimSate.Opening )
			{
				mFsm.QueueState<AnimSate>( AnimSate.Opening );

				if( SingletonMonoBehaviour<Menu_ShootoutController>.Instance != null 
				    && SingletonMonoBehaviour<Menu_ShootoutController>.Instance.enabled )
				{
					if (GameSpecificUtils.IsCurrentlyInShootout())
					{
						SingletonMonoBehaviour<Menu_ShootoutController>.Instance.OnFightLoadFinished();
					}
#if UNITY_ANDROID && !UNITY_EDITOR
					AJavaTools.UI.StopIndeterminateProgress();
#endif
				}
			}
		}

		public bool HandleAction(string action, GameObject sender, object data )
		{
			switch(action)
			{
				case "LOADING_SCREEN_FADE_IN_COMPLETE":
				{
					//	Fires when Loading screen environment are fully in view, and ready to remove to show the new environment (if any)
					return true;
				}
				case FadeOutCompleteAction:
				{
					//	Fires when currently loaded evironment (if any) removed and loading screen is beginning to fade back in.
					return true;
				}
				case BeginFadeOutAction:
				{
					mWaitingOnMenuExit = false;
					
					if( mLoadStatus == LoadStatus.Done )
					{
						OnLoadedAllLevelResources();
					}

					return true;
				}
			}

			return false;
		}
		#endregion
	}
}
