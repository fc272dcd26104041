/// <summary>
/// Shows or hides parts of the shootout HUD. The parts are bits of one mask (miUIComponents); each
/// constructor names them its own way: EUIComponents and HUDComponents are the bits the HUD's
/// listeners test, HudControlType, ShootoutHUDComponent and HUDType name the parts the senders show
/// or hide, a plain int is a mask, and a HUDEvent stands for what the HUD does on that event
/// (victory hides the HUD).
/// </summary>
public class ShootoutHUDEventData : GameEventData
{
	public static class EUIComponents
	{
		public const int kRoot = 1 << 0;
		public const int kHealthBar = 1 << 1;
		public const int kPauseButton = 1 << 2;
		public const int kBloodEffect = 1 << 3;
		public const int kAmmoIred = 1 << 4;
		public const int kGameHints = 1 << 5;
		public const int kHitPower = 1 << 6;
		public const int kWeaponStatus = 1 << 7;
		public const int kShootoutButton = 1 << 8;
		public const int kPlayerBullets = 1 << 9;
		public const int kBossKOMeter = 1 << 10;
	}

	public enum HUDComponents
	{
		BloodEffect = EUIComponents.kBloodEffect,
		AmmoIred = EUIComponents.kAmmoIred,
	}

	public enum HudControlType
	{
		InShootout = EUIComponents.kRoot,
		GameHints = EUIComponents.kGameHints,
		HitPower = EUIComponents.kHitPower,
		WeaponStatus = EUIComponents.kWeaponStatus,
	}

	public enum ShootoutHUDComponent
	{
		ShootoutButton = EUIComponents.kShootoutButton,
		PlayerBullets = EUIComponents.kPlayerBullets,
	}

	public enum HUDType
	{
		BossKOMeter = EUIComponents.kBossKOMeter,
	}

	public enum HUDEvent
	{
		ON_VICTORY,
	}

	public int miUIComponents;
	public bool EnableHUD;

	public ShootoutHUDEventData(int uiComponents, bool enableHUD)
	{
		miUIComponents = uiComponents;
		EnableHUD = enableHUD;
	}

	public ShootoutHUDEventData(HudControlType control, bool enableHUD)
		: this((int)control, enableHUD)
	{
	}

	public ShootoutHUDEventData(ShootoutHUDComponent component, bool enableHUD)
		: this((int)component, enableHUD)
	{
	}

	public ShootoutHUDEventData(HUDType type, bool enableHUD)
		: this((int)type, enableHUD)
	{
	}

	public ShootoutHUDEventData(HUDEvent hudEvent)
		: this(EUIComponents.kRoot, false)
	{
	}
}
