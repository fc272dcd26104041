	
	/// <summary>
	/// Scrolls the current map to either the boss fight icon or the launch fight icon, at the
	/// matching speed from the intro record, and holds the state machine until that auto-scroll
	/// ends.
	/// </summary>
	public class MapStoryScrollMapToMapIconState : DoNothingState
	{
		private int miNextState;
		private bool mbIsBossFight = true;
		
		public MapStoryScrollMapToMapIconState(bool bIsBossFight, int iNextState)
		{
			mbIsBossFight = bIsBossFight;
			miNextState = iNextState;
		}
		
		public override void Init(FSM fsm)
		{
		}
		
		public override void OnEnter(FSM fsm, int prevState)
		{
			if(BaseMap.CurrentMap != null)
			{
				MapStorySequencer mapStorySequencer = fsm.GetOwnerObject() as MapStorySequencer;
				
				string strFightName = string.Empty;
				float fScrollSpeed = 0.75f;
				if(mbIsBossFight)
				{
					strFightName = (string)mapStorySequencer.mContextInformation.BossFightData.Name;
					fScrollSpeed = mapStorySequencer.mContextInformation.BossMapIntroData.ScrollSpeedToBossFight;
				}
				else
				{
					strFightName = (string)mapStorySequencer.mContextInformation.LaunchFightData.Name;
					fScrollSpeed = mapStorySequencer.mContextInformation.BossMapIntroData.ScrollSpeedToLaunchFight;
				}
				
				
				
				// Passing true scrolls immediately; BaseMap lowercases the name and strips the
				// "localizedstrings." prefix before matching it against node names.
				BaseMap.CurrentMap.SetScrollTarget(strFightName, true, fScrollSpeed);
			}
		}
		
		public override void OnUpdate(FSM fsm)
		{
			bool bValidMap = BaseMap.CurrentMap != null ? true: false;
			// Also advances when no map is open, so the sequence cannot stall on a missing map.
			if(!bValidMap || (bValidMap && !BaseMap.CurrentMap.IsAutoScrolling()))
			{
				fsm.QueueState(miNextState);
				return;
			}
		}
		
	}
