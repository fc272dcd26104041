/// <summary>
/// A map icon was selected.
/// </summary>
public class OnSelectMapIconEventData : GameEventData
{
	public CampaignNode mNode;

	public OnSelectMapIconEventData(CampaignNode node)
	{
		mNode = node;
	}
}
