/*
 * Routes game events to MonoBehaviours by interface. Subscribe files a component under each
 * interface it implements that carries GameEventAttribute; Emit calls a delegate on every
 * component filed under that interface.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Reflection;

public class GameEventsDispatcher : SingletonMonoBehaviour<GameEventsDispatcher> 
{
	private Dictionary<Type, List<MonoBehaviour>> subscribers = new Dictionary<Type, List<MonoBehaviour>>();

	public void Subscribe(MonoBehaviour handler)
	{
		var handlerType = handler.GetType();
		var interfaces = handlerType.GetInterfaces();
		foreach (var interfaceType in interfaces)
		{
			var attribute = Attribute.GetCustomAttribute(interfaceType, typeof(GameEventAttribute));
			if (attribute != null)
			{
				if (subscribers.ContainsKey(interfaceType))
				{
					subscribers[interfaceType].Add(handler);
				}
				else
				{
					// Subscribing the same component twice lists it twice, so it receives each
					// event twice.
					subscribers.Add(interfaceType, new List<MonoBehaviour>() { handler });
				}
			}
		}
	}

	public void Unsubscribe(MonoBehaviour handler)
	{
		foreach (var item in this.subscribers)
		{
			item.Value.Remove(handler);
		}
	}

	public void Emit<T>(Action<T> handlerFunc) where T : class
	{
		List<MonoBehaviour> handlers = null;
		if (subscribers.TryGetValue(typeof(T), out handlers))
		{
			// A copy is iterated so handlers can subscribe or unsubscribe during the call;
			// destroyed components compare equal to null and are skipped.
			foreach (var handler in handlers.ToArray())
			{
				if (handler != null)
				{
					try
					{
						handlerFunc(handler as T);
					}
					catch (Exception e)
					{
						// A failing handler is logged and the remaining handlers still run.
						Debug.LogError(e);
					}
				}
			}
		}
	}
}
