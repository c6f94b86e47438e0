/*
 * Keeps a list of callbacks for each event name and runs them in subscription order when that name
 * is notified.
 */
using System;
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	public class EventNotifierImpl : EventNotifier
	{
		private readonly Dictionary<string, List<Action>> ConnectionEventSubscribers = new Dictionary<string, List<Action>>();


		public void SubscribeForEvent(string connectionEvent, Action action)
		{
			// Null or empty names and null actions are ignored. The same action can be added twice
			// and then runs once per add.
			if(!string.IsNullOrEmpty(connectionEvent) && action != null)
			{
				if(ConnectionEventSubscribers.ContainsKey(connectionEvent))
				{
					ConnectionEventSubscribers[connectionEvent].Add(action);
				}
				else
				{
					ConnectionEventSubscribers.Add(connectionEvent, new List<Action> { action });
				}
			}
		}
		public void UnsubscribeFromEvent(string connectionEvent, Action action)
		{
			if(ConnectionEventSubscribers.ContainsKey(connectionEvent))
			{
				// List.Remove drops only the first match, so an action added twice needs two
				// unsubscribes.
				ConnectionEventSubscribers[connectionEvent].Remove(action);
			}
		}

		public void NotifyOfEvent(string key)
		{
			if(ConnectionEventSubscribers.ContainsKey(key))
			{
				// Copying to an array lets subscribers subscribe or unsubscribe while the loop
				// runs.
				Action[] subscribers = ConnectionEventSubscribers[key].ToArray();
				foreach(Action subscriber in subscribers)
				{
					subscriber();
				}
			}
		}
	}
}
