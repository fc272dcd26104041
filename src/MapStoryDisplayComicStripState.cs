	/*
	 * Shows the boss-intro comic strip as one step of the map story state machine. On entry it
	 * spawns the strip named by the sequencer's intro record, gives the strip's loot icon the
	 * intro's loot item and gives its campaign displays the boss fight data. Each update then
	 * holds the machine in this state until the comic strip manager stops playing from the
	 * "BossMapIntro" set.
	 */
	using MobsterShootout.UI;
	
	public class MapStoryDisplayComicStripState : DoNothingState
	{
		private int miNextState;
		
		public MapStoryDisplayComicStripState(int iNextState)
		{
			miNextState = iNextState;
		}
		
		public override void Init(FSM fsm)
		{
		}
		
		public override void OnEnter(FSM fsm, int prevState)
		{
			MapStorySequencer mapStorySequencer = fsm.GetOwnerObject() as MapStorySequencer;
			
			// With no owning sequencer or no comic strip record there is nothing to show, so the
			// step is skipped by queueing the next state at once.
			if(mapStorySequencer == null || mapStorySequencer.mContextInformation.ComicStripData == null)
			{
				fsm.QueueState(miNextState);
				return;
			}
				
			SingletonMonoBehaviour<ComicStripManager>.Instance.Spawn(mapStorySequencer.mContextInformation.BossMapIntroData.ComicStrip);
			ComicStrip comicStrip = SingletonMonoBehaviour<ComicStripManager>.Instance.GetComicStripByName(mapStorySequencer.mContextInformation.BossMapIntroData.ComicStrip);
			
			InventoryIconController icon = comicStrip.GameObject.GetComponentInChildren(typeof(InventoryIconController)) as InventoryIconController;
			if(icon != null)
			{
				icon.adaptor.SetData(mapStorySequencer.mContextInformation.LootItem);
				icon.UseMaxPowerText(true);
			}
			
			CampaignDisplay[] campaignDisplays = comicStrip.GameObject.GetComponentsInChildren<CampaignDisplay>(true);
			foreach(CampaignDisplay campaignDisplay in campaignDisplays)
			{
				campaignDisplay.SetFightData(mapStorySequencer.mContextInformation.BossFightData);
			}
				
		}
		
		public override void OnUpdate(FSM fsm)
		{
			if(SingletonMonoBehaviour<ComicStripManager>.Instance.IsPlayingFromASet("BossMapIntro") == true)
				return;

			fsm.QueueState(miNextState);
		}
		
	}
