/// <summary>
/// Base for tutorial steps. It keeps the schema in mData, has an Invoke that does nothing, and a
/// ToString that returns the schema's name or "&lt;null&gt;".
/// </summary>
public class TutorialCommand
{
	protected TutorialCommandSchema mData;
	
	public TutorialCommand(TutorialCommandSchema data)
	{
		mData = data;
	}
	
	public virtual void Invoke ()
	{
	}
	
	public override string ToString ()
	{
		return (mData == null ? "<null>" : mData.name);
	}
}
