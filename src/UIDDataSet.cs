/// <summary>
/// Data described by a UID: setting the UID lets the subclass parse it (OnUidChanged).
/// </summary>
public class UIDDataSet
{
	protected string uid;

	public string UID
	{
		get { return uid; }
		set
		{
			uid = value;
			OnUidChanged();
		}
	}

	protected virtual void OnUidChanged()
	{
	}

	public virtual UIDDataSetType GetDataSetType()
	{
		return UIDDataSetType.Unknown;
	}
}
