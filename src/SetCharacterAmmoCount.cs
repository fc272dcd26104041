/*
 * Sets the ammo count of one shootout character's primary weapon. It checks first that a shootout
 * is running and then that both parameters are given, logging a designer error and stopping if
 * either fails. ParamB is expanded by DesignerVariables and must parse as an integer, and ParamA
 * names a Character.Type.
 */
using System;

public class SetCharacterAmmoCount : TutorialCommand
{
	public SetCharacterAmmoCount( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		if ( mData == null )
		{
			return;
		}
		
		base.Invoke ();
		
		if(!SingletonMonoBehaviour<ShootoutManager>.Exists)
		{
			GameSpecificUtils.LogDesignerError("We are not in a shootout therefore you can't set a character's ammo count.");
			return;
		}
		
		// Make sure we have what we need
		if(String.IsNullOrEmpty( mData.ParamA ) || String.IsNullOrEmpty( mData.ParamB ) )
		{
			GameSpecificUtils.LogDesignerError("You must specify a ParamA <AI|Player> and a ParamB <AmmoCount>.");
			return;
		}
		
		// Only ParamB goes through DesignerVariables, while ParamA is used exactly as written, for
		// example "Player".
		string strAmmoCount = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( mData.ParamB );
		
		int iAmmoCount = 0;
		if(!int.TryParse(strAmmoCount, out iAmmoCount))
		{
			GameSpecificUtils.LogDesignerError("Failed to parse \"" + strAmmoCount + "\" as an integer and proper ammo count.");
			return;
		}
		
		// This Enum.Parse is case-sensitive, so ParamA must match a Character.Type member exactly.
		Character.Type type = (Character.Type)Enum.Parse(typeof(Character.Type), mData.ParamA);
		Character character = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetCharacterByType(type);
		
		if(character == null)
			return;
		
		BaseGun gun = character.GetPrimaryWeapon();
		gun.SetAmmoCount(iAmmoCount);
	}
}
