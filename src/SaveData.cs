using System;

/// <summary>
/// The player's save: currencies, energy, times and the player's progress (playerSave). Push writes it into the
/// default save object's SaveData table, where the autosaver finds it dirty and writes the file; Pull reads it back
/// at boot, or starts a new save with the starting currencies and items of the data.
/// </summary>
public class SaveData : SerializableObject
{
	private const string TableName = "SaveData";
	private const string FieldName = "Data";

	private static SaveData instance;

	public static SaveData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SaveData();
			}
			return instance;
		}
	}

	public PlayerSaveData playerSave = new PlayerSaveData();
	/// <summary>Campaign and event progress; writing it also works out the map's locks and indices.</summary>
	private CombatContextManager.Save combatContext = new CombatContextManager.Save();

	private int softCurrency;
	private int hardCurrency;
	private int energy;

	/// <summary>MaxValue until the server time first fills it.</summary>
	public DateTime LastEnergyRegenUpdateTime = DateTime.MaxValue;
	public DateTime LastNewEventsCheck = DateTime.MinValue;
	public DateTime LastRunTime = DateTime.MinValue;
	public bool RateMeCompleted;

	public bool DidFirstPull { get; private set; }

	public int SoftCurrency
	{
		get { return softCurrency; }
	}

	public int HardCurrency
	{
		get { return hardCurrency; }
	}

	public int MaxEnergy
	{
		get
		{
			int max;
			SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("DesignerVariables", "MaxEnergy", out max, 10, false);
			return max;
		}
	}

	/// <summary>Never set above MaxEnergy.</summary>
	public int Energy
	{
		get { return energy; }
		set { energy = Math.Min(value, MaxEnergy); }
	}

	public void ModifySoftCurrency(int amount, string source, string detail = null)
	{
		softCurrency += amount;
	}

	public void ModifyHardCurrency(int amount, string transactionType, string source, string detail = null)
	{
		hardCurrency += amount;
	}

	public void Push()
	{
		if (GripSaveLoad.DefaultSaveLoadObject != null)
		{
			GripSaveLoad.DefaultSaveLoadObject.SetString(TableName, FieldName, Write());
		}
	}

	/// <summary>
	/// Reads the save from the default save object. A save object without one makes a new save: the starting
	/// currencies, full energy, and each item of StartingInventoryTable, equipped where its slot is free.
	/// </summary>
	public static void Pull()
	{
		instance = new SaveData();
		string data = GripSaveLoad.DefaultSaveLoadObject.GetString(TableName, FieldName);
		if (data != null)
		{
			instance.Read(data);
		}
		else
		{
			DesignerVariables variables = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance;
			instance.softCurrency = variables.GetVariable("StartingSoftCurrency", 0);
			instance.hardCurrency = variables.GetVariable("StartingHardCurrency", 0);
			instance.energy = instance.MaxEnergy;
			foreach (InventoryListSchema entry in DataBundleRuntime.Instance.InitializeRecords<InventoryListSchema>("StartingInventoryTable"))
			{
				CombatItemData item = ItemFactory.Create(entry.UID).AddToInventory() as CombatItemData;
				if (item != null && instance.playerSave.GetEquippedItem(item.DefaultLoadoutSlot) == null)
				{
					instance.playerSave.EquipItem(item, item.DefaultLoadoutSlot);
				}
			}
			instance.Push();
		}
		instance.DidFirstPull = true;
	}

	protected override void OnSerialize()
	{
		Serialize(ref softCurrency, "SoftCurrency", 0);
		Serialize(ref hardCurrency, "HardCurrency", 0);
		Serialize(ref energy, "Energy", 0);
		Serialize(ref LastEnergyRegenUpdateTime, "LastEnergyRegenUpdateTime", DateTime.MaxValue);
		Serialize(ref LastNewEventsCheck, "LastNewEventsCheck", DateTime.MinValue);
		Serialize(ref LastRunTime, "LastRunTime", DateTime.MinValue);
		Serialize(ref RateMeCompleted, "RateMeCompleted", false);
		Serialize(playerSave, "playerSave");
		Serialize(combatContext, "CombatContext");
	}
}
