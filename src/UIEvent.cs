/*
 * A static publish/subscribe table that maps event IDs to multicast handler delegates. Subscribe
 * and Unsubscribe edit the table, and Notify calls every handler registered under an ID.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIEvent {
	

    /// <summary>
    /// Constructing an instance replaces the shared table, which drops every existing subscription.
    /// </summary>
    public UIEvent() {

        _EventHandlers = new Dictionary<string,EventHandler> ();
    }

	public delegate void EventHandler(string eventId, object para);
	
	private static Dictionary<string, EventHandler> _EventHandlers = new Dictionary<string, EventHandler>();
	
	
	/// <summary>
	/// 订阅事件
	/// </summary>
	/// <param name="eventId">Event identifier.</param>
	/// <param name="handler">Handler.</param>
	public static void Subscribe(string eventId, EventHandler handler)
	{
		if (_EventHandlers == null)
			return;
		
		if (_EventHandlers.ContainsKey(eventId))
		{
			// Subscribing the same handler twice makes Notify call it twice.
			_EventHandlers[eventId] = _EventHandlers[eventId] + handler;		
		}
		else
		{
			_EventHandlers.Add(eventId, handler);
		}
	}


	public static void Unsubscribe(string eventId, EventHandler handler)
	{
		if (_EventHandlers == null)
			return;
		
		if (_EventHandlers.ContainsKey(eventId))
		{
			// Removing the last handler leaves the key mapped to null, which Notify skips.
			_EventHandlers[eventId] = _EventHandlers[eventId] - handler;
		}
	}


	public static void Notify(string eventId, object para)
	{
		if (_EventHandlers == null)
			return;
		
		if (!_EventHandlers.ContainsKey(eventId))
			return;
		
		EventHandler handler = _EventHandlers[eventId];
		if (handler != null)
			handler(eventId, para);		
	}
}
