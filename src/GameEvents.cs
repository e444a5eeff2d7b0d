/*
 * Event bus keyed by event class. Listeners for each class are combined into one multicast
 * delegate. Trigger looks up the event's exact runtime type, so listeners registered for a base
 * class do not receive subclass events.
 */
using System.Collections.Generic;
using System;

public class GameEvents {
	public delegate void EventDelegate<T>(T e) where T : GameEvent;
	private Dictionary<Type, Delegate> _delegates;


	public GameEvents() {
		_delegates = new Dictionary<Type, Delegate>();
	}

	public void AddListener<T>(EventDelegate<T> del) where T : GameEvent {
		if (_delegates.ContainsKey(typeof(T))) {
			_delegates[typeof(T)] = Delegate.Combine(_delegates[typeof(T)], del);
		} else {
			_delegates[typeof(T)] = del;
		}
	}
	
	public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent {
		if (_delegates.ContainsKey(typeof(T))) {
			// Delegate.Remove returns null once the last listener is gone, and the key is then
			// dropped.
			Delegate currentDel = Delegate.Remove(_delegates[typeof(T)], del);
			
			if (currentDel == null) {
				_delegates.Remove(typeof(T));
			} else {
				_delegates[typeof(T)] = currentDel;
			}
		}
	}
	
	public void Trigger(GameEvent e) {
		if (_delegates.ContainsKey(e.GetType())) {
			_delegates[e.GetType()].DynamicInvoke(e);
		}
	}
}

public class GameEvent {
}
