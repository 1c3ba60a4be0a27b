/*
 * Multiplicative factor: Modify returns the value times the stored factor, so 0.75 turns 8 into 6.
 */
using UnityEngine;  
	
namespace PlayerAvatar  
{  
	public class Modifier
	{
		private float _modifier;
		
		public Modifier (float value){
			_modifier = value;
		}
		
		public float Modify(float value)
		{
			return value * _modifier;
		}
	}  
}  
