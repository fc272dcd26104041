using DataBundle;
using UnityEngine;
using System;

[DataBundleClass(Category = "Mystery Boxes")]
public class MysteryBoxLootTableSchema : WeightedListBaseSchema
{
	[DataBundleKey]		public int Index;
	[DataBundleField]					  public string UID;
	[DataBundleField]					  public bool ChaseItem;

	// LootManager will figure out what tier of item to resolve this as when it is finalized.
	private string finalizedUid = null;
	public string FinalizedUID
	{
		get
		{
			// Resolved once and then cached; an empty result is resolved again on the next read.
			if ( string.IsNullOrEmpty( finalizedUid ) )
			{
				// Uses HighestEPLForCompletedFight, and falls back to the player's level while
				// that value is still 0.
				int playerLevel = (SaveData.Instance.playerSave.HighestEPLForCompletedFight != 0) ? SaveData.Instance.playerSave.HighestEPLForCompletedFight : SaveData.Instance.playerSave.PlayerLevel.Level;

				finalizedUid = LootManager.FinalizeUid( UID, playerLevel );
			}

			return finalizedUid;
		}
	}
}
