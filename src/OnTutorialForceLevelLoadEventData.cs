/// <summary>
/// A tutorial step is forcing a level load.
/// </summary>
public class OnTutorialForceLevelLoadEventData : GameEventData
{
	public TutorialStepSchema mStepSchema;

	public OnTutorialForceLevelLoadEventData(TutorialStepSchema stepSchema)
	{
		mStepSchema = stepSchema;
	}
}
