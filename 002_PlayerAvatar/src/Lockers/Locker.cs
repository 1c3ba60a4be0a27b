/*
 * Counts nested locks: each Lock adds one, Unlock removes one but never goes below zero, and
 * BreakLock clears them all. UnLocked is true only at zero.
 */
using UnityEngine;  

	
namespace Lockers  
{  
	public class Locker
	{
		private int _locksCount;
		public bool UnLocked
		{
			get{ return _locksCount == 0;}
		}

		public void Lock()
		{
			_locksCount += 1;
		}
		
		public void Unlock()
		{
			_locksCount -= 1;
			if(_locksCount < 0)
			{
				_locksCount = 0;
			}
		}

		public void BreakLock()
		{
			_locksCount = 0;
		}
	}  
}  
