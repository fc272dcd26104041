/*
 * Drives the pre-fight mission screen for the fight currently held by CombatContextManager. Awake
 * builds the loot icon and the optional event banner once, and each OnEnable fills them in from
 * the current fight. OnEnable also refreshes the energy cost, boss art and weapon requirement.
 * Update watches an event region's time window and sends the player back to the map when it
 * lapses, until HandleAction starts a fight and sets cancelEventUpdateCheck. HandleAction gates
 * the fight on energy and, when the designer flag is on, on equipped upgrades, then deducts energy
 * and loads the level. GetEnergyCost feeds both the displayed cost and the deduction, so they
 * match.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
	public class Menu_MissionPreviewController : MonoBehaviour, IGluiActionHandler
	{
		
		public GluiStandardButtonContainer FightButton;
		public GluiText EnergyCostText;
		public GameObject ChanceToEarnIconPrefab;
		public Transform ChanceToEarnIconAnchor;
		public GameObject ChanceToEarnChromeRootObject;
		public GameObject RequiredWeaponGameObject;
		public GluiText RequiredWeaponTypeNameText;
		public GameObject TheBossGameObject;
        public GluiSprite BossImageSprite;
		public GluiText HeaderFlavorText;
		public ColorByRarity[] RarityColorObjects;
		public GluiStandardButtonContainer ShowItemButton;

        public GameObject EventBannerPrefab;
        public Transform BannerMarker;
        /// <summary>
        /// Created in Awake only when EventBannerPrefab is set and null otherwise; every use checks
        /// for null first.
        /// </summary>
        private EventBannerItemController eventBanner;

        /// <summary>
        /// Set by HandleAction once the level load starts so Update stops its time-range check;
        /// OnEnable clears it again for event fights.
        /// </summary>
        private bool cancelEventUpdateCheck;

        /// <summary>
        /// Played by HandleAction when a non-boss fight starts; the boss key below is used instead
        /// when the fight record is a boss.
        /// </summary>
        [DataBundleSchemaFilter(typeof(UMusicEventSchema), false)]
        [HideInInspector]public DataBundleRecordKey OnFightEntryMusicEvent;

        [DataBundleSchemaFilter(typeof(UMusicEventSchema), false)]
        [HideInInspector]public DataBundleRecordKey OnBossFightEntryMusicEvent;

        /// <summary>
        /// Both widgets are built once per component lifetime, so OnEnable only fills them with
        /// data.
        /// </summary>
        void Awake()
        {
			CreateInventoryIcon();
            CreateEventBanner();
        }

        void OnDestroy()
        {
            // Outside play mode nothing is torn down.
            if (!Application.isPlaying)
                return;

            // The banner is a separate instance, left unparented when BannerMarker is missing, so
            // it is destroyed explicitly along with this screen.
            if(eventBanner != null)
                Destroy(eventBanner.gameObject);
        }

        private void CreateInventoryIcon()
        {
			// Expects ChanceToEarnIconPrefab and ChanceToEarnIconAnchor to be assigned; the
			// instance is reset to the anchor's origin with identity rotation and unit scale.
			GameObject object_instance = Instantiate(ChanceToEarnIconPrefab) as GameObject;
			object_instance.transform.parent = ChanceToEarnIconAnchor.transform;
			object_instance.transform.localPosition = Vector3.zero;
			object_instance.transform.localRotation = Quaternion.identity;
			object_instance.transform.localScale = Vector3.one;
			object_instance.name = "ChanceToEarnIconObject";
			
			// Cached for OnEnable, which fills it with the best loot item each time the screen
			// opens.
			chanceToEarnIconController = object_instance.GetComponent<InventoryIconController>();
        }

        private void CreateEventBanner()
        {
            if (EventBannerPrefab != null)
            {
                GameObject object_instance = Instantiate(EventBannerPrefab) as GameObject;
                if (object_instance != null)
                {
                    eventBanner = object_instance.GetComponent<EventBannerItemController>();
                    // Without a marker the banner keeps its instantiated transform instead of
                    // being placed under the marker.
                    if (BannerMarker != null)
                    {
                        eventBanner.transform.parent = BannerMarker.transform;
                        eventBanner.transform.localPosition = Vector3.zero;
                        eventBanner.transform.localScale = Vector3.one;
                    }
                }
            }
        }

		private void OnEnable()
		{
            // Everything through the loot setup needs a current fight; the persistent-menu call
            // and the menu-loaded event below run even when there is none.
            if (Singleton<CombatContextManager>.Exists)
            {
                if (Singleton<CombatContextManager>.Instance.CurrentFight != null)
                {
                    if (eventBanner != null)
                    {
                        if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
                        {
                            cancelEventUpdateCheck = false;
                            // Sets this flag on the shared event schema before handing that same
                            // schema to the banner.
                            Singleton<CombatContextManager>.Instance.CurrentRegionData.EventSchema.UseLeftArtIcon = true;
                            eventBanner.gameObject.SetActive(true);
                            eventBanner.SetGluiCustomElementData(Singleton<CombatContextManager>.Instance.CurrentRegionData.EventSchema);

                            // make sure this is non interactive
                            eventBanner.AllowButtonInput(false);
                            eventBanner.AllowButtonUpdate(false);

                            // In an event context the banner takes the header's place; outside one
                            // the header shows and the banner hides. When no banner exists the
                            // header is left as it was.
                            HeaderFlavorText.gameObject.SetActive(false);
                        }
                        else
                        {
                            HeaderFlavorText.gameObject.SetActive(true);
                            eventBanner.gameObject.SetActive(false);
                        }
                    }

					LocationSchema fightSchema = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;
					
					// Uses the same calculation HandleAction deducts, so the shown cost matches
					// what is spent; a cost of 5 shows as x5.
					EnergyCostText.Text = string.Format("x{0}", GetEnergyCost().ToString());
					
					// set mission background
					if(fightSchema.IsBoss)
					{
						// A boss fight shows its own art in full colour with the boss marker. Any
						// other fight shows the next boss's art, black and desaturated, or no
						// texture when GetNextBossFight yields null.
						SetBossBackground(Singleton<CombatContextManager>.Instance.CurrentFightData, true);
					}
					else
					{
						SetBossBackground(Singleton<CombatContextManager>.Instance.CurrentFightData.GetNextBossFight(), false);
					}
					
					// set gun restriction
					bool has_gun_restriction = !string.IsNullOrEmpty(fightSchema.Gun_Requirement);
					// The requirement panel shows only when the fight names a gun type; that key
					// is looked up in the GunTypeVisuals table for its localized name.
					RequiredWeaponGameObject.SetActive(has_gun_restriction);
					
					if(has_gun_restriction)
					{
						GunTypeVisualsSchema type_schema = DataBundleRuntime.Instance.InitializeRecord<GunTypeVisualsSchema>("GunTypeVisuals", fightSchema.Gun_Requirement);
						string gun_type_name = StringUtils.GetStringFromStringRef(type_schema.stringRef);
						
						RequiredWeaponTypeNameText.Text = gun_type_name;
					}
					
					// set reward chances
					lootItem = Singleton<CombatContextManager>.Instance.LootManager.GetBestItemForCurrentFight();
					
					// With no loot candidate the whole chance-to-earn panel is hidden; lootItem is
					// also what the ShowItemButton action reads.
					if(lootItem == null)
					{
						ChanceToEarnChromeRootObject.SetActive(false);
					}
					else
					{
						ChanceToEarnChromeRootObject.SetActive(true);
						chanceToEarnIconController.SetGluiCustomElementData(lootItem);
						chanceToEarnIconController.UseMaxPowerText(true);
						
						if(RarityColorObjects != null)
						{
							foreach(ColorByRarity current_object in RarityColorObjects)
							{
								if(current_object != null)
								{
									// Every non-null rarity widget is tinted to the loot item's
									// rarity.
									current_object.SetRarity(lootItem.Rarity);
								}
							}
						}
					}
					
					// Re-enabled on each open because Update turns it off when an event expires.
					FightButton.Usable = true;
					
					// Ensure Upgrade and Modifier effects have been handed off to the player inventory (but don't make the player wait)
					UIUtilities.CheckForFinishedUpgradesAndModifiers();
				}
            }
            UIUtilities.TrySetPersistentMenusActive(true, false);

            //Send register event.
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.MissionPreview));
        }

        public void Update()
        {
            // This will fire if the User does not click the button during the last seconds of the active window.
            if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
            {
                // A current UTC time equal to DateTime.MinValue counts as the window having
                // closed. This clears the region, returns to the map and returns early, so the
                // second check does not also fire.
                if (Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue && ServerTime.GetCurrentUTCTime() == DateTime.MinValue)
                {
                    Singleton<CombatContextManager>.Instance.CurrentRegion = null;
                    GluiActionSender.SendGluiAction("Menu_EnterMap");
                    FightButton.Usable = false;
                    return;
                }
            }
            
            // This will fire if the ClockData differs enough from the saved timeframe to invalidate a running event.
            if (!cancelEventUpdateCheck && Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
            {
                // Unlike the first check, this one also records EventNoLongerActive in the
                // persistent cache before returning to the map, and it is skipped once a fight is
                // launching.
                if (Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue && !Singleton<CombatContextManager>.Instance.CurrentEventWithinTimeRange)
                {
                    Singleton<CombatContextManager>.Instance.CurrentRegion = null;
                    SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("EventNoLongerActive", true);
                    GluiActionSender.SendGluiAction("Menu_EnterMap");
                    FightButton.Usable = false;
                }
            }
        }

        /// <summary>
        /// Shows a popup for the first equipped item found upgrading and returns true at once, so
        /// at most one popup appears; returns false when no equipped item is upgrading.
        /// </summary>
        bool CheckForUpgradeInProgress()
		{
			foreach(CombatItemData current in SaveData.Instance.playerSave.GetAllEquippedItems())
			{
				// The Ok handler below captures this local item.
				CombatItemData currentItem = current;

				if(currentItem != null && currentItem.IsUpgrading == true)
				{
					Popup.Show(StringUtils.GetStringFromStringRef("LocalizedStrings.UI_UpgradeInProgressHeader"), StringUtils.GetStringFromStringRef("LocalizedStrings.UI_GunUpgradeInProgressText"), Popup.ButtonOptions.OkCancel, (Popup.PopupResult result) =>
						{
							if (result == Popup.PopupResult.Ok)
							{
								// Confirming stores the item's default loadout slot so the
								// item-change menu can open on it.
								SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", currentItem.DefaultLoadoutSlot);

								GluiActionSender.SendGluiAction("Menu_ChangeItem", this.gameObject);
							}
						});
					
					return true;
				}
			}

            return false;
		}

        bool gotBlockFightIfUpgradeInProgress = false;
        bool blockFightIfUpgradeInProgress = false;
        /// <summary>
        /// Read from designer variables on first access only and cached for the rest of this
        /// component's life; later changes to the variable are not seen.
        /// </summary>
        bool BlockFightIfUpgradeInProgress
        {
            get
            {
                if (!gotBlockFightIfUpgradeInProgress)
                {
                    SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<bool>("DesignerVariables", "BlockFightIfUpgradeInProgress", out blockFightIfUpgradeInProgress, false, true);
                    gotBlockFightIfUpgradeInProgress = true;
                }
                return blockFightIfUpgradeInProgress;
            }
        }

		public bool HandleAction(string action, GameObject sender, object data)
		{
			// While an event is outside its time range the action is left unhandled, so neither
			// button responds.
			if(Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event && 
			    !Singleton<CombatContextManager>.Instance.CurrentEventWithinTimeRange)
			{
				return false;
			}

            if (FightButton != null && action == FightButton.FirstOnReleaseAction)
            {
                LocationSchema fightSchema = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;
                // Computed once so the check and the deduction use the same value. With energy
                // below the cost, the need-energy popup opens and the action counts as handled
                // without starting anything.
                int energy_cost = GetEnergyCost();

                // Check to see if you have any enegy to fight the mob
                if (SaveData.Instance.Energy < energy_cost)
                {
                    Popup_NeedMoreEnergyController.ShowNeedEnergy();
                    return true;
                }

                // block the fight if upgrade in progress
                if (BlockFightIfUpgradeInProgress && CheckForUpgradeInProgress())
                {
                    // The fight is held back only when the designer flag is on and an equipped
                    // item is upgrading; the popup from CheckForUpgradeInProgress takes over.
                    return true;
                }

                if (fightSchema.IsBoss)
                {
                    SingletonSpawningMonoBehaviour<UMusicManager>.Instance.PlayByKey(OnBossFightEntryMusicEvent);
                }
                else
                {
                    SingletonSpawningMonoBehaviour<UMusicManager>.Instance.PlayByKey(OnFightEntryMusicEvent);
                }

                // Energy is taken only after every gate above has passed and the entry music has
                // started.
                SaveData.Instance.Energy -= energy_cost;

                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(FightButton.gameObject));

                // from here on shouldn't have input anymore
                SingletonMonoBehaviour<LoadingScreen>.Instance.LoadLevel(fightSchema.Environment, action, false, null);
                // From here Update no longer ends the screen over the event time range, though its
                // server-time check still runs.
                cancelEventUpdateCheck = true;
                return true;
            }
            else if(ShowItemButton != null && action == ShowItemButton.FirstOnReleaseAction)
			{
				// Only CombatItemData loot can be shown in the upgrade popup, which opens with its
				// upgrade controls hidden; other items, or none, still consume the action.
				if(lootItem != null && lootItem is CombatItemData)
				{
					SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("DISPLAYED_INVENTORY_ITEM", (CombatItemData)lootItem);
					Popup_ItemUpgradeController.HideUpgradeAbility = true;
					GluiActionSender.SendGluiAction("Popup_ItemUpgrade", this.gameObject);
				}
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Sets the sprite texture from the AI record of bossData's fight, or clears it when
		/// bossData is null.
		/// </summary>
		void SetBossBackground(FightData bossData, bool isBoss)
		{
			Texture2D boss_group_texture = null;
			if(bossData != null)
			{
				boss_group_texture = AISchema.GetBossBGTexture(bossData.fightRecord.AI);
			}
            BossImageSprite.Texture = boss_group_texture;

            if (isBoss)
			{
				TheBossGameObject.SetActive(true);
                BossImageSprite.Color = Color.white;
                BossImageSprite.AutoShader = GluiWidget.ShaderType.Auto_GluiAlphaBlend_Default;
			}
			else
			{
				TheBossGameObject.SetActive(false);
                BossImageSprite.Color = Color.black;
                BossImageSprite.AutoShader = GluiWidget.ShaderType.Auto_GluiAlphaBlend_Desaturate;
			}
		}
		
		/// <summary>
		/// With a BossProgression table, picks the row whose Index equals Wins + 1, capped at the
		/// row count: with 3 rows, 0 wins gives 1 and 5 wins gives 3. If no row has that Index, a
		/// warning is logged and the location's Energy_Cost is used. Energy_Cost is also used when
		/// there is no table.
		/// </summary>
		int GetEnergyCost()
		{
			LocationSchema fightSchema = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;
			int energy_cost = 0;
			
			// if fight has progressions
			if(DataBundleRecordTable.IsNullOrEmpty(fightSchema.BossProgression) == false)
			{
				BossProgressionSchema[] progression_schemas = fightSchema.BossProgression.InitializeRecords<BossProgressionSchema>();

				// get progression key (representing what the player will face next)
				int progressionKey = Mathf.Min(
					(Singleton<CombatContextManager>.Instance.CurrentFightData.Wins + 1), // on Boss fight progressions don't increase after beating the boss
                    progression_schemas.Length);

                // get schema
                BossProgressionSchema schema = Array.Find(progression_schemas, (BossProgressionSchema row) =>
                    {
                        // Matches on the row's Index field, not its array position, so rows may be
                        // stored in any order.
                        return row.Index == progressionKey;
                    });
					
				if(schema != null)
				{
					energy_cost = schema.EnergyCost;
				}
				else
				{
					Debug.LogWarning("Couldn't find an appropriate boss progression schema with an index of " +  progressionKey + " using default location energy cost instead");
					energy_cost = fightSchema.Energy_Cost;
				}
			}
			else
			{
				// use the fight energy cost
				energy_cost = fightSchema.Energy_Cost;
			}
			
			return energy_cost;
		}
		
		/// <summary>
		/// Set once in Awake by CreateInventoryIcon.
		/// </summary>
		private InventoryIconController chanceToEarnIconController = null;
		/// <summary>
		/// Best loot item for the current fight, refreshed by each OnEnable; null when there is
		/// none.
		/// </summary>
		private ItemData lootItem = null;
	}
}
