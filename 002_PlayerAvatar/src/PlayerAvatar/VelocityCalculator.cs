/*
 * Horizontal velocity helpers. Accelerate jumps x straight to the maximum in the given direction,
 * clamped to ±maximum, and ignores time. Deccelerate shrinks |x| over time and keeps y.
 */
using UnityEngine;  
	
namespace PlayerAvatar  
{  
	internal class VelocityCalculator
	{
		public Vector2 Accelerate(Vector2 velocity, float maximalVelocity, float time, float direction)
		{
			float directedVelocity = maximalVelocity * direction;
			velocity.x = Mathf.Clamp(directedVelocity, -maximalVelocity, maximalVelocity);
			return velocity;
		}
		
		/// <summary>
		/// |x| drops by decceleration × time without flipping sign: x −3 with 10 and 0.1 gives −2.
		/// The Vector3 input is returned as a Vector2, dropping z.
		/// </summary>
		public Vector2 Deccelerate(Vector3 velocity, float decceleration, float time)
		{
			if(velocity.x == 0f)
				return velocity;
				
			float deccelerationPerFrame = decceleration * time;
			float absVelocity = Mathf.Abs(velocity.x);
			float signVelocity = Mathf.Sign(velocity.x);
			float resultSpeed = absVelocity - deccelerationPerFrame;
			
			velocity.x = signVelocity * Mathf.Max(0f, resultSpeed);
			
			return velocity;
		}
	}  
}  
