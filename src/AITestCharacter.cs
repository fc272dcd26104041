/*
 * A non-playable test character that ignores the AI UID, armor and location, and leaves per-frame
 * logic and event hooks empty.
 */
using UnityEngine;

public class AITestCharacter : NonPlayableCharacter
{
    public AITestCharacter()
	{
	}
		
	public virtual void Initialize(string strUIDAI, string strUIDCharacterPawn, string strUIDGun, string strArmorUID, LocationSchema location)
	{
		Initialize(strUIDCharacterPawn, strUIDGun, true);
	}

	public override void UpdateLogic ()
	{
		
	}

    public override void RegisterEvents()
    { }

    public override void UnregisterEvents()
    { }
}
