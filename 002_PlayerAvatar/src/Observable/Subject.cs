/*
 * Observer list for events with no arguments. Register skips an action already present by delegate
 * equality, Unregister removes one entry, and Rise calls them newest first.
 */
using System;  
using UnityEngine;  
using System.Collections.Generic;  
	
namespace Observable  
{  
	public class Subject
	{
		List<Action> _observers = new List<Action>();
		
		public void Register(Action action)
		{
			if(!_observers.Contains(action))
				_observers.Add(action);
		}
		
		public void Unregister(Action action)
		{
			_observers.Remove(action);
		}
		
		public void Rise()
		{
			// Walking backward lets a callback unregister itself without skipping anyone, and null
			// entries are pruned on the way.
			for(var i = _observers.Count - 1; i >= 0; i--)
			{
				if (_observers[i] != null) 
				{
					_observers[i].Invoke();
				} 
				else
				{
					_observers.RemoveAt(i);
				}
			}
		}
	}  
}  
