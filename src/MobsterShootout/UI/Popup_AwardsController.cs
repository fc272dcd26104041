/*
 * Shows one award at a time in a repeatable popup: soft currency, hard currency or an item.
 * OnShowDataItem, an override of the repeatable base, receives each award, switches both effects
 * off, clears the modifier list, then sets the visible sections, amount text, rarity colours and
 * effect for the award type. Consumables that are currency use the currency layout, while combat
 * items fill itemModifierList, which Get_GluiData returns as data records. The award icon is
 * created on the first enable and reused after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace MobsterShootout.UI
{
	public class Popup_AwardsController : Popup_RepeatableBase<Popup_AwardsController.AwardParams>, IGluiActionHandler, IGluiDataSource
	{
		public enum AwardTypeEnum
		{
			SC,
			HC,
			Item
		}

		/// <summary>
		/// AwardAmount is used for SC and HC awards; AwardItem and IsBossGun only for Item awards.
		/// </summary>
		public class AwardParams
		{
			public Popup_AwardsController.AwardTypeEnum AwardType;

			public int AwardAmount;

			public ItemData AwardItem;

			public bool IsBossGun;
		}

		public GluiText ItemNameText;

		public GameObject ItemAwardIconPrefab;

		public Transform ItemAwardIconAnchor;

		public GameObject ItemAwardRootGameObject;

		public GameObject ModifierListRootGameObject;

		public GluiList_Base ModifierScrollList;

		public GameObject CurrencyRootGameObject;

		public GameObject SCRootGameObject;

		public GameObject HCRootGameObject;

		public GluiText CurrencyAmountText;

		public ColorByRarity[] RarityColorObjects;

		public SimpleFXSpawner NormalFX;

		public SimpleFXSpawner BossGunFX;

		private InventoryIconController itemAwardIconController;

		/// <summary>
		/// Rebuilt for every award shown and returned by Get_GluiData.
		/// </summary>
		private List<ModifierInfoController.ModifierInfoData> itemModifierList = new List<ModifierInfoController.ModifierInfoData>();

		protected override string ActionToOpen
		{
			get
			{
				return "Popup_Awards";
			}
		}

		private void CreateInventoryIcon()
		{
			// Parented under the anchor with an identity local transform, so the icon takes the
			// anchor's position, rotation and scale.
			GameObject iconObject = UnityEngine.Object.Instantiate(this.ItemAwardIconPrefab) as GameObject;
			iconObject.transform.parent = this.ItemAwardIconAnchor.transform;
			iconObject.transform.localPosition = Vector3.zero;
			iconObject.transform.localRotation = Quaternion.identity;
			iconObject.transform.localScale = Vector3.one;
			iconObject.name = "ItemAwardIconObject";
			this.itemAwardIconController = iconObject.GetComponent<InventoryIconController>();
			// Large icons are used at every quality setting except Low.
			this.itemAwardIconController.adaptor.UseLargeIcon = (PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low);
		}

		protected override void OnEnable()
		{
			// Created only once; later enables reuse the same icon.
			if (this.itemAwardIconController == null)
			{
				this.CreateInventoryIcon();
			}
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Both effects are switched off so none is still active when the popup opens again.
			this.NormalFX.gameObject.SetActive(false);
			this.BossGunFX.gameObject.SetActive(false);
		}

		protected override void OnShowDataItem(Popup_AwardsController.AwardParams dataItem)
		{
			Popup_AwardsController.AwardParams curAward = dataItem;
			// Cleared first so a currency award shows no modifiers left from an earlier item
			// award.
			this.itemModifierList.Clear();
			this.NormalFX.gameObject.SetActive(false);
			this.BossGunFX.gameObject.SetActive(false);
			switch (curAward.AwardType)
			{
			case Popup_AwardsController.AwardTypeEnum.Item:
				this.ShowItemAward(curAward);
				break;
			case Popup_AwardsController.AwardTypeEnum.SC:
				this.ShowSCAward(curAward.AwardAmount);
				break;
			case Popup_AwardsController.AwardTypeEnum.HC:
				this.ShowHCAward(curAward.AwardAmount);
				break;
			}
			// Raised for every award shown, whatever its type.
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnShowPopupAwardEventData());
		}

		private void ShowHCAward(int awardAmount)
		{
			this.ItemAwardRootGameObject.SetActive(false);
			this.ModifierListRootGameObject.SetActive(false);
			this.CurrencyRootGameObject.SetActive(true);
			this.SCRootGameObject.SetActive(false);
			this.HCRootGameObject.SetActive(true);
			// N0 groups digits with no decimals; e.g. 12500 shows as 12,500 in an English culture,
			// after the localized currency name.
			this.CurrencyAmountText.Text = string.Format("{0} x {1:N0}", StringUtils.GetStringFromStringTag("UI_HC_Name"), awardAmount);
			this.NormalFX.gameObject.SetActive(true);
			this.ItemNameText.Text = string.Empty;
			// Currency awards always use rarity 1.
			this.SetRarityColors(1);
		}

		private void ShowSCAward(int awardAmount)
		{
			this.ItemAwardRootGameObject.SetActive(false);
			this.ModifierListRootGameObject.SetActive(false);
			this.CurrencyRootGameObject.SetActive(true);
			this.SCRootGameObject.SetActive(true);
			this.HCRootGameObject.SetActive(false);
			this.CurrencyAmountText.Text = string.Format("{0} x {1:N0}", StringUtils.GetStringFromStringTag("UI_SC_Name"), awardAmount);
			this.NormalFX.gameObject.SetActive(true);
			this.ItemNameText.Text = string.Empty;
			this.SetRarityColors(1);
		}

		private void ShowItemAward(Popup_AwardsController.AwardParams curAward)
		{
			// Items that are neither combat nor consumable data only get the reset done in
			// OnShowDataItem, and the sections from the previous award stay visible.
			if (curAward.AwardItem is CombatItemData)
			{
				this.ItemAwardRootGameObject.SetActive(true);
				this.CurrencyRootGameObject.SetActive(false);
				this.itemAwardIconController.SetGluiCustomElementData(curAward.AwardItem);
				this.SetRarityColors(curAward.AwardItem.Rarity);
				this.ModifierListRootGameObject.SetActive(true);
				this.CurrencyAmountText.Text = string.Empty;
				CombatItemData combatItemData = curAward.AwardItem as CombatItemData;
				this.ItemNameText.Text = combatItemData.ItemName;
				List<string> modifierNames = combatItemData.ModifierNames;
				// Modifier i is enabled when i is below the unlocked count, and
				// UpgradesRequiredForModifier takes i + 1; e.g. with 3 modifiers and 1 unlocked,
				// only the first is enabled and the second asks for modifier 2's upgrades.
				for (int i = 0; i < modifierNames.Count; i++)
				{
					this.itemModifierList.Add(new ModifierInfoController.ModifierInfoData
					{
						ModifierName = modifierNames[i],
						Enabled = (i < combatItemData.UnlockedModifierCount),
						Pending = false,
						UnlockLevel = combatItemData.UpgradesRequiredForModifier(i + 1)
					});
				}
				if (curAward.IsBossGun)
				{
					this.BossGunFX.gameObject.SetActive(true);
				}
				else
				{
					this.NormalFX.gameObject.SetActive(true);
				}
				// Redrawn after the list is filled so the new modifiers are shown.
				this.ModifierScrollList.Redraw();
			}
			else if (curAward.AwardItem is ConsumableItemData)
			{
				ConsumableItemData consumableItemData = curAward.AwardItem as ConsumableItemData;
				// Currency consumables use the currency layout with Count as the amount.
				if (consumableItemData.ConsumableType == ConsumableItemData.ConsumableTypeEnum.SoftCurrency)
				{
					this.ShowSCAward(consumableItemData.Count);
				}
				else if (consumableItemData.ConsumableType == ConsumableItemData.ConsumableTypeEnum.HardCurrency)
				{
					this.ShowHCAward(consumableItemData.Count);
				}
				else
				{
					this.ItemAwardRootGameObject.SetActive(true);
					this.CurrencyRootGameObject.SetActive(false);
					this.itemAwardIconController.SetGluiCustomElementData(curAward.AwardItem);
					this.SetRarityColors(curAward.AwardItem.Rarity);
					this.ModifierListRootGameObject.SetActive(false);
					this.NormalFX.gameObject.SetActive(true);
					this.CurrencyAmountText.Text = string.Format("{0} x {1:N0}", consumableItemData.ItemName, consumableItemData.Count);
					this.ItemNameText.Text = string.Empty;
				}
			}
		}

		private void SetRarityColors(int rarity)
		{
			// A null array or null entries are skipped.
			if (this.RarityColorObjects != null)
			{
				ColorByRarity[] rarityColorObjects = this.RarityColorObjects;
				for (int i = 0; i < rarityColorObjects.Length; i++)
				{
					ColorByRarity colorByRarity = rarityColorObjects[i];
					if (colorByRarity != null)
					{
						colorByRarity.SetRarity(rarity);
					}
				}
			}
		}

		public void Get_GluiData(string dataFilterKey, string dataFilterKeySecondary, GluiDataScan_AdditionalParameters additionalParameters, out object[] records)
		{
			if (this.itemModifierList != null)
			{
				// ToArray returns a new array, so later Clear calls do not change records already
				// returned.
				records = this.itemModifierList.ToArray();
			}
			else
			{
				records = new object[0];
			}
		}
	}
}
