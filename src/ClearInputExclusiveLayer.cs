using UnityEngine;

public class ClearInputExclusiveLayer : TutorialCommand 
{
	public ClearInputExclusiveLayer(TutorialCommandSchema data)
		:base(data)
	{
	}

	public override void Invoke ()
	{
		//Don't know if schema was configured correctly
		if(mData == null)
			return;
		
		base.Invoke ();

		int layerIndex = 0;
		// A non-integer ParamA returns without clearing a layer, but base.Invoke has already run.
		if(!int.TryParse(mData.ParamA,out layerIndex))//the designer set a bad layer index
			return;

		InputManager.Instance.ClearExclusiveInputContainerLayer(layerIndex);
	}	
}
