/*
 * Picks the serve state for a serve level: 0 gives overhead, 1 gives floater, and 2 or any other
 * value, negatives included, gives a jump serve.
 */
using UnityEngine;  
	
namespace PlayerAvatar  
{   
	public class ServeFactory
	{
		internal static AvatarState CreateServeState(Player player, int level)
		{
			switch(level)
			{
				case 0:
					return new ServeOverheadState(player);
				case 1:
					return new FloaterServeState(player);
				case 2:
					return new JumpServeState(player);
			}
			return new JumpServeState(player);
		}
	}  
}  
