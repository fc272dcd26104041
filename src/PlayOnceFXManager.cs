using UnityEngine;

/// <summary>
/// A single copy of an effect that plays once where it is spawned.
/// </summary>
public class PlayOnceFXManager : SimpleFXManager
{
	public PlayOnceFXManager(FXObject fxDataObject, GameObject owner)
		: base(fxDataObject, owner, 1)
	{
	}
}
