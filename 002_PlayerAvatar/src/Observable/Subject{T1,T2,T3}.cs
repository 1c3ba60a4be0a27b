/*
 * Observer list for three-argument events. Register ignores a delegate that is already in the
 * list, Unregister removes it, and Rise passes the same three values to every observer, newest
 * first.
 */
using System;  
using UnityEngine;  
using System.Collections.Generic;   
	
namespace Observable  
{  
	public class Subject<T1, T2, T3>
	{
		List<Action<T1, T2, T3>> _observers = new List<Action<T1, T2, T3>>();
		
		public void Register(Action<T1, T2, T3> action)
		{
			if(!_observers.Contains(action))
				_observers.Add(action);
		}
		
		public void Unregister(Action<T1, T2, T3> action)
		{
			_observers.Remove(action);
		}
		
        public void Rise(T1 value1, T2 value2, T3 value3)
        {
			// The reverse index stays valid when the current observer removes itself during the
			// call, and null entries are dropped instead of invoked.
			for(var i = _observers.Count - 1; i >= 0; i--)
			{
				if (_observers[i] != null) 
				{
					_observers[i].Invoke(value1, value2, value3);
				}
				else
				{
					_observers.RemoveAt(i);
				}
			}
		}
	}  
}  
