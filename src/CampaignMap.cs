using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets the inherited BaseMap callbacks run in the editor as well as in play.
/// </summary>
[ExecuteInEditMode]
public class CampaignMap : BaseMap {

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
