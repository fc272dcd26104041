using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MobsterShootout.UI;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The shootout's part of the device: the boot scene's objects that the fight code finds, the fight scene that the
	/// loading screen loads by the name its environment record gives, and the prefabs that the fight's tables name.
	/// Art is blank: a prefab holds the components and points the code looks for, a clip only its length.
	/// </summary>
	public static class Fight
	{
		/// <summary>Eye height of the player over the spawn point; the ray of a shot leaves from here.</summary>
		public const float EyeHeight = 1.2f;

		/// <summary>The enemy's collision regions: name, centre over its feet, size.</summary>
		private static readonly object[][] Regions =
		{
			new object[] { "head_col", new Vector3(0f, 1.7f, 0f), new Vector3(0.25f, 0.25f, 0.25f) },
			new object[] { "stomach_col", new Vector3(0f, 1.2f, 0f), new Vector3(0.4f, 0.35f, 0.3f) },
			new object[] { "lf_ab_col", new Vector3(0.1f, 0.95f, 0f), new Vector3(0.2f, 0.15f, 0.3f) },
			new object[] { "rt_ab_col", new Vector3(-0.1f, 0.95f, 0f), new Vector3(0.2f, 0.15f, 0.3f) },
			new object[] { "nut_col", new Vector3(0f, 0.8f, 0f), new Vector3(0.2f, 0.15f, 0.3f) },
			new object[] { "lf_shoulder_col", new Vector3(0.27f, 1.45f, 0f), new Vector3(0.15f, 0.15f, 0.3f) },
			new object[] { "rt_shoulder_col", new Vector3(-0.27f, 1.45f, 0f), new Vector3(0.15f, 0.15f, 0.3f) },
			new object[] { "lf_uparm_col", new Vector3(0.3f, 1.25f, 0f), new Vector3(0.1f, 0.25f, 0.3f) },
			new object[] { "rt_uparm_col", new Vector3(-0.3f, 1.25f, 0f), new Vector3(0.1f, 0.25f, 0.3f) },
			new object[] { "lf_loarm_col", new Vector3(0.3f, 1.0f, 0f), new Vector3(0.1f, 0.25f, 0.3f) },
			new object[] { "rt_loarm_col", new Vector3(-0.3f, 1.0f, 0f), new Vector3(0.1f, 0.25f, 0.3f) },
			new object[] { "lf_upleg_col", new Vector3(0.1f, 0.55f, 0f), new Vector3(0.18f, 0.35f, 0.3f) },
			new object[] { "rt_upleg_col", new Vector3(-0.1f, 0.55f, 0f), new Vector3(0.18f, 0.35f, 0.3f) },
			new object[] { "lf_loleg_col", new Vector3(0.1f, 0.2f, 0f), new Vector3(0.15f, 0.35f, 0.3f) },
			new object[] { "rt_loleg_col", new Vector3(-0.1f, 0.2f, 0f), new Vector3(0.15f, 0.35f, 0.3f) },
		};


		/// <summary>A finger touches the screen at the point (pixels from the bottom left) and stays; one frame runs.</summary>
		public static void Touch(Vector2 point)
		{
			Input.SetTouch(0, point, TouchPhase.Began);
			PlayerLoop.RunFrame();
		}

		/// <summary>The finger leaves the screen where it is; one frame runs.</summary>
		public static void Release()
		{
			Vector2 point = Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero;
			Input.SetTouch(0, point, TouchPhase.Ended);
			PlayerLoop.RunFrame();
		}

		/// <summary>A finger goes down at one point, moves to the other and leaves; three frames run.</summary>
		public static void Swipe(Vector2 from, Vector2 to)
		{
			Touch(from);
			Input.SetTouch(0, to, TouchPhase.Moved);
			PlayerLoop.RunFrame();
			Release();
		}

		/// <summary>
		/// Tilts the device to the pitch (degrees below level; 40 aims level) and the heading (degrees to the right): the
		/// gyro's attitude is set and, for one frame, its rate is the turn from the last attitude, which the camera
		/// controller integrates.
		/// </summary>
		public static void Tilt(float pitch, float heading)
		{
			Quaternion attitude = Attitude(pitch, heading);
			Vector3 turn = (Quaternion.Inverse(Input.gyro.attitude) * attitude).eulerAngles;
			Input.gyro.attitude = attitude;
			Input.gyro.rotationRate = new Vector3(Mathf.DeltaAngle(0f, turn.x), Mathf.DeltaAngle(0f, turn.y), Mathf.DeltaAngle(0f, turn.z)) * (Mathf.Deg2Rad / Time.fixedDeltaTime);
			PlayerLoop.RunFrame();
			Input.gyro.rotationRate = Vector3.zero;
		}

		/// <summary>The attitude of a device held at the pitch and heading (the gyro's axes as the camera controller reads
		/// them: the back of the device along y and z swapped, so the turn to the right is about -z).</summary>
		private static Quaternion Attitude(float pitch, float heading)
		{
			return Quaternion.AngleAxis(-heading, Vector3.forward) * Quaternion.Euler(-90f - pitch, 0f, 0f);
		}

		/// <summary>Registers the fight scenes and the fight's prefabs with the engine.</summary>
		public static void Register()
		{
			Application.RegisterLevel("Alley", BuildAlley);

			Resources.Register("Menu_Shootout", BuildHud);
			Resources.Register("Popup_Pause", BuildPausePopup);
			RegisterPopup("Popup_Awards", typeof(Popup_AwardsController), new Dictionary<string, Type[]> { { "ItemAwardIconPrefab", new[] { typeof(InventoryIconController) } } });
			RegisterPopup("Popup_LevelUp", typeof(Popup_LevelUpController), null);
			RegisterPopup("Popup_Congratulations", typeof(Popup_CongratulationsController), null);
			Resources.Register("Guns/FirstPersonGun", BuildFirstPersonGun);
			Resources.Register("Guns/MuzzleFlash", () => new GameObject("MuzzleFlash"));
			Resources.Register("Guns/Reticle", () => new GameObject("Reticle", typeof(GunReticle)));
			Resources.Register("Guns/Casing", () => new GameObject("Casing"));
			foreach (string alert in new[] { "TiltUp", "TiltDown", "Fail", "Swipe", "Tap" })
			{
				string name = "Reload" + alert;
				Resources.Register("UI/" + name, () => new GameObject(name));
			}
			Resources.Register("FX/Blank", () => new GameObject("FX"));
			Resources.Register("FX/Tracer", () => new GameObject("Tracer", typeof(TrailRenderer), typeof(TracerBullet)));
			Resources.Register("FX/DamageNumber", BuildDamageNumber);
			Resources.Register("Avatar/male_skeleton", BuildSkeleton);
			Resources.Register(CameraSequence.RailPath + CameraSequence.CameraRailPrefix + "Boss", BuildBossCameraRail);
			// The enemy's clips, one a value of AvatarAnimationEnum, as "male@name".
			foreach (FieldInfo value in typeof(AvatarAnimationEnum).GetFields(BindingFlags.Public | BindingFlags.Static).TakeWhile(f => f.Name != "COUNT"))
			{
				string name = value.Name;
				Resources.Register("Avatar/Animations/male@" + name, () => ClipHolder(name));
			}
		}

		/// <summary>
		/// The boot scene's fight objects: the input, the pause actions, the manager, the camera rig (shake over aim over the environment
		/// and gun cameras; the rig turns itself off until a fight scene turns it on) and the gun's screen locator.
		/// </summary>
		public static void BuildBootObjects()
		{
			Input.gyro.attitude = Attitude(40f, 0f);
			new GameObject("InputManager", typeof(InputManager));
			new GameObject("GlobalActions", typeof(GlobalActions));
			// On the screens' root, so the actions of the fight's screens (the pause popup's quit) reach it.
			UnityEngine.Object.FindObjectOfType<GluiStackMachine>().gameObject.AddComponent<ShootoutManager>();
			new GameObject("PlayerUIBloodManager", typeof(PlayerUIBloodManager));
			new GameObject("GameSpecificAudioListener", typeof(GameSpecificAudioListener));
			new GameObject("GunUILocator", typeof(GunUILocator));
			// The awards popup's controller stays in the scene, turned off, for the fight's end to queue its awards on;
			// the first one opens the popup.
			GameObject awards = new GameObject("Popup_AwardsQueue");
			awards.SetActive(false);
			awards.AddComponent<Popup_AwardsController>().enabled = false;
			awards.SetActive(true);
			// The camera the screens draw with (GluiCore's): screen pixels about the centre, as the HUD measures its pause
			// button.
			Camera ui = new GameObject("UICamera").AddComponent<Camera>();
			ui.tag = "MainCamera";
			ui.orthographic = true;
			ui.orthographicSize = Screen.height / 2f;
			ui.transform.position = new Vector3(0f, 0f, -10f);

			GameObject shaker = new GameObject("CameraShaker");
			GameObject controller = Child(shaker, "EnvironmentCameraController");
			GameObject environmentCamera = Child(controller, "EnvironmentCamera");
			environmentCamera.AddComponent<Camera>();
			Clips(environmentCamera, WrapMode.Once, "death_fall", 1.5f);
			TaggedAnimPlayer deathAnimPlayer = environmentCamera.AddComponent<TaggedAnimPlayer>();
			Child(controller, "GunCamera").AddComponent<Camera>();
			controller.AddComponent<EnvironmentCameraController>().animPlayer = deathAnimPlayer;
			shaker.AddComponent<CameraShaker>();
		}

		/// <summary>
		/// The alley: the player's spawn point, the enemy's rail 10 m ahead across the line of sight, the AI data node, and
		/// a brick wall behind the rail as the master set's hit reaction, which takes the shots that miss.
		/// </summary>
		private static void BuildAlley()
		{
			GameObject root = new GameObject("EnvironmentRoot");
			PlayerSpawnPoint spawn = Child(root, "PlayerSpawnPoint").AddComponent<PlayerSpawnPoint>();
			root.AddComponent<EnvironmentRoot>().PlayerSpawnPoint = spawn;
			SingletonMonoBehaviour<CameraShaker>.Instance.transform.position = spawn.transform.position + Vector3.up * EyeHeight;

			RailSet railSet = Child(root, "RailSet").AddComponent<RailSet>();
			GameObject railObject = Child(railSet.gameObject, "AIRail");
			Locator start = Child(railObject, "Start").AddComponent<Locator>();
			start.transform.position = new Vector3(10f, 0f, -0.2f);
			Locator end = Child(railObject, "End").AddComponent<Locator>();
			end.transform.position = new Vector3(10f, 0f, 0.2f);
			LineRail rail = railObject.AddComponent<LineRail>();
			rail.Locators = new[] { start, end };
			railSet.rails = new Rail[] { rail };

			AIDataNode node = Child(root, "AIDataNode").AddComponent<AIDataNode>();
			node.IntroAnimation = AvatarAnimationEnum.intro_walkin;
			node.PreIntroWaitTime = 0.5f;
			// The boss fights' node (their AIDataNodeGroupIndex 1): its intro set flies the intro camera along the rail
			// that the boss's AI record names.
			AIDataNode bossNode = Child(root, "BossAIDataNode").AddComponent<AIDataNode>();
			bossNode.GroupIndex = 1;
			bossNode.IntroAnimation = node.IntroAnimation;
			bossNode.PreIntroWaitTime = node.PreIntroWaitTime;
			CameraSequence introCamera = Child(bossNode.gameObject, "BossIntroCamera").AddComponent<CameraSequence>();
			introCamera.mCamera = introCamera.gameObject.AddComponent<Camera>();
			bossNode.IntroSceneObjectSet = bossNode.gameObject.AddComponent<SceneObjectSet>();
			bossNode.IntroSceneObjectSet.sceneObjects = new SceneObject[] { introCamera };

			GameObject wall = Child(root, "BrickWall");
			wall.transform.position = new Vector3(14f, 2f, 0f);
			wall.AddComponent<BoxCollider>().size = new Vector3(0.5f, 4f, 20f);
			HitReactionFX brick = wall.AddComponent<HitReactionFX>();
			brick.MaterialType = HitReactionFX.MaterialTypeEnum.Brick;
			SceneObjectSet master = Child(root, "MasterSet").AddComponent<SceneObjectSet>();
			master.mType = SceneObjectSet.Type.Master;
			master.sceneObjects = new SceneObject[] { brick };
		}

		/// <summary>The boss's intro camera rail, placed at the enemy's rail: from the left of the line of sight to in front of the
		/// enemy, looking at it.</summary>
		private static UnityEngine.Object BuildBossCameraRail()
		{
			GameObject railObject = new GameObject("CameraRail_Boss");
			Locator start = Child(railObject, "Start").AddComponent<Locator>();
			start.transform.localPosition = new Vector3(-4f, 1.7f, -2f);
			Locator end = Child(railObject, "End").AddComponent<Locator>();
			end.transform.localPosition = new Vector3(-2.5f, 1.7f, 0f);
			start.transform.rotation = end.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			railObject.AddComponent<LineRail>().Locators = new[] { start, end };
			return railObject;
		}

		/// <summary>
		/// The fight's HUD: its controller with placeholder widgets, the pause button, and the enemy's health bar (a bar and
		/// its easing bar).
		/// </summary>
		private static UnityEngine.Object BuildHud()
		{
			GameObject hud = Screens.Build("Menu_Shootout", new[] { typeof(Menu_ShootoutController) });
			Menu_ShootoutController controller = hud.GetComponent<Menu_ShootoutController>();
			controller.PauseButton.name = "button_pause";
			controller.PauseButton.transform.localPosition = new Vector3(430f, 270f, 0f);
			GluiStandardButtonContainer pause = controller.PauseButton.AddComponent<GluiStandardButtonContainer>();
			pause.onReleaseActions = new[] { "PAUSE_GAME" };
			pause.Size = new Vector2(60f, 60f);
			GameObject meter = new GameObject("EnemyHealthMeter");
			Child(meter, "meter_health").AddComponent<GluiMeter>();
			Child(meter, "meter_ease").AddComponent<ProgressBarEaser>().Meter = meter.transform.Find("meter_ease").gameObject.AddComponent<GluiMeter>();
			controller.EnemyHealthMeterPrefab = meter;
			return hud;
		}

		/// <summary>A popup of the fight's end: its controller, and an OK button that closes it.</summary>
		private static void RegisterPopup(string name, Type controller, Dictionary<string, Type[]> items)
		{
			Resources.Register(name, () =>
			{
				GameObject popup = Screens.Build(name, new[] { controller }, items);
				Child(popup, "button_ok").AddComponent<GluiStandardButtonContainer>().onReleaseActions = new[] { "Popup_Back" };
				return popup;
			});
		}

		/// <summary>The pause popup: resume, and quit the fight.</summary>
		private static UnityEngine.Object BuildPausePopup()
		{
			GameObject popup = Screens.Build("Popup_Pause", new Type[0]);
			Child(popup, "button_resume").AddComponent<GluiStandardButtonContainer>().onReleaseActions = new[] { "UNPAUSE_GAME" };
			Child(popup, "button_quit").AddComponent<GluiStandardButtonContainer>().onReleaseActions = new[] { GameMode.QuitAction };
			return popup;
		}

		/// <summary>
		/// Every gun's first-person model: the points GunTransforms names, six chambers, the clips the gun tables and the
		/// reload scripts play, and the sound player.
		/// </summary>
		private static UnityEngine.Object BuildFirstPersonGun()
		{
			GameObject gun = new GameObject("FirstPersonGun");
			GunTransforms points = gun.AddComponent<GunTransforms>();
			points.MuzzleFlashTransform = Child(gun, "Muzzle").transform;
			points.MuzzleFlashTransform.localPosition = new Vector3(0f, 0.05f, 0.3f);
			points.FxTransform1 = Child(gun, "Fx1").transform;
			points.FxTransform2 = Child(gun, "Fx2").transform;
			points.CylinderTransform = Child(gun, "Cylinder").transform;
			points.ChamberTransforms = new Transform[6];
			for (int i = 0; i < points.ChamberTransforms.Length; i++)
			{
				points.ChamberTransforms[i] = Child(points.CylinderTransform.gameObject, "Chamber" + i).transform;
			}
			points.CritFx = Child(gun, "CritFx");
			points.CritFx.SetActive(false);
			Clips(gun, WrapMode.Loop, "idle", 1f);
			Clips(gun, WrapMode.Once, "fire", 0.15f, "reload_start", 0.3f, "reload_end", 0.3f, "reload_bullet", 0.3f,
				"magazine_out", 0.25f, "magazine_in", 0.25f, "magazine_return", 0.25f);
			gun.AddComponent<TaggedAnimPlayer>();
			gun.AddComponent<LantanoSoundThemePlayer>();
			return gun;
		}

		private static UnityEngine.Object BuildDamageNumber()
		{
			GameObject floater = new GameObject("DamageNumber", typeof(FloatingText));
			GameObject text = Child(floater, "Text");
			text.AddComponent<GluiText>();
			text.AddComponent<MeshRenderer>();
			return floater;
		}

		/// <summary>
		/// The enemy's skeleton: the frame that AvatarLantanoBuilder instantiates, with the player and loader of its
		/// clips and, on the "skeleton" child, the Animation and the collision regions named "avatar_male:region".
		/// </summary>
		private static UnityEngine.Object BuildSkeleton()
		{
			GameObject frame = new GameObject("male_skeleton");
			GameObject skeleton = Child(frame, "skeleton");
			Animation animation = skeleton.AddComponent<Animation>();
			foreach (object[] region in Regions)
			{
				GameObject bone = Child(skeleton, "avatar_male:" + region[0]);
				bone.transform.localPosition = (Vector3)region[1];
				bone.AddComponent<BoxCollider>().size = (Vector3)region[2];
			}
			frame.AddComponent<TaggedAnimPlayer>().jointAnimation = animation;
			DynamicAnimationLoader loader = frame.AddComponent<DynamicAnimationLoader>();
			loader.TargetAnimation = animation;
			loader.AnimationPath = "Avatar/Animations";
			loader.ModelName = "male";
			return frame;
		}

		/// <summary>An animation object as the loader reads it: an Animation holding one clip of that name.</summary>
		private static UnityEngine.Object ClipHolder(string name)
		{
			GameObject holder = new GameObject("male@" + name);
			bool loops = name.EndsWith("_idle") || name == "moveLeft" || name == "moveRight";
			Clips(holder, loops ? WrapMode.Loop : WrapMode.Once, name, name.StartsWith("death") ? 1.2f : 0.6f);
			return holder;
		}

		/// <summary>Adds clips to the object's Animation: name, length, name, length...</summary>
		private static void Clips(GameObject go, WrapMode wrapMode, params object[] namesAndLengths)
		{
			Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			for (int i = 0; i < namesAndLengths.Length; i += 2)
			{
				AnimationClip clip = new AnimationClip();
				clip.name = (string)namesAndLengths[i];
				clip.length = Convert.ToSingle(namesAndLengths[i + 1]);
				clip.wrapMode = wrapMode;
				animation.AddClip(clip, clip.name);
			}
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			child.transform.localPosition = Vector3.zero;
			return child;
		}
	}
}
