/*
 * A Modifier tagged with an integer ID, so Statistic can find or remove all modifiers sharing that
 * ID without holding the instance.
 */
using UnityEngine;  
	
namespace PlayerAvatar  
{  
	public interface INamedModifier
	{
		int InstanceID{get;}
	}

    public class NamedModifier : Modifier, INamedModifier
    {
		private int _id;
        public NamedModifier(float value, int id) : base(value)
        {
        	_id = id;
        }

        public int InstanceID
		{
			get
			{
				return _id;
			}
		}
	}   
}  
