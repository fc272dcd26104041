/*
 * Groups child scene objects and forwards Initialize, PostInitialize, Shutdown and the per-frame
 * update to them, skipping null entries. Children are initialized with the same owning set as the
 * parent. They are ticked only when the parent's own OnUpdate passes its initialized, enabled and
 * paused checks.
 */
using UnityEngine;

public class MultiSceneObject : SceneObject
{
	public SceneObject[] sceneObjects;

	public MultiSceneObject()
	{
	}

	public override void Initialize (SceneObjectSet SceneObjectSetOwner)
	{
		base.Initialize (SceneObjectSetOwner);
		if (HasSceneObjects() == false)
		{
			return;
		}
		
		foreach (SceneObject child in sceneObjects)
		{
			if (child != null)
			{
				child.Initialize(SceneObjectSetOwner);
			}
		}
	}

	protected bool HasSceneObjects()
	{
		if (sceneObjects == null || sceneObjects.Length <= 0)
		{
			return false;
		}
		return true;
	}
	
	public override void PostInitialize ()
	{
		if (HasSceneObjects() == false)
		{
			return;
		}
		
		foreach (SceneObject child in sceneObjects)
		{
			if (child != null) child.PostInitialize();
		}
	}
	
	public override void Shutdown ()
	{
		// Children shut down before the base call destroys this GameObject.
		if (HasSceneObjects() == true)
		{
			foreach (SceneObject child in sceneObjects)
			{
				if (child != null) child.Shutdown();
			}
		}

		base.Shutdown ();
	}

	protected override void UpdateLogic()
	{
		base.UpdateLogic();
		if (HasSceneObjects() == false)
		{
			return;
		}

		foreach (SceneObject child in sceneObjects)
		{
			if (child != null) child.OnUpdate();
		}
	}
}
