using System;
using UnityEngine;

/// <summary>
/// A timed change to the materials of an object, run each frame by ProceduralShaderManager until it should die,
/// which it does once its object is gone.
/// </summary>
public class ShaderEvent
{
	protected WeakReference mObj;
	public bool shouldDie;

	public ShaderEvent(GameObject obj)
	{
		mObj = new WeakReference(obj);
	}

	public virtual void update()
	{
		if ((GameObject)mObj.Target == null)
		{
			shouldDie = true;
		}
	}
}
