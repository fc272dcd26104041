/*
 * Equips an owned item into a loadout slot. ParamA, expanded by DesignerVariables.ParseString, is
 * the item UID, and ParamB is the slot name. It does nothing if either parameter is empty or the
 * player does not own the item.
 */
using System;

public class ForceEquipItem : TutorialCommand
{
	public ForceEquipItem( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		if ( mData == null )
		{
			return;
		}
		
		if ( String.IsNullOrEmpty( mData.ParamA ) 
			|| String.IsNullOrEmpty( mData.ParamB ) )
		{
			return;
		}
		
		base.Invoke ();
		
		string strUid = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( mData.ParamA );
		CombatItemData itemData = SaveData.Instance.playerSave.GetOwnedItemByUID(strUid);
		if(itemData != null)
		{
			// ParamB must spell a LoadoutSlotEnum member exactly, since this Enum.Parse overload
			// is case-sensitive.
			LoadoutSlotEnum slot = (LoadoutSlotEnum)Enum.Parse(typeof(LoadoutSlotEnum), mData.ParamB);
			SaveData.Instance.playerSave.EquipItem(itemData, slot);
		}
	}
}
