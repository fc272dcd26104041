/*
 * Singleton that holds the scene's rails by index, initializes them and returns them by index,
 * with the AI's rail chosen by the current fight record.
 */
using UnityEngine;

public class RailSet : SingletonMonoBehaviour<RailSet>  
{
	public Rail[] rails = new Rail[0];

	public RailSet()
	{
	}

	public void Initialize()
	{
		foreach (Rail rail in rails)
		{
			if (rail != null)
			{
				rail.Initialize();
			}
		}
	}

	public bool RailsAreValid()
	{
		if (rails == null || rails.Length <= 0)
		{
			return false;
		}
		
		return true;
	}
	
	public Rail GetAIRail()
	{
		return GetRailByIndex(CombatContextManager.Instance.CurrentFightData.fightRecord.AIRailIndex);
	}
	
	public Rail GetRailByIndex(int iIndex)
	{
		// An index past the end, or an empty or null array, returns null.
		if (rails == null || rails.Length <= 0 || iIndex > rails.Length-1)
		{
			return null;
		}
		
		return rails[iIndex];
	}

	public void AddRail(Rail rail)
	{
		// Grows the array by copying: with 3 rails the new array has 4, and the loop leaves i at
		// 3, the new rail's slot. The rail is then parented here, moved to the AI rail's starting
		// position and initialized.
		Rail[] grownRails = new Rail[rails.Length + 1];
		
		int i = 0;
		
		for (i = 0; i < rails.Length; i++)
		{
			grownRails[i] = rails[i];
		}

		grownRails[i] = rail;
		
		rails = grownRails;
		
		rail.gameObject.transform.parent = this.gameObject.transform;
		rail.gameObject.transform.transform.position = GetAIRail().GetStartingPosition();
		rail.Initialize();
	}
}
