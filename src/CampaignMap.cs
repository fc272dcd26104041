using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets the inherited BaseMap callbacks run in the editor as well as in play.
/// </summary>
[ExecuteInEditMode]
public class CampaignMap : BaseMap {

	/// <summary>
	/// Before its icons are made the map takes the current runs of the events, and tells once of an
	/// event that ended under the player.
	/// </summary>
	protected override void OnInitialize()
	{
		Singleton<CombatContextManager>.Instance.RefreshCurrentData();
		if (GluiPersistentDataCache.Instance.GetData("EventNoLongerActive") != null)
		{
			GluiPersistentDataCache.Instance.Remove("EventNoLongerActive");
			MobsterShootout.UI.Popup.Show(StringUtils.GetStringFromStringTag("Event_inactive"), StringUtils.GetStringFromStringTag("Event_select_active"), MobsterShootout.UI.Popup.ButtonOptions.Ok);
		}
	}

	/// <summary>
	/// One icon for each region node of the tree, stacked down the map one MaxYspacing apart as
	/// LocalFightsMap stacks its main fights.
	/// </summary>
	protected override void GenerateLocationItems()
	{
		float curY = this.Size.y * 0.5f;
		this.ForEachNode(delegate(CampaignNode regionNode)
			{
				curY -= MaxYspacing;
				GluiItemCatalog.Item locItem = AddObject(null, GluiItemCatalog.Item.Type.Icon, regionNode, new Vector2(0.0f, curY));
				locItem.size = LocationIconSize;
			});
		TotalHeight = Mathf.Abs(curY) + Size.y;
	}
}
