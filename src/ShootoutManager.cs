using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MobsterShootout.UI;

/// <summary>
/// Drives one shootout from Initialize to the post-match menu load. The match counts as running
/// while GameModeInst is set, and Update runs the game mode only after loading has finished and
/// while not paused.
/// </summary>
public class ShootoutManager : SingletonMonoBehaviour<ShootoutManager>, IGluiActionHandler
{
	public enum MatchResult : int
	{
		PlayerWon 	= 0,
		PlayerLost 	= 1,
		Draw 		= 2,
		PlayerQuit	= 3,
	}

	private bool backKeyPressed = false;    
    private Stack<GluiStandardButtonContainer> _backStack = new Stack<GluiStandardButtonContainer>();			// Handles onBackKey pressed method
	private readonly string kLEADERBOARD_ID = "TONSGUNS_FLIGHTS_COMPLETED";
	private bool canPause = true;
	
	public bool IsBackKeyPressed {
		get { return backKeyPressed; }
		set { backKeyPressed = value; }
	}
	
	public Stack<GluiStandardButtonContainer> BackStack {
		get { return _backStack; }
	}
	
    // MATCH
    public MatchResult LastMatchResult { get; private set; }

    // ENVIRONMENT
	public SceneObjectSet MasterSceneObjectSet { get; protected set; }	
	
    // GAME MODES
	public bool Paused { get; private set; }
	// convenience function to call when needing to tell if shootout is going on
	public bool InShootout
	{
		get
		{
			return GameModeInst != null;
		}
	}
    public GameMode GameModeInst;
	
	private Dictionary<string, Type> GameModeList = new Dictionary<string, Type>();
	
    // MISC
	private bool mbAllowGameUpdate = false; // only allow the game mode's update to be performed after loading has finished
			
	// FLOATING TEXT
	private FloatingTextManager floatingTextManager = null;	
		
	private void OnApplicationQuit()
	{
		this.OnApplicationPause(true);
	}
	
	private void OnApplicationPause(bool pausing)
	{
		// Runs only on resume, and only when no match is running.
		if (pausing == false && !this.InShootout)
		{
			UIUtilities.CheckForFinishedUpgradesAndModifiers();
		}
	}

    public void Initialize(EGameModeType gameMode)
    {
		// if initializing, don't let the environment run until we're done loading
		this.mbAllowGameUpdate = false;
		
		// disable auto-saving until this shootout is over.  hopefully handles crashes during the shootout
		if (SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Exists)
		{
			SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.AutoSaveEnabled = false;
		}
		
		// no master scene until loaded up
        this.MasterSceneObjectSet = null;
	
		// no AI data until set up
		SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode = null;
				
		// add supported game mode types
		if (this.GameModeList.Count <= 0)
		{
			// Filled only while empty, so a second Initialize does not call Dictionary.Add with
			// the same key again, which would throw ArgumentException.
			this.GameModeList.Add(EGameModeType.SPSingle.ToString(), typeof(SPSingleGameMode));
		}
						
		// validate the first bundle has been loaded and it contains everything we need
		this.EnvironmentErrorsExist();

		// initialize our environment
		this.InitializeEnvironment();				
		
		// create the game mode we need based on string passed in
		string strNewGameMode = gameMode.ToString();
		// Throws KeyNotFoundException for any mode not added to GameModeList above, and SPSingle
		// is the only one added.
		Type classType = this.GameModeList[strNewGameMode];
		// The "as" cast yields null for a type that does not derive from GameMode. Initialize is
		// then skipped and InShootout stays false.
		this.GameModeInst = Activator.CreateInstance(classType) as GameMode;
		if (this.GameModeInst != null)
		{
			this.GameModeInst.Initialize();
		}
		
		// post initialize our environment
		this.PostInitializeEnvironment();	
		
		// have to move the audio listener to our environment camera
		SingletonMonoBehaviour<GameSpecificAudioListener>.Instance.MoveToEnvironmentCamera();						
		
		//Initialize the floating text manager.
		if (this.floatingTextManager == null)
		{
			// Created once and reused for every later shootout on this manager.
			FXObject damageNumberPrefab = FXObject.Create("FloatingNumbers", "DamageNumber");
			this.floatingTextManager = new FloatingTextManager(damageNumberPrefab, base.gameObject);
		}
		
		//turn off phone auto-dim
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
        this.RegisterEvents();
		this.canPause = true;
		
		if (Singleton<CombatContextManager>.Exists)
		{
			// Loot is generated at the start and awarded later in ShowFightAwards.
			Singleton<CombatContextManager>.Instance.LootManager.GenerateLoot();
		}
    }

	private void Update()
	{
		// allow backkey to control ingame popups
		if (Input.GetKeyUp(KeyCode.Escape) == true)
		{
			// Outside a match, Back pops the back stack, or shows the exit prompt when nothing
			// applies. It does nothing while a load is in progress.
			if (SingletonMonoBehaviour<LoadingScreen>.Exists && !SingletonMonoBehaviour<LoadingScreen>.Instance.LoadInProgress && !InShootout)
			{
				if (this.BackStack.Count > 0 
					&& (!Popup.IsShowingPopup || GameObject.Find("button_no") != null)
					&& !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial 
					&& !Singleton<MapStorySequencer>.Instance.IsPlayingAnIntro)
				{
	                // The entry is popped even when the container has been destroyed; the Unity
	                // bool check below then skips it. onReleaseActions needs at least one entry.
	                GluiStandardButtonContainer backButton = BackStack.Pop();
	                if (backButton)
	                {
	                    Debug.Log("BackKey, Handling onRelease action " + backButton.onReleaseActions[0]);
	                    backKeyPressed = true;
	                    GluiSoundSender.SendGluiSound(backButton.soundOnPress, backButton.gameObject);
	                    GluiActionSender.SendGluiAction(backButton.onReleaseActions[0], backButton.gameObject, null);
	                }
				}
				else if (!GWalletHelper.IsGWalletDisplayActive())
				{
					AJavaTools.UI.ShowExitPrompt(string.Empty, string.Empty);
				}
			}
			else if (InShootout)
			{
				
				// While paused with a confirm popup up, Back fires the top back-stack action and
				// then toggles the pause.
				if(Popup.IsShowingPopup && GameObject.Find("button_no") != null && Paused)
				{
					GluiStandardButtonContainer backButton = BackStack.Pop();
	                if (backButton)
	                {
	                    Debug.Log("BackKey, Handling onRelease action " + backButton.onReleaseActions[0]);
	                    backKeyPressed = true;
	                    GluiSoundSender.SendGluiSound(backButton.soundOnPress, backButton.gameObject);
	                    GluiActionSender.SendGluiAction(backButton.onReleaseActions[0], backButton.gameObject, null);
						this.PauseGame(!this.Paused);
	                }
				}
				// if we aren't in the tutorial (first one) or in the tutorial and the pause button is visable
				if (SingletonSpawningMonoBehaviour<TutorialManager>.Instance.GetActiveTutorialBranchName() != "WelcomeToTheGame" ||
					GameObject.Find("button_pause") != null)
				{
					this.PauseGame(!this.Paused);
				}
				else if (this.canPause)
				{
					// if it's during the first tutorial, don't pause the game/don't pop up the normal exit game prompt
					if (UnityEngine.Time.timeScale > 0.001f)
					{
						UnityEngine.Time.timeScale = 0.0f;
					}
					
					// Invoke callback in ApplicationUtilities.  Have to do it this way since the game is
					// already paused and the pauseable behaviors won't process themselves DURING the pause.
					AJavaTools.UI.ShowAlert(SingletonSpawningMonoBehaviour<ApplicationUtilities>.Instance.gameObject.name,
											"ExitGameCallback",
	                          				null,
	                          				AJavaTools.UI.GetString("exit_prompt_message"),
	                          				AJavaTools.UI.GetString("exit_prompt_button_exit"),
	                          				"Recalibrate",
	                          				AJavaTools.UI.GetString("exit_prompt_button_cancel"));
						
				}
			}
		}
		
		if (AJavaTools.Properties.IsBuildGoogle())
		{
			this.UpdateGPlusIcon();
		}
		
		// The pause check comes after back-key handling and the icon update, so both still run
		// while paused. Only the match logic below stops.
		if (this.Paused == true)
		{
			return;
		}

		// don't update until we're ready
        if (this.mbAllowGameUpdate == false)
        {
            return;
        }
		
		// one static floating text used for the whole shootout
		if (floatingTextManager != null)
		{
			this.floatingTextManager.Update();
		}
		
		if (this.GameModeInst != null)
		{
			// allow the GameMode to update and process its state machine
			this.GameModeInst.UpdateGameMode();
		}
		
		if (this.MasterSceneObjectSet != null)
		{
			// now that our GameModeInst has made any necessary match adjustments, update logic for MasterSceneObjectSet
			// this is the point that any env objects, i.e. weapons, should apply logic so all other upgrades/adjusters apply
			this.MasterSceneObjectSet.UpdateLogic();
		}
		
		// update AI logic
		if (SingletonMonoBehaviour<EnvironmentRoot>.Exists &&
			SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode != null)
		{
			SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.UpdateLogic();
		}
	}    
	
	private void Shutdown()
    {
		this.UnregisterEvents();
		
        // Dispose of all HitReactorSequences
		HitReactorSequence[] hitReactors = (HitReactorSequence[])UnityEngine.Object.FindObjectsOfType(typeof(HitReactorSequence));
		foreach (HitReactorSequence reactor in hitReactors)
		{
			reactor.Dispose();
		}
		
		if (this.MasterSceneObjectSet != null)
		{
			this.MasterSceneObjectSet.Shutdown();
		}	

        // shutdown AI
		SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.Shutdown();  

		// shutdown our match last so we don't disable other systems too early
        if (this.GameModeInst != null)
        {
            this.GameModeInst.Shutdown();
			this.GameModeInst = null;
        }

        // shut down the hit reaction singleton.
        Singleton<HitReactionManager>.Instance.Shutdown();
		
		// stop music playing
		SingletonSpawningMonoBehaviour<UMusicManager>.Instance.StopAllButStingers();
		
		// Re-enables the auto-save that Initialize turned off, but not while a tutorial is
		// running.
		if (SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Exists && 
			!SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial)
		{
			SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.AutoSaveEnabled = true;
		}
		
		SingletonMonoBehaviour<GameSpecificAudioListener>.Instance.ReturnToOriginalTransform();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Singleton<CombatContextManager>.Instance.OnPostShootoutShutdown();
		
		SingletonSpawningMonoBehaviour<AchievementManager>.Instance.ReportAllAchievementProgress();
		
		// Submit # fights won stats
		if (AJavaTools.Properties.IsBuildGoogle())
		{
			if (Zenmetor.Plugins.ASocial.PlayGameServices.IsSignedIn)
			{
				// The score is sent as int here and as long below. Both use the same leaderboard
				// id and the fightsWon stat.
				Zenmetor.Plugins.ASocial.PlayGameServices.SubmitScore(this.kLEADERBOARD_ID, SaveData.Instance.playerSave.GameplayStats.fightsWon);
			}
		}
		else if (AJavaTools.Properties.IsBuildAmazon())
		{
			Zenmetor.Plugins.ASocial.Amazon.SubmitScore(this.kLEADERBOARD_ID, (long)SaveData.Instance.playerSave.GameplayStats.fightsWon);
		} // End if.

		Debug.Log("ShootoutManager - Shutdown: Report leaderboard [" + this.kLEADERBOARD_ID + "] score [" + SaveData.Instance.playerSave.GameplayStats.fightsWon + "]");
		
		// End fight data.
		if (AJavaTools.Properties.IsBuildAmazon() && 
			Singleton<CombatContextManager>.Exists && 
			Singleton<CombatContextManager>.Instance.CurrentFightData != null)
		{
			// The sync key is "Fight " followed by the current fight's name.
			Zenmetor.Plugins.ASocial.Amazon.Sync(("Fight " + Singleton<CombatContextManager>.Instance.CurrentFightData.GetName()), string.Empty);
		} // End if.
    }
	
	protected void RegisterEvents()
	{
		// subscribe to the loading done event so that we don't call update until all prefabs are loaded
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<LoadingEventData>(this.OnLoadingDone);
	}
	
	protected void UnregisterEvents()
	{
		SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<LoadingEventData>(this.OnLoadingDone);
	}
	
	protected void OnLoadingDone(object sender, GameEventData eData)
	{
		LoadingEventData eLoadingData = (LoadingEventData)eData;
		if (eLoadingData.mLoadStatus != LoadingScreen.LoadStatus.LoadAnimationOpening)
		{
			return;
		}
		
		// Only the LoadAnimationOpening status opens the update gate. Every other loading event is
		// ignored.
		this.mbAllowGameUpdate = true;	
	}
		
	public void SetMatchResult(MatchResult result)
	{
		this.LastMatchResult = result;
		// Once a result is set, PauseGame returns early, so Back can no longer pause during the
		// end of the match.
		this.canPause = false;

		// Draw and PlayerQuit leave the loss streak as it was.
		switch (result)
		{
		case MatchResult.PlayerWon:
			SaveData.Instance.playerSave.TotalLossesInARow = 0;
			break;

		case MatchResult.PlayerLost:
			SaveData.Instance.playerSave.TotalLossesInARow += 1;
			break;
		}

		// save out.
		SaveData.Instance.Push();

		// Game hints are hidden and player reloading is disabled as soon as a result exists.
		ShootoutHUDEventData hudEvent = new ShootoutHUDEventData(ShootoutHUDEventData.HudControlType.GameHints, false);
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(null, hudEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(null, new WeaponEnablerEvent(Character.Type.Player, WeaponEnablerEvent.WeaponFeature.Reloading, false));
	}
	
    public void RequestShutdown()
    {
        // Ignored when no match is running.
        if (this.GameModeInst == null)
        {
            return;
        }
		
		// when the game mode is done, this match should be disabled so that the game mode can transition to the end screen
		if (SingletonMonoBehaviour<GameEventBroker>.Exists)
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponEnablerEvent(Character.Type.Player, WeaponEnablerEvent.WeaponFeature.Shooting, false));
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponEnablerEvent(Character.Type.Player, WeaponEnablerEvent.WeaponFeature.Reloading, false));
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponEnablerEvent(Character.Type.AI, WeaponEnablerEvent.WeaponFeature.Shooting, false));
		}
		
		Singleton<CombatContextManager>.Instance.OnRequestShootoutShutdown();
		StartCoroutine(this.ShowFightAwards());
    }

	IEnumerator ShowFightAwards()
	{
		if (!GeneralConfig.isBatchModeBuild)
		{
			// don't do anything with rewards until the fight actually begins (after the global bookend is done)
			while (SingletonMonoBehaviour<ComicStripManager>.Exists && SingletonMonoBehaviour<ComicStripManager>.Instance.IsPlayingFromASet("Global"))
			{
				yield return null;
			}

			// Quitting gets neither loot nor the awards popups below.
			if (Singleton<CombatContextManager>.Exists && this.LastMatchResult != MatchResult.PlayerQuit)
			{
				Singleton<CombatContextManager>.Instance.LootManager.AwardLoot();
			}
			
			// Hide environment and gun for fight awards
			ShowEnvironment(false);
			ShowGun(false);

			// Sent only for the first win of a boss fight while fewer than two bosses have been
			// defeated.
			if (this.LastMatchResult == MatchResult.PlayerWon && 
				Singleton<CombatContextManager>.Instance.CurrentFightData.IsBossFight && 
				Singleton<CombatContextManager>.Instance.CurrentFightData.Wins == 1 && 
				SaveData.Instance.playerSave.GameplayStats.bossesDefeated < 2)
			{
				UnityEngine.Debug.Log("Sending Tapjoy PPE action");
				AAds.Tapjoy.ActionComplete(AJavaTools.Properties.GetProperty("TAPJOY_PPA_TUTORIAL_COMPLETE"));
			}

			//show level up screen, then all awards
			while ((SaveData.Instance.playerSave.PlayerLevel.PendingLevelUps.Count) > 0)
			{
				GluiActionSender.SendGluiAction("Popup_LevelUp", base.gameObject);
				while (Popup_LevelUpController.ShowingLevelUp)
				{
					yield return null;
				}
			}

			if (this.LastMatchResult != MatchResult.PlayerQuit)
			{
				// A win shows the win awards. Loss and Draw both show the loss awards.
				List<Popup_AwardsController.AwardParams> awards = this.LastMatchResult == MatchResult.PlayerWon ? Singleton<CombatContextManager>.Instance.LootManager.LastFightWinAwards : Singleton<CombatContextManager>.Instance.LootManager.LastFightLossAwards;

				foreach (Popup_AwardsController.AwardParams award in awards)
				{
					Popup_AwardsController.Instance.ShowItem(award);
				}

				while (Popup_AwardsController.Exists && Popup_AwardsController.Instance.ShowingPopup)
				{
					yield return null;
				}
			}

			if (Singleton<CombatContextManager>.Instance.ShowCampaignCompletedPopup)
			{
				GluiActionSender.SendGluiAction("Popup_Congratulations", base.gameObject);
				while (Popup_CongratulationsController.ShowingLevelUp)
				{
					yield return null;
				}

				Singleton<CombatContextManager>.Instance.ShowCampaignCompletedPopup = false;
			}

			// Done with fight awards, restore environment and gun if needed
			ShowEnvironment(true);
			// The environment always comes back, but the gun returns only after a win.
			if (this.LastMatchResult == MatchResult.PlayerWon)
			{
				ShowGun(true);
			}
		}

		// let the game mode pick the menu to transition to
		this.TransitionToMenu(GameModeInst.GetPostGameMenu());
	}

	void ShowEnvironment(bool bShow)
	{
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new CameraEnablerEventData(CameraEventData.CameraType.Environment, bShow));
		ShootoutHUDEventData hudEvent = new ShootoutHUDEventData(ShootoutHUDEventData.HudControlType.HitPower, bShow);
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, hudEvent);
		hudEvent = new ShootoutHUDEventData(ShootoutHUDEventData.HudControlType.WeaponStatus, bShow);
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, hudEvent);
	}
	
	void ShowGun(bool bShow)
	{
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new CameraEnablerEventData(CameraEventData.CameraType.Gun, bShow));
		ShootoutHUDEventData hudEvent = new ShootoutHUDEventData(ShootoutHUDEventData.HudControlType.InShootout, bShow);
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, hudEvent);
	}

	void TransitionToMenu(string strNextMenu)
	{
		// transition to the next menu
		SingletonMonoBehaviour<LoadingScreen>.Instance.LoadLevel((DataBundleRecordKey)"UNLOAD", 
																strNextMenu, 
																false, 
																this.Shutdown);						
	}

    //--------------------------------------------------------------------------------------------------	
	// ENVIRONMENT
    //--------------------------------------------------------------------------------------------------	
    protected void InitializeEnvironment()
    {
        Singleton<HitReactionManager>.Instance.Initialize();
		
		// Initialize HitReactorSequences
		HitReactorSequence[] hitReactors = (HitReactorSequence[])UnityEngine.Object.FindObjectsOfType(typeof(HitReactorSequence));
		foreach (HitReactorSequence reactor in hitReactors)
		{
			reactor.Initialize();
		}

        // get the rail set here so we don't have to look it up later
        SingletonMonoBehaviour<RailSet>.Instance.Initialize();

        // get the static env
        this.MasterSceneObjectSet = this.FindMasterSceneObjectSet();
        if (this.MasterSceneObjectSet != null)
        {
            this.MasterSceneObjectSet.Initialize();
        }

		// initialize the EnvironmentRoot - must be done after MasterSceneObjectSet is instantiated for destructible assignment
		SingletonMonoBehaviour<EnvironmentRoot>.Instance.Initialize();
		
		// Initialize cleared AIDataNode, so EnvironmentRoot.Initialize has to provide one before
		// this call or it throws.
		SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.Initialize();        
    }

    protected void PostInitializeEnvironment()
    {
        // allow the master object set to associate any of its members, and spawn some things that must wait for spcWeapons
        if (this.MasterSceneObjectSet != null)
        {
            this.MasterSceneObjectSet.PostInitialize();
        }
		
		// post initialize the AI now that all components exist for the match
		SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.PostInitialize();
    }

    protected SceneObjectSet FindMasterSceneObjectSet()
    {
        SceneObjectSet[] arrSets = UnityEngine.Object.FindObjectsOfType(typeof(SceneObjectSet)) as SceneObjectSet[];
        // The first set of type Master wins. This returns null when none exists, and callers check
        // for that.
        foreach (SceneObjectSet set in arrSets)
        {
            if (set.mType == SceneObjectSet.Type.Master)
            {
                return set;
			}
        }
        return null;
    }

    /// <summary>
    /// Every check runs even after a failure, so all missing pieces get logged. Returns true if any
    /// is missing.
    /// </summary>
    protected bool EnvironmentErrorsExist()
    {
        bool error = false;

        // check for rails process below only checks to see if any rails exist
        if (SingletonMonoBehaviour<RailSet>.Instance == null || !SingletonMonoBehaviour<RailSet>.Instance.RailsAreValid())
        {
            GameSpecificUtils.LogDesignerError("Environment Data Error: No Rail Set Data!", null);
            error = true;
        }        
		
        if (SingletonMonoBehaviour<EnvironmentRoot>.Instance == null)
        {
            GameSpecificUtils.LogDesignerError("Environment Data Error: No Environment Root!", null);
            error = true;
        }
        else if (SingletonMonoBehaviour<EnvironmentRoot>.Instance.PlayerSpawnPoint == null)
        {
            GameSpecificUtils.LogDesignerError("Environment Data Error: No Player Spawn Point!", null);
            error = true;
        }

        return error;
    }
	
	public IGameMode GetGameMode()
	{
		return this.GameModeInst;
	}
	
	public FloatingTextManager GetFloatingTextManager()
	{
		return this.floatingTextManager;		
	}	

	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void PauseGame(bool bPause)
	{
		if (!this.InShootout)
		{
			return;
		}
		
		if (!this.canPause) 
		{
			return;
		}

		// Asking for the state already in effect does nothing, so repeated pause or resume calls
		// are harmless.
		if (bPause && this.Paused == false)
		{
			this.Paused = true;
			SingletonMonoBehaviour<EnvironmentCameraController>.Instance.ControlsDisabled = true;
			
			GluiActionSender.SendGluiAction("Popup_Pause", base.gameObject);
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// Send event to notify the IntroSceneObjectSet that it should pause.
			if (SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode != null &&
				SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.IntroSceneObjectSet != null)
			{
				SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.IntroSceneObjectSet.Pause(bPause);
			}
			
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnPauseShootoutEventData(bPause));
		}
		else if (bPause == false && this.Paused == true)
		{
			this.Paused = false;
			SingletonMonoBehaviour<EnvironmentCameraController>.Instance.ControlsDisabled = false;
			// The gyro is recalibrated on every resume, so the aim starts from the device's
			// current orientation.
			SingletonMonoBehaviour<EnvironmentCameraController>.Instance.RecalibrateGyro();
			
		  	GluiActionSender.SendGluiAction("Popup_Back", base.gameObject);
			 
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// Send event to notify the IntroSceneObjectSet that it should unpause.
			if (SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode != null && 
				SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.IntroSceneObjectSet != null)
			{
				SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.IntroSceneObjectSet.Pause(bPause);
			}
			
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnPauseShootoutEventData(bPause));
		}
	}
	
	/// <summary>
	/// UI actions go to the game mode. Returns false when no match is running.
	/// </summary>
	public bool HandleAction(string action, GameObject sender, object actionData)
	{
		if (this.GameModeInst != null)
		{
			return this.GameModeInst.HandleAction(action, sender, actionData);
		}
		return false;
	}

	private void UpdateGPlusIcon()
	{
		float scale = SingletonSpawningMonoBehaviour<ApplicationUtilities>.Instance.ScreenScale();

		// Unscaled y offset: 120 when the events button exists, otherwise 80. For example, scale 2
		// and offset 120 give a y padding of 240 and an x of Screen.width - 96.
		float offset = GameObject.Find("btn_events") == null ? 80f : 120f;

		//Update the X, Y positions if my cached values have changed.
		if ((int)offset != (int)ApplicationUtilities.PGSPosition)
		{
			AAds.Custom.Hide("gplus");
			AAds.Custom.Hide("gcontroller");

			AAds.Custom.SetPadding("gplus",(int)(Screen.width - (48 * scale)), (int)(offset * scale), 0, 0);
			AAds.Custom.SetPadding("gcontroller",(int)(Screen.width - (48 * scale)), (int)(offset * scale), 0, 0);

			ApplicationUtilities.PGSPosition = offset;
		}

		bool gPlusSupported = ApplicationUtilities.PGSSupported;

		// The icons are shown only on the region or local-fights map when no popup, options,
		// about, bank, tutorial, intro or wallet display is up. Every other case in this block
		// falls through to hiding them.
		if ((SingletonMonoBehaviour<LoadingScreen>.Exists) 
			&& (!SingletonMonoBehaviour<LoadingScreen>.Instance.LoadInProgress) 
			&& (!SingletonMonoBehaviour<LoadingScreen>.Instance.IsBootingUp) 
			&& (!InShootout) 
			&& gPlusSupported)
		{
			//Check the current meno we are in.
			GameObject regionMap = UnityEngine.GameObject.Find("Menu_RegionMap(Clone)");
			GameObject localFightsMap = UnityEngine.GameObject.Find("Menu_LocalFightsMap(Clone)");
			GameObject optionsPopup = UnityEngine.GameObject.Find("PopUp_options(Clone)");
			GameObject aboutPopup = UnityEngine.GameObject.Find ("PopUp_about(Clone)");
			GameObject bankMenu = UnityEngine.GameObject.Find("Menu_bank(Clone)");

			if ((optionsPopup == null) && (aboutPopup == null) && !Popup.IsShowingPopup &&
			    (bankMenu == null) &&
			    !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial &&
			    !Singleton<MapStorySequencer>.Instance.IsPlayingAnIntro)
			{
				if ((regionMap != null) || (localFightsMap != null))
				{
					if (!GWalletHelper.IsGWalletDisplayActive())
					{
						if (!Zenmetor.Plugins.ASocial.PlayGameServices.IsSignedIn)
						{
							//If the gcontroller is up, remove it.
							if (AAds.Custom.IsActive("gcontroller"))
							{
								AAds.Custom.Hide("gcontroller");
							}


							if (!AAds.Custom.IsActive("gplus"))
							{
								AAds.Custom.Show("gplus",(int)(48 * scale), (int)(48 * scale),51);
							}
						}
						else
						{
							if (AAds.Custom.IsActive("gplus"))
							{
								AAds.Custom.Hide("gplus");
							}
							
							if (!AAds.Custom.IsActive("gcontroller"))
							{
								AAds.Custom.Show("gcontroller",(int)(48 * scale), (int)(48 * scale),51);
							}
						}

						// Returning here skips the hide block below.
						return;
					}
				}
				
			}

			//Hide the icons if we get to this point.
			if (AAds.Custom.IsActive("gplus"))
			{
				AAds.Custom.Hide("gplus");
			}
			
			if (AAds.Custom.IsActive("gcontroller"))
			{
				AAds.Custom.Hide("gcontroller");
			}
		}
	}
}
