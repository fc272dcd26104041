/*
 * Routes each spawn by name to that name's own child manager, and passes whole-set calls (visiting
 * effects, moving one off screen, shutting down) to every child in turn; the base is built with no
 * effect data of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Several effects by name, each in its own pool of the given size; an effect is added once under its name.
/// </summary>
public class MultipleFXManager : BaseFXManager
{
	private Dictionary<string, BaseFXManager> mManagers = new Dictionary<string, BaseFXManager>();

	public MultipleFXManager(GameObject owner, int iMaxCount)
		: base(null, owner, iMaxCount)
	{
	}

	public void AddFx<T>(string name, FXObject fxDataObject) where T : BaseFXManager
	{
		if (!mManagers.ContainsKey(name))
		{
			// T needs a public constructor taking the effect data, owner and count; every child
			// gets this manager's owner and pool size.
			mManagers[name] = (T)Activator.CreateInstance(typeof(T), fxDataObject, mOwner, miMaxFxCount);
		}
	}

	public override void Spawn(string name, SpawnFxParams fxParams)
	{
		BaseFXManager manager;
		// A name never added spawns nothing.
		if (mManagers.TryGetValue(name, out manager))
		{
			manager.Spawn(fxParams);
		}
	}

	public override void ForEachEffect(Action<FX> onChange)
	{
		foreach (BaseFXManager manager in mManagers.Values)
		{
			manager.ForEachEffect(onChange);
		}
	}

	public override void MoveOffScreen(FX fx)
	{
		foreach (BaseFXManager manager in mManagers.Values)
		{
			manager.MoveOffScreen(fx);
		}
	}

	public override void Shutdown()
	{
		foreach (BaseFXManager manager in mManagers.Values)
		{
			manager.Shutdown();
		}
		mManagers.Clear();
	}
}
