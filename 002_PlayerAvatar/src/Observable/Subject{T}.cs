/*
 * Observer list for one-argument events. Register keeps delegates unique, Unregister removes one,
 * and Rise sends the value to each observer, last registered first.
 */
using System;  
using UnityEngine;  
using System.Collections.Generic;   
	
namespace Observable  
{  
	public class Subject<T>
	{
		List<Action<T>> _observers = new List<Action<T>>();
		
		public void Register(Action<T> action)
		{
			if(!_observers.Contains(action))
				_observers.Add(action);
		}
		
		public void Unregister(Action<T> action)
		{
			_observers.Remove(action);
		}
		
		public void Rise(T value)
		{
			// Going backward tolerates an observer removing itself while invoked, and nulls in the
			// list are deleted instead of called.
			for(var i = _observers.Count - 1; i >= 0; i--)
			{
				if (_observers[i] != null) 
				{
					_observers[i].Invoke(value);
				} 
				else
				{
					_observers.RemoveAt(i);
				}
			}
		}
	}  
}  
