using System;
using System.Collections.Generic;

/// <summary>
/// The scene's event hub: handlers subscribe for one GameEventData type and OnEvent hands each
/// event to the handlers of its type, in the order they subscribed.
/// </summary>
public class GameEventBroker : SingletonMonoBehaviour<GameEventBroker>
{
	public delegate void GameEventDelegate(object sender, GameEventData data);

	private readonly Dictionary<Type, GameEventDelegate> mHandlers = new Dictionary<Type, GameEventDelegate>();

	public void SubscribeForEvent<T>(GameEventDelegate handler) where T : GameEventData
	{
		GameEventDelegate handlers;
		mHandlers.TryGetValue(typeof(T), out handlers);
		// A handler subscribes once: a screen subscribes on each refresh and unsubscribes once when it goes.
		if (handlers == null || Array.IndexOf(handlers.GetInvocationList(), handler) < 0)
		{
			mHandlers[typeof(T)] = handlers + handler;
		}
	}

	public void UnsubscribeForEvent<T>(GameEventDelegate handler) where T : GameEventData
	{
		GameEventDelegate handlers;
		if (mHandlers.TryGetValue(typeof(T), out handlers))
		{
			mHandlers[typeof(T)] = handlers - handler;
		}
	}

	public void OnEvent(object sender, GameEventData data)
	{
		GameEventDelegate handlers;
		if (data != null && mHandlers.TryGetValue(data.GetType(), out handlers) && handlers != null)
		{
			handlers(sender, data);
		}
	}
}
