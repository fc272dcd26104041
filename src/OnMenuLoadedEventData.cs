/// <summary>
/// A menu has been loaded and shown.
/// </summary>
public class OnMenuLoadedEventData : GameEventData
{
	public enum Menu
	{
		CampaignLocalFightsMap,
		EventsLocalFightsMap,
		MissionPreview,
		Inventory,
		ChangeItem,
		ChangeItemEquip,
		UpgradeItem,
		UpgradeItemComplete,
	}

	public Menu menu;

	public OnMenuLoadedEventData(Menu loadedMenu)
	{
		menu = loadedMenu;
	}
}
