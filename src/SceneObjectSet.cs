/*
 * Holds an array of scene objects and passes each call on to every non-null entry: Initialize
 * (which hands over this set as owner), PostInitialize, the per-frame UpdateLogic, Pause, Enable
 * and Shutdown. Entries cleared by a scene object's DestroySceneObject become null and are skipped
 * from then on. Initialize and PostInitialize log a designer error for each null entry, while the
 * other calls skip nulls silently.
 */
using UnityEngine;

public class SceneObjectSet : MonoBehaviour 
{
	public enum Type
	{
		Master,
		FightSpecific,
	}
	
	public SceneObject[] sceneObjects = new SceneObject[0];

	public Type mType = Type.FightSpecific;
	public string mstrDescription = string.Empty;

	const string ERROR_NULL_SCENE_OBJS = "There are NULL scene objects in this environment.  They should probably be removed.";

	public SceneObjectSet()
	{
	}
	
	/// <summary>
	/// Must run before UpdateLogic, because objects ignore OnUpdate until their Initialize has run.
	/// </summary>
	public void Initialize()
	{
        foreach (SceneObject soBase in sceneObjects)
		{
			if (soBase != null)
			{
				soBase.Initialize(this);
			}
			else
			{
				GameSpecificUtils.LogDesignerError(ERROR_NULL_SCENE_OBJS);
			}
		}
	}
	
	public void PostInitialize()
	{
		foreach (SceneObject soBase in sceneObjects)
		{
			if (soBase != null)
			{
				soBase.PostInitialize();
			}
			else
			{
				GameSpecificUtils.LogDesignerError(ERROR_NULL_SCENE_OBJS);
			}
		}
	}
	
	public void Pause(bool bPause)
	{
        foreach (SceneObject soBase in sceneObjects)
        {
			if (soBase != null)
			{
				soBase.Pause(bPause);
			}
		}
	}

	public void UpdateLogic()
	{
        foreach (SceneObject soBase in sceneObjects)
		{
			if (soBase != null)
			{
				soBase.OnUpdate();	
			}
		}
	}
	
	public void Shutdown()
	{
        foreach (SceneObject soBase in sceneObjects)
		{
			if (soBase != null)
			{
				soBase.Shutdown();
			}
		}
	}

	public void Enable(bool bEnable)
	{
        foreach (SceneObject soBase in sceneObjects)
		{
			if (soBase != null)
			{
				soBase.Enable(bEnable);
			}
		}
	}
}
