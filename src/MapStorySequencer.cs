/*
 * Runs a boss introduction on the campaign map as a fixed chain of state machine steps: disable
 * input, pause, scroll to the boss fight, pause, play a comic strip, pause, scroll back to the
 * launch fight, then re-enable input. Loading the local fights map raises a menu event, which
 * looks up the region's intro key and calls Spawn. Spawn loads the needed records into
 * ContextInformation, counts the play in the save data and queues the first step. UpdateLogic
 * drives the machine, and when the machine returns to None it shuts the comic strip set down.
 */
using System.Xml.Serialization;
using System;
using UnityEngine;
using MobsterShootout.UI;
	
/// <summary>
/// Coordinates all of the individual pieces of an intro chain on the Boss Map (Comic Strip, scroll to boss, scroll back)
/// </summary>
public class MapStorySequencer : Singleton<MapStorySequencer>
{

	public enum States
	{
		None,
		DisableInput,
		EnableInput,

		PreIntroPause,
		ScrollToBossFight,
		PrePresentComicStripPause,
		PresentComicStrip,
		PostIntroPause,
		ScrollToLaunchFight
	}

#region Data
	private FSM mFsm;

	/// <summary>
	/// Holds every record the intro steps read, gathered once per sequence name. The constructor
	/// stops at the first missing piece, which leaves HasValidData false and any later fields null.
	/// </summary>
	public class ContextInformation
	{
		public LocationSchema LaunchFightData;
		public LocationSchema BossFightData;
		public AISchema BossFightAIData;
		public ComicStripSchema ComicStripData;
		public BossMapIntroSchema BossMapIntroData;
		public Texture2D BossImageTexture;
		public CombatItemData LootItem;
		
		public bool HasValidData = false;
		
		public string strName = string.Empty;
		
		public ContextInformation(string strName)
		{
			HasValidData = false;
			
			this.strName = strName;
			///
			/// Fetch BossMapIntro Data
			///
			
			BossMapIntroData = DataBundleRuntime.Instance.InitializeRecord<BossMapIntroSchema>("Introductions", strName);
			if(BossMapIntroData == null)
				return;
			
			///
			/// Fetch Launch Fight and Boss Fight Key
			///
			if(string.IsNullOrEmpty(BossMapIntroData.LaunchFight.Key) || string.IsNullOrEmpty(BossMapIntroData.BossFight.Key))
				return;
			
			LaunchFightData = BossMapIntroData.LaunchFight.InitializeRecord<LocationSchema>();
			BossFightData = BossMapIntroData.BossFight.InitializeRecord<LocationSchema>();
			// The boss fight must name an AI record, because both the AI data and the boss
			// background texture are derived from it.
			if(LaunchFightData == null || BossFightData == null || string.IsNullOrEmpty(BossFightData.AI))
				return;
			
			
			///
			/// Fetch AI Data and BG Texture
			///
			
			BossFightAIData = BossFightData.AI.InitializeRecord<AISchema>();
			if(BossFightAIData == null)
				return;
			
			BossImageTexture = AISchema.GetBossBGTexture(BossFightData.AI);
			
			///
			/// Fetch ComicStrip Data
			///
			if(string.IsNullOrEmpty(BossMapIntroData.ComicStrip.Key))
				return;
			
			ComicStripData = BossMapIntroData.ComicStrip.InitializeRecord<ComicStripSchema>();
			if(ComicStripData == null)
				return;
			
			///
			/// Fetch Loot Data
			///
			FightData fightData = Singleton<CombatContextManager>.Instance.GetFightDataByLocationName(BossFightData.Name.Key);
			// Loot is resolved through the combat context's fight data; with no fight, or no best
			// loot item, the intro is treated as invalid even though every earlier record loaded.
			if(fightData == null)
				return;
			
			LootItem = Singleton<CombatContextManager>.Instance.LootManager.GetBestItemForFight(fightData);
			if(LootItem == null)
				return;
			
			// We have everything
			HasValidData = true;
		}
		
		public void Shutdown()
		{
			if(BossImageTexture != null)
				BossImageTexture = null;
		}
	}
	
	public ContextInformation mContextInformation { get; protected set; }
	
	public bool IsPlayingAnIntro { get; protected set; }
#endregion // Data

#region Framework
	public void Initialize()
	{
		IsPlayingAnIntro = false;
		
		// Set Up FSM
		mFsm = new FSM();
		mFsm.Init(this);
		
		float PreIntroPauseTime = 0.0f;
		float PostIntroPauseTime = 0.0f;
		float PostPresentComicStripPauseTime = 0.0f;
		
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("MapBossIntros", "PreIntroPauseTime", out PreIntroPauseTime);
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("MapBossIntros", "PostIntroPauseTime", out PostIntroPauseTime);
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("MapBossIntros", "PostPresentComicStripPauseTime", out PostPresentComicStripPauseTime);
		
		// Register States
		mFsm.RegisterState<States>(States.None,						new DoNothingState());
		// Each state names its successor, so the order of steps is fixed here. EnableInput leads
		// back to None, which is the end marker UpdateLogic watches for.
		mFsm.RegisterState<States>(States.DisableInput,				new MapStoryInputEnablerState(false,										(int)States.PreIntroPause));
		mFsm.RegisterState<States>(States.PreIntroPause,			new TimerState(PreIntroPauseTime,											(int)States.ScrollToBossFight));
		mFsm.RegisterState<States>(States.ScrollToBossFight,		new MapStoryScrollMapToMapIconState(true,									(int)States.PrePresentComicStripPause));
		mFsm.RegisterState<States>(States.PrePresentComicStripPause,new TimerState(PostPresentComicStripPauseTime,								(int)States.PresentComicStrip));
		mFsm.RegisterState<States>(States.PresentComicStrip,		new MapStoryDisplayComicStripState(											(int)States.PostIntroPause));
		mFsm.RegisterState<States>(States.PostIntroPause,			new TimerState(PostIntroPauseTime,											(int)States.ScrollToLaunchFight));
		mFsm.RegisterState<States>(States.ScrollToLaunchFight,		new MapStoryScrollMapToMapIconState(false,									(int)States.EnableInput));
		mFsm.RegisterState<States>(States.EnableInput,				new MapStoryInputEnablerState(true,											(int)States.None));

		
		mFsm.QueueState<States>(States.None);
		
		// Listeners
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<OnMenuLoadedEventData>(OnEnterLocalFightsMap);
				
	}
	
	
	
	public void Shutdown()
	{
		if(SingletonMonoBehaviour<GameEventBroker>.Exists)
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<OnMenuLoadedEventData>(OnEnterLocalFightsMap);

		if(mContextInformation != null) 
		{
			mContextInformation.Shutdown();
			mContextInformation = null;
		}
		
		if(mFsm != null)
			mFsm.Shutdown();
	}
	
	
	public void UpdateLogic()
	{
		if(mFsm != null)
		{	
			mFsm.UpdateFSM();
			
			if(IsPlayingAnIntro)
			{
				// The bank menu is closed on every update while an intro plays, so it cannot stay
				// open over the sequence.
				if(Menu_BankController.Exists && Menu_BankController.Instance.gameObject.activeInHierarchy)
					GluiActionSender.SendGluiAction("Bank_Close");
				
				// Reaching None again means the chain has finished. The flag is cleared first, so
				// OnFinishSequence runs once per intro.
				if(mFsm.GetCurrentState() == (int)States.None)
				{
					IsPlayingAnIntro = false;
					OnFinishSequence();
				}
			}
		}
	}

#endregion // Framework

#region Control
	
	public void Spawn(string strName)
	{
		Spawn(strName, false);
	}
	
	public void Spawn(string strName, bool bForceDisplay)
	{
		int count = SaveData.Instance.playerSave.MapStory.GetSequencePlayCount(strName);
		// A sequence already counted in the save data is not replayed unless it is forced; for
		// example, a count of 1 with bForceDisplay false returns here.
		if(!bForceDisplay && count > 0)
		{
			IsPlayingAnIntro = false;
			return;
		}
		
		// The context is rebuilt only when the name differs ignoring case, so repeated spawns of
		// the same intro reuse the loaded records.
		if(mContextInformation == null || mContextInformation.strName.ToLower() != strName.ToLower())
			mContextInformation = new ContextInformation(strName);
			
		// An invalid context returns without touching IsPlayingAnIntro or the play count.
		if(mContextInformation == null || !mContextInformation.HasValidData)
			return;
		
		// Registers the comic strip with the manager so the PresentComicStrip step can spawn it;
		// OnFinishSequence shuts this set down again.
		SingletonMonoBehaviour<ComicStripManager>.Instance.AddToSet(mContextInformation.BossMapIntroData.ComicStrip);
		
		// The play is counted when the intro starts, not when it finishes, and only when it is not
		// forced, so a forced replay leaves the once-only check unchanged.
		mFsm.QueueState<States>(States.DisableInput);
		
		// Save If Sequence Was Played
		if(!bForceDisplay)
			SaveData.Instance.playerSave.MapStory.ModifySequencePlayCount(strName, 1);
		
		IsPlayingAnIntro = true;
	}
	
	public string GetSequenceNameForCurrentRegion()
	{
		if(Singleton<CombatContextManager>.Instance.CurrentRegionData != null)
		{
			CampaignSchema regionRecord = Singleton<CombatContextManager>.Instance.CurrentRegionData.regionRecord;
			
			DataBundleRecordKey BossMapIntro = regionRecord.BossMapIntro;
			// Returns an empty string when there is no region data or the region has no intro key,
			// and OnEnterLocalFightsMap treats that as meaning there is no intro.
			if(BossMapIntro != null && !string.IsNullOrEmpty(BossMapIntro.Key))
				return BossMapIntro.Key;
		}
		
		return string.Empty;
	}
	
	protected void OnFinishSequence()
	{
		SingletonMonoBehaviour<ComicStripManager>.Instance.ShutdownSet(mContextInformation.BossMapIntroData.ComicStrip.Table);
	}
	
	protected void OnEnterLocalFightsMap(object sender, GameEventData eData)
	{
		OnMenuLoadedEventData dataEvent = (OnMenuLoadedEventData)eData;
		if(dataEvent.menu != OnMenuLoadedEventData.Menu.CampaignLocalFightsMap)
			return;
		
		string sequenceName = GetSequenceNameForCurrentRegion();
		if(!string.IsNullOrEmpty(sequenceName))
			Spawn(sequenceName);
	}
	#endregion // Control	
}
