	
	/// <summary>
	/// Switches global input on or off as one story step and moves on at once. An enable request is
	/// dropped while the tutorial manager exists and its "MapIntro" branch is unfinished, but
	/// disabling always applies.
	/// </summary>
	public class MapStoryInputEnablerState : DoNothingState
	{
		private int miNextState;
		private bool mbEnable = true;
		
		public MapStoryInputEnablerState(bool bEnable, int iNextState)
		{
			mbEnable = bEnable;
			miNextState = iNextState;
		}
		
		public override void Init(FSM fsm)
		{
		}
		
		public override void OnEnter(FSM fsm, int prevState)
		{
			bool canEnable = true;

			if (mbEnable && SingletonSpawningMonoBehaviour<TutorialManager>.Exists && !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("MapIntro"))
			{
				canEnable = false;
			}
			if (canEnable)
			{
				Singleton<InputEnabler>.Instance.Enable(mbEnable);
			}
				
			fsm.QueueState(miNextState);
		}
	}
