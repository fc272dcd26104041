/// <summary>
/// Stores the XP, soft and hard currency, and up to three item UIDs granted at one reward level,
/// keyed by that level. GiveToPlayer applies these to the save, and TakeBackFromPlayer applies the
/// same XP and currency amounts negated.
/// </summary>
[DataBundleClass(Category = "Rewards")]
public class RewardSchema
{
	[DataBundleKey]	public int rewardLevel;
	public float XP;
	public int SC;
	public int HC;
	public string weaponKey;
	public string armorKey;
	public string consumableKey;

    /// <summary>
    /// XP is always added, even when zero. Currencies change only for positive amounts, and each
    /// item key is used only when it is non-empty.
    /// </summary>
    public void GiveToPlayer()
    {
        SaveData.Instance.playerSave.PlayerLevel.AddXP(XP);

        if (SC > 0)
        {
            SaveData.Instance.ModifySoftCurrency(SC, "TUTORIAL_REWARD");
        }

        if (HC > 0)
        {
            SaveData.Instance.ModifyHardCurrency(HC, "CREDIT_NEW_PLAYER_CURRENCY", "TonsOfGuns TUTORIAL_REWARD", string.Empty);
        }

        if (!string.IsNullOrEmpty(weaponKey))
        {
            AddItem(weaponKey);
        }

        if (!string.IsNullOrEmpty(armorKey))
        {
            AddItem(armorKey);
        }

        if (!string.IsNullOrEmpty(consumableKey))
        {
            AddItem(consumableKey);
        }

    }

    public void TakeBackFromPlayer()
    {
        // As in GiveToPlayer, currency amounts of zero or less are skipped, so only positive
        // grants are reversed.
        SaveData.Instance.playerSave.PlayerLevel.AddXP(-XP);

        if (SC > 0)
        {
            SaveData.Instance.ModifySoftCurrency(-SC, "TUTORIAL_TAKE_BACK");
        }

        if (HC > 0)
        {
            SaveData.Instance.ModifyHardCurrency(-HC, "DEBIT_IN_APP_PURCHASE", "DEBIT_REINSTALL_GAME", string.Empty);
        }

        if (!string.IsNullOrEmpty(weaponKey))
        {
            RemoveItem(weaponKey);
        }

        if (!string.IsNullOrEmpty(armorKey))
        {
            RemoveItem(armorKey);
        }

        if (!string.IsNullOrEmpty(consumableKey))
        {
            RemoveItem(consumableKey);
        }
    }

    /// <summary>
    /// A UID that the factory does not turn into an item is skipped without error.
    /// </summary>
    private void AddItem(string uid)
    {
        ItemData item = ItemFactory.Create(uid);
        if(item != null)
        {
            item.AddToInventory();
        }
    }

    private void RemoveItem(string uid)
    {
    }
}
