/// <summary>
/// The tutorial's part of the save: one branch for each branch table of the tutorial flow, and the flags of the
/// one-time unlocks and analytics call.
/// </summary>
public class TutorialSaveData : SerializableObject
{
	public SerList<TutorialBranch> branches = new SerList<TutorialBranch>();
	public bool AnalyticsCallMade;
	public bool InventoryUnlocked;
	public bool EquipUnlocked;

	protected override void OnSerialize()
	{
		Serialize(branches, "branches");
		Serialize(ref AnalyticsCallMade, "AnalyticsCallMade", false);
		Serialize(ref InventoryUnlocked, "InventoryUnlocked", false);
		Serialize(ref EquipUnlocked, "EquipUnlocked", false);
	}

	public TutorialBranch GetTutorialBranch(string branchTableName)
	{
		return branches.list.Find(branch => branch.Name == branchTableName);
	}

	public bool ContainsTutorialBranch(string branchTableName)
	{
		return GetTutorialBranch(branchTableName) != null;
	}

	public void AddBranch(string branchTableName)
	{
		var branch = new TutorialBranch();
		branch.Initialize(branchTableName);
		branches.list.Add(branch);
	}

	public void ValidateTutorialBranch(string branchTableName)
	{
		GetTutorialBranch(branchTableName).Validate(DataBundleRuntime.Instance.InitializeRecords<TutorialStepSchema>(branchTableName));
	}

	/// <summary>A branch that starts is saved, so the autosave that follows writes it.</summary>
	public void TutorialBranchActivated()
	{
		SaveData.Instance.Push();
	}

	public void Log()
	{
		foreach (TutorialBranch branch in branches.list)
		{
			branch.Log();
		}
	}
}
