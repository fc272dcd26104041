/// <summary>
/// An inventory item was selected.
/// </summary>
public class OnInventoryItemSelectedEventData : GameEventData
{
	public string strItemUID;

	public OnInventoryItemSelectedEventData(string itemUID)
	{
		strItemUID = itemUID;
	}
}
