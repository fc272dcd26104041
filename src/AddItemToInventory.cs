using UnityEngine;

public class AddItemToInventory : TutorialCommand 
{
	public AddItemToInventory(TutorialCommandSchema data)
		:base(data)
	{
	}

	public override void Invoke ()
	{
		//Don't know if schema was configured correctly
		if(mData == null)
			return;
		
		if(string.IsNullOrEmpty(mData.ParamA))
			return;
		
		// base.Invoke runs only once the schema and ParamA are both present.
		base.Invoke ();
		
		string uid = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString(mData.ParamA);

		// don't give them the item if they already own it
		CombatItemData item = SaveData.Instance.playerSave.GetOwnedItemByUID(uid);
		// Adding only unowned items means repeated invokes grant the item at most once.
		if (item == null)
		{
			SaveData.Instance.playerSave.AddItemToInventory(uid);
		}
	}
}
