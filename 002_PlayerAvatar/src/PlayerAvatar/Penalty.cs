/*
 * Base for stamina penalties. It holds an ID, the stamina level that StaminaPenalty compares
 * against, and the factor to apply. Each subclass chooses which player statistic receives the
 * modifier in ApplyPenalty and loses it in RemovePenalty.
 */
using UnityEngine;  
	
namespace PlayerAvatar  
{  
	internal abstract class Penalty
	{
		private float _activateLevel;
		private float _penaltyAmount;
		private int _id;

		public abstract void ApplyPenalty(Player player);
		public abstract void RemovePenalty(Player player);

		public Penalty(int id, float activateLevel, float penaltyAmount)
		{
			_id = id;
			_activateLevel = activateLevel;
			_penaltyAmount = penaltyAmount;
		}

		public float ActivateLevel{
			get{
				return _activateLevel;
			}
		}

		public float PenaltyAmount{
			get{
				return _penaltyAmount;
			}
		}

        public int ID
        {
            get
            {
                return _id;
            }
        }
	}
}  
