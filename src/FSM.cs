using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state machine over IFSMState objects kept under int ids (enum values work as ids). QueueState
/// only marks the next state; UpdateFSM makes the change (the old state's exit, then the new one's
/// enter, each wrapped in its callbacks) and then updates the current state. An interrupted state
/// is told on the next update that it resumes, unless that update leaves it for a queued state.
/// No state is current until the first queued one is entered (-1).
/// </summary>
public class FSM
{
	public enum StateCallBackType
	{
		OnPreEnterCallBack,
		OnPostEnterCallBack,
		OnPreExitCallBack,
		OnPostExitCallBack,
	}

	public const int NoState = -1;

	private readonly Dictionary<int, IFSMState> mStates = new Dictionary<int, IFSMState>();
	private object mOwner;
	private int miCurrentState = NoState;
	private int miQueuedState = NoState;
	private bool mbInterrupted;

	public FSM()
	{
	}

	public FSM(GameObject owner)
	{
		mOwner = owner;
	}

	/// <summary>
	/// Sets the object the machine works for; states reach it through GetOwnerObject.
	/// </summary>
	public void Init(object owner)
	{
		mOwner = owner;
	}

	public object GetOwnerObject()
	{
		return mOwner;
	}

	public GameObject GetGameObject()
	{
		Component component = mOwner as Component;
		return component != null ? component.gameObject : mOwner as GameObject;
	}

	/// <summary>
	/// Adds a state under an id and runs its Init. A null state is allowed: it does nothing.
	/// </summary>
	public void RegisterState(int id, IFSMState state)
	{
		mStates[id] = state;
		if (state != null)
		{
			state.Init(this);
		}
	}

	public void RegisterState<T>(T id, IFSMState state) where T : struct, IConvertible
	{
		RegisterState(ToId(id), state);
	}

	public void RegisterStateCallback(int id, StateCallBackType type, Action callback)
	{
		IFSMState state = GetState(id);
		if (state != null)
		{
			state.SetCallBack(type, callback);
		}
	}

	public void RegisterStateCallback<T>(T id, StateCallBackType type, Action callback) where T : struct, IConvertible
	{
		RegisterStateCallback(ToId(id), type, callback);
	}

	/// <summary>
	/// Marks the state to change to on the next update; a later call replaces an earlier one.
	/// </summary>
	public void QueueState(int id)
	{
		miQueuedState = id;
	}

	public void QueueState<T>(T id) where T : struct, IConvertible
	{
		QueueState(ToId(id));
	}

	public int GetCurrentState()
	{
		return miCurrentState;
	}

	/// <summary>
	/// The state waiting for the next update, or -1 when none is.
	/// </summary>
	public int GetQueuedState()
	{
		return miQueuedState;
	}

	public bool IsCurrentOrQueuedState(int id)
	{
		return miCurrentState == id || miQueuedState == id;
	}

	public bool IsCurrentOrQueuedState<T>(T id) where T : struct, IConvertible
	{
		return IsCurrentOrQueuedState(ToId(id));
	}

	/// <summary>
	/// Something else took over the owner for a while; the current state gets OnResumeFromInterrupt
	/// on the next update.
	/// </summary>
	public void Interrupt()
	{
		mbInterrupted = true;
	}

	public void UpdateFSM()
	{
		if (miQueuedState != NoState)
		{
			mbInterrupted = false;
			ChangeState();
		}
		else if (mbInterrupted)
		{
			mbInterrupted = false;
			IFSMState interrupted = GetState(miCurrentState);
			if (interrupted != null)
			{
				interrupted.OnResumeFromInterrupt(this);
			}
		}

		IFSMState current = GetState(miCurrentState);
		if (current != null)
		{
			current.OnUpdate(this);
		}
	}

	/// <summary>
	/// Shuts every registered state down.
	/// </summary>
	public void Shutdown()
	{
		foreach (IFSMState state in mStates.Values)
		{
			if (state != null)
			{
				state.Shutdown(this);
			}
		}
	}

	private void ChangeState()
	{
		int prev = miCurrentState;
		int next = miQueuedState;
		miQueuedState = NoState;

		IFSMState oldState = GetState(prev);
		Call(oldState, StateCallBackType.OnPreExitCallBack);
		if (oldState != null)
		{
			oldState.OnExit(this, next);
		}
		Call(oldState, StateCallBackType.OnPostExitCallBack);

		miCurrentState = next;
		IFSMState newState = GetState(next);
		Call(newState, StateCallBackType.OnPreEnterCallBack);
		if (newState != null)
		{
			newState.OnEnter(this, prev);
		}
		Call(newState, StateCallBackType.OnPostEnterCallBack);
	}

	private IFSMState GetState(int id)
	{
		IFSMState state;
		mStates.TryGetValue(id, out state);
		return state;
	}

	private static void Call(IFSMState state, StateCallBackType type)
	{
		Action callback = state != null ? state.GetCallBack(type) : null;
		if (callback != null)
		{
			callback();
		}
	}

	private static int ToId<T>(T id) where T : struct, IConvertible
	{
		return id.ToInt32(null);
	}
}
