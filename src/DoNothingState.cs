using System;
using System.Collections.Generic;

/// <summary>
/// A state that does nothing: the base of the game's states, which override what they need. It
/// keeps its state data and one callback per FSM.StateCallBackType.
/// </summary>
public class DoNothingState : IFSMState
{
	private FSMStateData mStateData;
	private readonly Dictionary<FSM.StateCallBackType, Action> mCallBacks = new Dictionary<FSM.StateCallBackType, Action>();

	public virtual void Init(FSM fsm)
	{
	}

	public virtual void Shutdown(FSM fsm)
	{
	}

	public virtual void OnEnter(FSM fsm, int prevState)
	{
	}

	public virtual void OnExit(FSM fsm, int nextState)
	{
	}

	public virtual void OnUpdate(FSM fsm)
	{
	}

	public virtual void OnResumeFromInterrupt(FSM fsm)
	{
	}

	public FSMStateData GetStateData()
	{
		return mStateData;
	}

	public void SetStateData(FSMStateData data)
	{
		mStateData = data;
	}

	public Action GetCallBack(FSM.StateCallBackType type)
	{
		Action callback;
		mCallBacks.TryGetValue(type, out callback);
		return callback;
	}

	public void SetCallBack(FSM.StateCallBackType type, Action callback)
	{
		mCallBacks[type] = callback;
	}
}
