using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// static class for data driven collision regions on player and AI
/// uses existing data bundle for CollisionRegionSchema for easier rigging and pre-existence.
/// Regions are loaded into memory from an enum. This avoids iterating a DB every time 
/// a shot has been made in game. Much faster lookup at slight cost of memory. 
/// </summary>
/// 
public static class TargetCollision
{    
	public enum CollisionType
	{
		Player,
		AI
	}
	/// <summary>
	/// Holds one dictionary per CollisionType, indexed by the enum's int value and keyed by region
	/// name.
	/// </summary>
	static Dictionary<string, CollisionRegionSchema>[] collisionRegions;
    ///<summary>
    ///This is called during ShootoutPre at the beginning of a gun duel
    ///</summary>
    
    public static void LoadCollisionRegions() {
		// Records load only once. Later calls keep the first records.
		if (collisionRegions == null) {
			int nTypes = System.Enum.GetNames (typeof(CollisionType)).Length; 
			collisionRegions = new Dictionary<string, CollisionRegionSchema>[nTypes];
			int outerIndex = 0;
			// Relies on GetNames order matching the enum values, so that outerIndex lines up with
			// (int)CollisionType. Each type name is also the record set name.
			foreach (string name in System.Enum.GetNames(typeof(CollisionType))) {
				collisionRegions [outerIndex] = new Dictionary<string, CollisionRegionSchema>();
				CollisionRegionSchema[] regions = DataBundleRuntime.Instance.InitializeRecords<CollisionRegionSchema>(name);
				foreach (CollisionRegionSchema currentRegion in regions) {
					// Dictionary.Add throws if one type has two records with the same region name.
					collisionRegions [outerIndex].Add (currentRegion.name.ToString (), currentRegion);
				}
				outerIndex ++;
			}
		}
    }

    //obsolete function call from before we changed the hit indicators to be the collision region name.
    public static CollisionRegionSchema getCollisionRegion(CollisionType collisionType, string regionName)
    {
        // Drops everything up to the first colon, so "Prefix:Name" becomes "Name". With no colon,
        // IndexOf gives -1 and the whole string is kept. Enum.Parse throws when the rest is not an
        // AvatarAnimationEnum name.
        string strippedName = regionName.Substring(regionName.IndexOf(":")+1);

        return getCollisionRegion(collisionType, (AvatarAnimationEnum)System.Enum.Parse(typeof(AvatarAnimationEnum), strippedName));

    }

	public static CollisionRegionSchema getCollisionRegion(CollisionType collisionType, AvatarAnimationEnum region)
	{
        string regionKey = region.ToString();
		// LoadCollisionRegions must have run first. A region that has no record returns null.
		if (collisionRegions [(int)collisionType].ContainsKey(regionKey)) {
			return collisionRegions [(int)collisionType][regionKey];
		} else {
			return null;
		}
	}



	public static CollisionRegionSchema[] getCollisionRegions(CollisionType collisionType)
	{
		// Returns a copy, so callers cannot change the cached dictionary.
		CollisionRegionSchema[] templist = new CollisionRegionSchema[collisionRegions [(int)collisionType].Count];
		collisionRegions [(int)collisionType].Values.CopyTo (templist, 0);
		return templist;
	}
}
