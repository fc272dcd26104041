/// <summary>
/// Base for tutorial completion conditions, carrying a schema and a serialized complete flag.
/// UsesSchema accepts a schema only if both the name and the class registered in
/// TutorialManager.CompletionTypes for its type match, and then adopts it through Validate. A null
/// schema makes Validate log details and return false, keeping the previous schema. CreateComponent
/// builds the touch-area and touch-object subclasses by name and falls back to this base class.
/// OnCompletedCriteria sets the flag and asks any TutorialManager to UpdateLogic at once. Calls to
/// CompleteCriteria exist only when DEBUG_TUTORIAL_FUNCTINS_ENABLED is defined.
/// </summary>
public class TutorialCompletionCriteria : TutorialComponent
{
	protected TutorialCompletionCriteriaSchema			schema	= null;
	
	public TutorialCompletionCriteria()
	{
		name = "TutorialCompletionCriteria_X";
	}

	protected override void OnSerialize ()
	{
		base.OnSerialize ();
		
		// Serialize our member(s)
		Serialize(ref complete, "complete", false);
	}
	
	/// <summary>
	/// Matches on both name and class, the class that TutorialManager makes for the schema's type. A
	/// match also adopts the schema through Validate.
	/// </summary>
	public bool UsesSchema( TutorialCompletionCriteriaSchema Schema )
	{
	    if( ( name == Schema.name ) && ( GetType() == SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CompletionTypes[Schema.type.ToString()] ) )
		{
			Validate(Schema);
			return true;
		}
		
		return false;
	}
	
	public virtual bool Validate(TutorialCompletionCriteriaSchema Schema)
	{
		if(Schema == null)
		{
			LogDetails();
			return false;
		}
		
		schema = Schema;
		return true;
	}
	
	public void Init(TutorialCompletionCriteriaSchema Schema)
	{
		name = Schema.name;
		schema = Schema;
	}
	
	public override void Reset ()
	{
		base.Reset ();
	}
	
	public virtual void LogCompletionCriteria()
	{
		Log ();
	}
	
	public static SerializableObject CreateComponent( string type )
	{
		SerializableObject compBase = null;
		
		switch ( type )
		{
			case "TutorialCompletionCriteria_TouchArea" :
				compBase = new TutorialCompletionCriteria_TouchArea();
				break;
			case "TutorialCompletionCriteria_TouchObject" :
				compBase = new TutorialCompletionCriteria_TouchObject();
				break;
			default :
				compBase = new TutorialCompletionCriteria();
				break;
		}

		return ( compBase );
	}
	
	[System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
	public void CompleteCriteria()
	{
		complete = true;
	}
	
	public override void Activate ()
	{
		base.Activate();
	}
	
	protected void OnCompletedCriteria()
	{
		complete = true;
		
		if( SingletonSpawningMonoBehaviour<TutorialManager>.Exists)
		{
			SingletonSpawningMonoBehaviour<TutorialManager>.Instance.UpdateLogic();
		}
	}
}
