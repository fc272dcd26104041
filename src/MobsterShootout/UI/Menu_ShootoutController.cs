/*
 * Runs the in-fight HUD as a singleton: player and enemy health meters, ammo count, headshot and
 * nutshot banners, the pause button and an end-of-fight rating prompt. While enabled it subscribes
 * to damage, health, ammo and intro events on GameEventBroker, and it unsubscribes on disable. HUD
 * visibility events stay subscribed from Start to OnDestroy. Health percentages pass through
 * designer-defined curves before reaching the meters, and the world-space enemy meter, created
 * once, is moved each Update to the AI's health bar locator. Pause button screen bounds are
 * recomputed whenever its visibility is set, so callers can test whether a point lands on it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MobsterShootout.UI
{
	public class Menu_ShootoutController : SingletonMonoBehaviour<Menu_ShootoutController>, IGluiActionHandler
	{
		public GluiMeter			PlayerHealthAbsoluteMeter;
		public ProgressBarEaser		PlayerHealthEasingMeter;
		
		public SimpleFXSpawner      HealthRegenChunkFX;
		public SimpleFXSpawner      HealthRegenContinuousFX;
		public SimpleFXSpawner      BloodDripFX;

        public GluiText             HeadshotText;
        public GluiTweener          HeadshotTweener;
        public GluiText             NutshotText;
        public GluiTweener          NutshotTweener;

		public GluiText				BulletNumberText;

		public GameObject			VisualComponentsRoot;

		public GameObject			PauseButton;
		public GameObject           EnemyHealthMeterPrefab;

        private GameObject          enemyHealthMeterObject;
        private GluiMeter			enemyHealthAbsoluteMeter;
        private ProgressBarEaser	enemyHealthEasingMeter;

        /// <summary>
        /// Hides the enemy meter while false; cleared on enable and when the intro starts, and set
        /// when the intro ends or by HUD events.
        /// </summary>
        private bool ShowHealthBar = false;
        /// <summary>
        /// Limits the continuous regen effect to one spawn per enable; OnDisable resets it.
        /// </summary>
        private bool alreadyPlayedHealthRegenContinuousFX = false;

        private bool showPauseButton = true;
        /// <summary>
        /// Setting the property applies the visibility at once and recomputes the pause bounds.
        /// </summary>
        public bool ShowPauseButton
        {
            get { return showPauseButton; }
            set
            {
                showPauseButton = value;
                SetPauseButtonEnabled(showPauseButton);
            }
        }

        /// <summary>
        /// Breakpoints from health fraction (Key) to bar fill (Value), starting at (0,0) and ending
        /// at (1,1). Null when the designer table has no keys, which leaves values unconverted.
        /// </summary>
        private Pair<float, float>[] enemyHealthKeys;
        private Pair<float, float>[] playerHealthKeys;

		protected void OnIntroAnimationEvent(System.Object sender, GameEventData eData)
		{
			IntroAnimationEvent evData = (IntroAnimationEvent)eData;

			switch(evData.EventTypeName)
			{
				case IntroAnimationEvent.EventType.OnStart:
					// The enemy bar stays hidden while the intro animation plays.
					ShowHealthBar = false;
					break;
				case IntroAnimationEvent.EventType.OnEnd:
					ShowHealthBar = true;
					break;
			}
		}

        protected void OnShootoutHUDEvent(System.Object sender, GameEventData eData)
        {
            ShootoutHUDEventData evData = (ShootoutHUDEventData)eData;

			// kRoot toggles the whole HUD and also drives the health bar and pause button;
			// kHealthBar and kPauseButton each toggle only their own element.
			if((evData.miUIComponents & ShootoutHUDEventData.EUIComponents.kRoot) != 0)
            {
                VisualComponentsRoot.SetActive(evData.EnableHUD);
			}
			
			if((evData.miUIComponents & ShootoutHUDEventData.EUIComponents.kRoot) != 0 || 
				(evData.miUIComponents & ShootoutHUDEventData.EUIComponents.kHealthBar) != 0)
			{
				ShowHealthBar = evData.EnableHUD;
			}

			if((evData.miUIComponents & ShootoutHUDEventData.EUIComponents.kRoot) != 0 || 
				(evData.miUIComponents & ShootoutHUDEventData.EUIComponents.kPauseButton) != 0)
			{
				ShowPauseButton = evData.EnableHUD;
			}
        }

        protected void OnHealthChangeEvent(System.Object sender, GameEventData eData)
        {
            CharacterHealthModificationEvent evData = (CharacterHealthModificationEvent)eData;

            if( evData.Character == Character.Type.Player )
            {
				// Player health goes through the player curve; the absolute meter jumps to the new
				// value while the easing meter animates toward it.
				float healthValue = ConvertEnemyHealthValueToBarValue(evData.NewHealthPercentage, playerHealthKeys);	

                PlayerHealthAbsoluteMeter.Value = healthValue;
                PlayerHealthEasingMeter.EaseTo(healthValue);

                // Only a loss spawns the blood drip. It is placed at the meter's effect attach
                // point in x and y and keeps the effect's own z.
                if ( !evData.GainedHealth )
                {
                    Vector2 healthBarScreenPos = (Vector2)PlayerHealthAbsoluteMeter.EffectAttachPoint;
                    BloodDripFX.transform.position = new Vector3(healthBarScreenPos.x, healthBarScreenPos.y, BloodDripFX.transform.position.z);
                    BloodDripFX.Spawn();
                }
            }
            else if( evData.Character == Character.Type.AI )
            {				
                // Enemy health uses the enemy curve; enemyHealthAbsoluteMeter exists only once
                // OnEnable has found the prefab's meter_health child.
                float healthValue = ConvertEnemyHealthValueToBarValue(evData.NewHealthPercentage, enemyHealthKeys);

                enemyHealthAbsoluteMeter.Value = healthValue;
                enemyHealthEasingMeter.EaseTo(healthValue);
            }
        }

        protected void OnDamageEvent(System.Object sender, GameEventData eData)
        {
			CharacterDamageEvent evData = (CharacterDamageEvent)eData;

            if ( evData.Character == Character.Type.AI )
            {
				// output messages based on collision type
                CollisionRegionSchema collision = TargetCollision.getCollisionRegion(TargetCollision.CollisionType.AI, evData.HealthModContext.HitLocation);
				
				// Each hit shows one banner, hides the other and tweens the shown one to End.
				// HandleAction later tweens it back to Start and hides it when that finishes.
				// Other hit regions change nothing.
				if( collision.name == AvatarAnimationEnum.head_col )
				{
					HeadshotText.Visible = true;
					NutshotText.Visible = false;
					// kick off tween
					HeadshotTweener.Go(GluiTransition.Position.End);
				}
				else if( collision.name == AvatarAnimationEnum.nut_col )
				{
					HeadshotText.Visible = false;
					NutshotText.Visible = true;
					// kick off tween
					NutshotTweener.Go(GluiTransition.Position.End);
                }
            }
        }
		
		private void SetBulletText(int ammoCount)
		{
				BulletNumberText.Text = string.Format("{0}", ammoCount);
		}

        protected void OnAmmoChangeEvent(System.Object sender, GameEventData eData)
        {
			GunAmmoChangeEvent evData = (GunAmmoChangeEvent)eData;
			
			// Only the player's ammo is shown.
			if( evData.Character == Character.Type.Player )
			{
				SetBulletText(evData.NewAmmoCount);
			}
        }
		
        private void UpdateEnemyHealthBarPosition()
        {
            if (enemyHealthMeterObject == null)
            {
                return;
            }

            // Nothing moves outside a shootout or when the AI has no health bar locator.
            if (!GameSpecificUtils.IsCurrentlyInShootout())
            {
                return;
            }

            AICharacter aiCharacter = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetAICharacter();
            if (aiCharacter != null)
            {
                if (aiCharacter.HealthBarLocator == null)
                {
                    return;
                }

                Vector3 locatorPosition = aiCharacter.HealthBarLocator.transform.position;
                Vector3 barPosition = locatorPosition;
                // When hidden, the bar is moved to y = -10000 instead of being deactivated.
                if (!ShowHealthBar)
                {
                    barPosition = new Vector3(0.0f, -10000.0f, 0.0f);
                }
                enemyHealthMeterObject.transform.position = barPosition;

                Camera mainCamera = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera;
                // The bar is rotated along the line from the environment camera to it, so its
                // forward axis points away from the camera.
                Vector3 targetDir = barPosition - mainCamera.transform.position;
                targetDir.Normalize();

                Quaternion barRotation = Quaternion.LookRotation(targetDir);
                enemyHealthMeterObject.transform.rotation = barRotation;
            }
        }

        private void Update()
        {
            UpdateEnemyHealthBarPosition();
        }

        private void OnEnable()
        {
            // Keys are loaded before the health events are subscribed, and only once, since
            // non-null arrays are kept.
            StoreEnemyHealthBarKeys();

            ShowHealthBar = false;

            if (!HealthRegenContinuousFX.Initialized)
            {
                HealthRegenContinuousFX.Initialize();
            }

            // The meter is created on the first enable only and parented to this HUD, so later
            // enables reuse it. Its scale comes from the EnemyHealthBarScale designer variable,
            // defaulting to 0.008 on each axis.
            if (enemyHealthMeterObject == null)
            {
                enemyHealthMeterObject = Instantiate(EnemyHealthMeterPrefab) as GameObject;
                enemyHealthMeterObject.transform.parent = transform;
                enemyHealthMeterObject.transform.localScale = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<Vector3>("EnemyHealthBarScale", new Vector3(0.008f, 0.008f, 0.008f));
                
                enemyHealthEasingMeter = enemyHealthMeterObject.GetComponentInChildren<ProgressBarEaser>();
                GluiMeter[] gluiMeters = enemyHealthMeterObject.GetComponentsInChildren<GluiMeter>();
                foreach (GluiMeter curMeter in gluiMeters)
                {
                    // The absolute meter must be the child named meter_health, which is shifted
                    // 0.01 toward negative z. Without such a child the reset below has no meter to
                    // set.
                    if (curMeter.name == "meter_health")
                    {
                        Vector3 posn = new Vector3(curMeter.transform.position.x, curMeter.transform.position.y, curMeter.transform.position.z - 0.01f);
                        curMeter.transform.position = posn;
                        enemyHealthAbsoluteMeter = curMeter;
                    }
                }

                UpdateEnemyHealthBarPosition();
            }

            // Both bars start full on each enable; JumpTo sets the easing meters without
            // animating.
            PlayerHealthAbsoluteMeter.Value = 1.0f;
            PlayerHealthEasingMeter.JumpTo(1.0f);

            enemyHealthAbsoluteMeter.Value = 1.0f;
            enemyHealthEasingMeter.JumpTo(1.0f);

			GameMode gameMode = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst;
			// When no game mode exists yet, the ammo text stays as it was until
			// OnFightLoadFinished sets it.
			if( gameMode != null )
			{
				PlayerCharacter pc = gameMode.GetPlayerCharacter();
				PlayerGun gun = pc.GetGun();
				int ammoCount = gun.GetAmmoCount();
				SetBulletText(ammoCount);
			}
			
            HeadshotText.Visible = false;
            NutshotText.Visible = false;
			
			// On low quality the banner tweens animate no colour channels.
			if(PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
			{
				if(HeadshotTweener != null)
				{
					HeadshotTweener.colorChannels = GluiTweener.ColorChannelGroup.None;
				}
				
				if(NutshotTweener != null)
				{
					NutshotTweener.colorChannels = GluiTweener.ColorChannelGroup.None;
				}
			}
			
			// Applies the stored visibility, which OnDisable resets to true.
			SetPauseButtonEnabled(ShowPauseButton);

			if( SingletonMonoBehaviour<GameEventBroker>.Exists )
			{
				SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterDamageEvent>(OnDamageEvent);
				SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterHealthModificationEvent>(OnHealthChangeEvent);
				SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<GunAmmoChangeEvent>(OnAmmoChangeEvent);
				SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<IntroAnimationEvent>(OnIntroAnimationEvent);
			}

            // Hides both persistent menus and starts the loading screen fade-out once the HUD is
            // set up.
            GluiActionSender.SendGluiAction("TopPersistentMenu_Inactive", this.gameObject);
            GluiActionSender.SendGluiAction("BottomPersistentMenu_Inactive", this.gameObject);
			
			GluiActionSender.SendGluiAction("LOADING_SCREEN_BEGIN_FADE_OUT", this.gameObject);
        }

		/// <summary>
		/// Refreshes the ammo count after loading, which covers an OnEnable that ran before the
		/// game mode existed.
		/// </summary>
		public void OnFightLoadFinished()
		{
			PlayerCharacter pc = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter();
			if( pc != null )
			{
				PlayerGun gun = pc.GetGun();
				int ammoCount = gun.GetAmmoCount();
				SetBulletText(ammoCount);
			}
		}

        /// <summary>
        /// Spawns the continuous regen effect at most once until the HUD is disabled.
        /// </summary>
        public void PlayHealthRegenContinuousFX()
        {
            if (!alreadyPlayedHealthRegenContinuousFX)
            {
                HealthRegenContinuousFX.Spawn();
                alreadyPlayedHealthRegenContinuousFX = true;
            }
        }

        public void PlayHealthRegenChunkFX()
        {
            HealthRegenChunkFX.Spawn();
        }

        private void OnDisable()
        {
			if( SingletonMonoBehaviour<GameEventBroker>.Exists )
			{
				SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterDamageEvent>(OnDamageEvent);
				SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterHealthModificationEvent>(OnHealthChangeEvent);
				SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<GunAmmoChangeEvent>(OnAmmoChangeEvent);
				SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<IntroAnimationEvent>(OnIntroAnimationEvent);
			}
			// Resets the pause flag without applying it; the next OnEnable applies it.
			showPauseButton = true;
			alreadyPlayedHealthRegenContinuousFX = false;
			HealthRegenContinuousFX.Shutdown();

			// The rating prompt is considered each time the HUD is disabled.
			CheckRateMe();
       }

        private void Start()
        {
			// Unlike the other subscriptions, this one stays while the HUD is disabled, so
			// visibility events still switch HUD elements then; OnDestroy removes it.
			SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ShootoutHUDEventData>(OnShootoutHUDEvent);
		}

	    protected override void OnDestroy()
	    {
		    base.OnDestroy();

		    if( SingletonMonoBehaviour<GameEventBroker>.Exists )
		    {
			    SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ShootoutHUDEventData>(OnShootoutHUDEvent);
		    }
	    }

		/// <summary>
		/// Shows the native rating alert only when every gate passes: no shutdown, not low quality,
		/// both managers present, not already completed, and a current non-event fight with at most
		/// one win. The player must also have won a boss fight on Branch 1 or higher, or with a
		/// Fight number at least the UnlockRateMeFight designer value. With UnlockRateMeFight 3 on
		/// branch 0, fight 2 returns and fight 3 shows.
		/// </summary>
		private void CheckRateMe()
        {
            // safety checks before going any further
            if ( ApplicationUtilities.HasShutdown )
            {
                return;
            }
			
			if(PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
			{
				return;
			}
			
			if( !Singleton<CombatContextManager>.Exists || (SingletonMonoBehaviour<ShootoutManager>.Exists == false) )
			{
				return;
			}
			
			if( SaveData.Instance.RateMeCompleted )
			{
				return;
			}
			
			FightData currentFightData = null;
			LocationSchema fightSchema = null;
			if( Singleton<CombatContextManager>.Instance.CurrentFight != null )
			{
				currentFightData = Singleton<CombatContextManager>.Instance.CurrentFightData;
				fightSchema = currentFightData.fightRecord;
			}
			
			// never show on Events
            if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event ||
                fightSchema == null || currentFightData == null || currentFightData.Wins > 1)
            {
				return;
			}
			
			// level wasn't won
			if(SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult != ShootoutManager.MatchResult.PlayerWon)
			{
				return;
			}

            // Stays 0 when the variable is missing, but on branch 0 a missing variable returns
            // early anyway.
            int UnlockRateMeFightTest = 0;
			// not the required branch and fight
            if (currentFightData.IsBossFight == false || (fightSchema.Branch < 1  
                        && (SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("UnlockRateMeFight", out UnlockRateMeFightTest, 0, true) == false
					  || fightSchema.Fight < UnlockRateMeFightTest)))
			{
				return;
			}
			
            string ratinText;
            // Google builds get their own body text; the header and the three button labels are
            // shared.
            if (AJavaTools.Properties.IsBuildGoogle())
            {
                ratinText = StringUtils.GetStringFromStringRef("LocalizedStrings.RateMe_Text_Google");
            }
            else
            {
                ratinText = StringUtils.GetStringFromStringRef("LocalizedStrings.RateMe_Text");
            }

            // Passes the ApplicationUtilities object's name and AndroidRateTheGameCallback as the
            // callback target for the alert.
            AJavaTools.UI.ShowAlert(
                ApplicationUtilities.Instance.gameObject.name,
                "AndroidRateTheGameCallback",
				StringUtils.GetStringFromStringRef("LocalizedStrings.RateMe_Header"),
                ratinText,
				StringUtils.GetStringFromStringRef("LocalizedStrings.RateMe_Yes"),
				StringUtils.GetStringFromStringRef("LocalizedStrings.RateMe_Later"),
				StringUtils.GetStringFromStringRef("LocalizedStrings.RateMe_Never"));
		}
		
		/// <summary>
		/// Button values 1 and 2 mark the prompt as completed so CheckRateMe skips it from then on;
		/// any other value leaves it eligible.
		/// </summary>
		private static void RateMeCallback(int buttonPressed)
        {
            if (buttonPressed == 1 || buttonPressed == 2)
            {
                SaveData.Instance.RateMeCompleted = true;
            }
        }

		public bool HandleAction(string action, GameObject sender, object data)
		{
			// Finishing the forward tween starts the reverse tween, and finishing the reverse
			// hides the text, closing the cycle that OnDamageEvent starts.
			if(action == HeadshotTweener.actionOnDoneForward)
			{
				HeadshotTweener.Go(GluiTransition.Position.Start);
				return true;
			}
			else if(action == HeadshotTweener.actionOnDoneBackward)
			{
				HeadshotText.Visible = false;
				return true;
			}
			else if(action == NutshotTweener.actionOnDoneForward)
			{
				NutshotTweener.Go(GluiTransition.Position.Start);
				return true;
			}
			else if(action == NutshotTweener.actionOnDoneBackward)
			{
				NutshotText.Visible = false;
				return true;
			}
			
			return false;
		}

		public void SetPauseButtonEnabled(bool enabled)
		{
			// Falls back to a scene search by name when no button is assigned; if none is found,
			// nothing changes.
			if(PauseButton == null)
			{
				PauseButton = GameObject.Find("button_pause");
			}

			if(PauseButton != null)
			{
				PauseButton.SetActive(enabled);

				CalculatePauseButtonBounds();
			}
		}

		private void CalculatePauseButtonBounds()
		{
			if(PauseButton != null)
			{
				GluiStandardButtonContainer buttonContainer = PauseButton.GetComponentInChildren<GluiStandardButtonContainer>();

				if(buttonContainer != null)
				{
					// Bounds span from the container's centre minus half its size to the centre
					// plus half its size, projected through the GUI camera; a 100 by 60 size gives
					// offsets of 50 and 30.
					Vector3 halfScale = new Vector3(buttonContainer.Size.x * 0.5f, buttonContainer.Size.y * 0.5f);

					Transform objectTransform = buttonContainer.transform;
					Vector3 screenPoint1 = GluiCore.Camera.WorldToScreenPoint(objectTransform.position - halfScale);
					Vector3 screenPoint2 = GluiCore.Camera.WorldToScreenPoint(objectTransform.position + halfScale);

					PauseBounds.xMin = screenPoint1.x;
					PauseBounds.yMin = screenPoint1.y;

					PauseBounds.xMax = screenPoint2.x;
					PauseBounds.yMax = screenPoint2.y;
				}
			}
		}
		
		/// <summary>
		/// Screen-space pause area; zero-sized until the first bounds calculation, so it contains
		/// no point until then.
		/// </summary>
		private Rect PauseBounds = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		public bool IsPointOnPauseButton(Vector2 point)
		{
            // Bounds are not cleared when the button hides, so visibility is checked first.
            if (ShowPauseButton && PauseBounds.Contains(point))
			{
				return true;
			}

			return false;
		}

        // === HealthBar Converters ===

        private void StoreEnemyHealthBarKeys()
        {
            if (enemyHealthKeys == null)
            {
                enemyHealthKeys = GetHealthBarKeysFromTable("EnemyHealthbarKeys");
            }

            if (playerHealthKeys == null)
            {
                playerHealthKeys = GetHealthBarKeysFromTable("PlayerHealthbarKeys");
            }
        }

        /// <summary>
        /// Reads KeyHealthValueN and KeyHealthBarN for N = 0, 1, 2 and so on between the fixed
        /// (0,0) and (1,1) ends. KeyHealthValue0 = 0.5 and KeyHealthBar0 = 0.3 give [(0,0),
        /// (0.5,0.3), (1,1)]. When no pair is found, only the two ends remain and null is returned.
        /// </summary>
        private Pair<float, float>[] GetHealthBarKeysFromTable(string tablename)
        {
            List<Pair<float, float>> keys = new List<Pair<float, float>>();
            int keyIndex = 0;
            bool continueProcess = false;
            float healthBarVal = 0.0f;
            float keyHealthVal = 0.0f;

            keys.Add(new Pair<float, float>(0.0f, 0.0f));

            do
            {
                // Both variables of a pair must exist; the first gap stops reading, so any later
                // indices are ignored.
                if (SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>(tablename, "KeyHealthBar" + keyIndex, out healthBarVal) &&
                    SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>(tablename, "KeyHealthValue" + keyIndex, out keyHealthVal))
                {
                    continueProcess = true;

                    keys.Add(new Pair<float, float>(keyHealthVal, healthBarVal));
                }
                else
                {
                    continueProcess = false;
                }

                ++keyIndex;

            } while (continueProcess);

            keys.Add(new Pair<float, float>(1.0f, 1.0f));

            if(keys.Count > 2)
            {
                return keys.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Piecewise-linear map from health fraction to bar fill. Values at or beyond 0 and 1 pass
        /// through unchanged, as does every value when keys is null. It walks to the last key below
        /// healthVal and interpolates to the next one, relying on keys rising. With
        /// [(0,0),(0.5,0.3),(1,1)], 0.25 gives 0.15 and 0.75 gives 0.65.
        /// </summary>
        private float ConvertEnemyHealthValueToBarValue(float healthVal, Pair<float, float>[] keys)
        {
            if (healthVal <= 0.0f || healthVal >= 1.0f)
            {
                return healthVal;
            }
			
            if (keys != null)
            {
                int currentKeyIndex = 0;
                // Stops where the next key is at least healthVal, leaving keys[i].Key < healthVal
                // <= keys[i+1].Key; the closing (1,1) key bounds the walk because healthVal is
                // below 1.
                while (currentKeyIndex + 1 < keys.Length && keys[currentKeyIndex + 1].Key < healthVal)
                {
                    currentKeyIndex++;
                }

                float numerator = healthVal - keys[currentKeyIndex].Key;
                float denominator = keys[currentKeyIndex + 1].Key - keys[currentKeyIndex].Key;

                float positionAlongLine = numerator / denominator;
                return Mathf.Lerp(keys[currentKeyIndex].Value, keys[currentKeyIndex + 1].Value, positionAlongLine);
            }
			
            return healthVal;
        }
	}
}
