/*
 * Defines the record shape for one tutorial step. The DataBundle attributes mark name as the key,
 * give Enabled a default of true and missionIndexToLoad a default of -1, and filter each link
 * column to its schema type. The two text references are further limited to the LocalizedStrings
 * table. The only code, PopupPosition, packs popupX and popupY into a Vector3.
 */
using UnityEngine;

/// <summary>
/// One step of a tutorial branch; a branch is a table of these, run in table order. The linked
/// tables hold the step's triggers, requirements, completion criteria, commands and rewards.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialStepSchema
{
	[DataBundleKey]										public string					name;
	/// <summary>
	/// Defaulting to true means a new row is active until a designer turns it off.
	/// </summary>
	[DataBundleField, DataBundleDefaultValue(true)]		public bool						Enabled;
	/// <summary>
	/// Each of these columns links a whole table of records of the filtered schema, so a step can
	/// carry several triggers, requirements, criteria, commands and rewards.
	/// </summary>
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TutorialTriggerSchema), false)]
														public DataBundleRecordTable	triggers;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TutorialRequirementSchema), false)]
														public DataBundleRecordTable	requirements;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TutorialCompletionCriteriaSchema), false)]
														public DataBundleRecordTable	completionCriteria;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TutorialCommandSchema), false)]
														public DataBundleRecordTable	command;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(RewardSchema), false)]
														public DataBundleRecordTable	rewards;
	/// <summary>
	/// This column is a single record key rather than a table, so a step names at most one comic
	/// strip.
	/// </summary>
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(ComicStripSchema), false)]
														public DataBundleRecordKey		comicStripEvent;
	/// <summary>
	/// Footer and body are keys to TaggedString records; StringUtils.GetStringFromStringRef turns
	/// such a key into text for the current language.
	/// </summary>
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TaggedString), false), DataBundleRecordTableFilter("LocalizedStrings")]
														public DataBundleRecordKey		stringRefFooter;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TaggedString), false), DataBundleRecordTableFilter("LocalizedStrings")]
														public DataBundleRecordKey		stringRefBody;
	/// <summary>
	/// Where the step's popup stands on screen.
	/// </summary>
	[DataBundleField]									public float					popupX;
	[DataBundleField]									public float					popupY;
	[DataBundleField]									public bool						blockEnteringReload;
	[DataBundleField]									public bool						blockExittingReload;
	[DataBundleField]									public bool						disablePauseButton;
	[DataBundleField]									public bool						forceEquipOriginalWeapon;
	[DataBundleField]									public bool						shouldUnlockInventory;
	[DataBundleField]									public bool						pauseAI;
	[DataBundleField]									public bool						controlPlayerShooting;
	[DataBundleField]									public bool						preventPlayerShooting;
	/// <summary>
	/// -1 forces no mission load.
	/// </summary>
	[DataBundleField, DataBundleDefaultValue(-1)]		public int						missionIndexToLoad;

	public Vector3 PopupPosition()
	{
		// z is always zero; for example popupX 120 and popupY 40 give (120, 40, 0).
		return new Vector3(popupX, popupY, 0f);
	}
}
