using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state, kept as a component, that plays one animation of an object on entry and queues the
/// next state when the animation has finished (at once when the object has no such animation).
/// </summary>
public class FSMAnimState : MonoBehaviour, IFSMState
{
	protected Animation mAnimation;
	protected string mstrAnimName;
	protected int miNextState = FSM.NoState;
	private FSMStateData mStateData;
	private readonly Dictionary<FSM.StateCallBackType, Action> mCallBacks = new Dictionary<FSM.StateCallBackType, Action>();

	public void SetAnimation(GameObject target, string animName)
	{
		mAnimation = target.GetComponentInChildren<Animation>();
		mstrAnimName = animName;
	}

	public void SetNextState(int nextState)
	{
		miNextState = nextState;
	}

	public virtual void Init(FSM fsm)
	{
	}

	public virtual void Shutdown(FSM fsm)
	{
	}

	public virtual void OnEnter(FSM fsm, int prevState)
	{
		if (mAnimation != null)
		{
			mAnimation.Play(mstrAnimName);
		}
	}

	public virtual void OnExit(FSM fsm, int nextState)
	{
	}

	public virtual void OnUpdate(FSM fsm)
	{
		if (mAnimation == null || !mAnimation.IsPlaying(mstrAnimName))
		{
			fsm.QueueState(miNextState);
		}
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
