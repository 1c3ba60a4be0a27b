/*
 * Observer list for two-argument events. Register adds a delegate only once, Unregister removes
 * it, and Rise hands both values to each observer, starting from the last registered.
 */
using System;  
using UnityEngine;  
using System.Collections.Generic;  
	
namespace Observable  
{  
	public class Subject<T1, T2>
	{
		List<Action<T1, T2>> _observers = new List<Action<T1, T2>>();
		
		public void Register(Action<T1, T2> action)
		{
			if(!_observers.Contains(action))
				_observers.Add(action);
		}
		
		public void Unregister(Action<T1, T2> action)
		{
			_observers.Remove(action);
		}
		
        public void Rise(T1 value1, T2 value2)
        {
			// Iterating from the end keeps indices correct when an observer unregisters itself
			// mid-call, and a null entry is removed rather than called.
			for(var i = _observers.Count - 1; i >= 0; i--)
			{
				if (_observers[i] != null) 
				{
					_observers[i].Invoke(value1, value2);
				}
				else
				{
					_observers.RemoveAt(i);
				}
			}
		}
	}  
}  
