namespace MobsterShootout.UI
{
	/// <summary>
	/// Shows, one at a time, each item whose upgrade or modifier has finished.
	/// </summary>
	public class Popup_UpgradeCompleteController : Popup_RepeatableBase<CombatItemData>
	{
		public GluiText HeaderText;

		public GluiText BodyText;

		protected override string ActionToOpen
		{
			get
			{
				return "Popup_UpgradeComplete";
			}
		}

		protected override void OnShowDataItem(CombatItemData dataItem)
		{
			this.HeaderText.Text = StringUtils.GetStringFromStringTag("upgrade_complete_header");
			this.BodyText.Text = string.Format(StringUtils.GetStringFromStringTag("upgrade_complete_body"), dataItem.ItemName);
		}
	}
}
