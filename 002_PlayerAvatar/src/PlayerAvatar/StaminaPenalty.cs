/*
 * Applies and lifts one player's stamina penalties as stamina crosses their levels. At 0.3, ground
 * and jump velocity get ×0.75. At 0, they get another ×0.75 and jump height gets ×0.56. Falling
 * from 0.5 to 0.2 and then to 0 leaves ground velocity at 0.5625, which rounds to 0.56.
 */
using UnityEngine;  
using System.Collections.Generic;  
	
namespace PlayerAvatar  
{  
	internal class StaminaPenalty
	{
		private Player _target;
		private bool isEnabled = true;
	
		private List<Penalty> penalties = new List<Penalty>();

		public StaminaPenalty(Player player)
		{
			_target = player;

			penalties.Add(new GroundVelocityPenalty(1, 0.3f, 0.75f));
			penalties.Add(new JumpVelocityPenalty(2, 0.3f, 0.75f));
			penalties.Add(new GroundVelocityPenalty(4, 0, 0.75f));
			penalties.Add(new JumpVelocityPenalty(5, 0, 0.75f));
			penalties.Add(new JumpHeightPenalty(6, 0, 0.56f));
			PlayerObservers.OnStaminaChange.Register(OnStainaChanged);
		}
		
		private void OnStainaChanged(Player player, float oldValue, float currentValue)
		{
			if(!isEnabled)
				return;
			
			if(_target != player) return;
						
			foreach (Penalty penalty in penalties)
			{
				// A penalty applies when stamina moves from above its level to at or below it, and
				// lifts when it moves back above. Staying on one side does nothing, so a penalty
				// is never applied twice in a row.
				if(oldValue > penalty.ActivateLevel && currentValue <= penalty.ActivateLevel)
				{
					penalty.ApplyPenalty(player);
				}
				else if(oldValue <= penalty.ActivateLevel && currentValue > penalty.ActivateLevel)
				{
					penalty.RemovePenalty(player);
				}
			}
		}

		public void OnDestroy(){
			PlayerObservers.OnStaminaChange.Unregister(OnStainaChanged);
		}

		/// <summary>
		/// Disabling only stops reacting to changes; penalties already applied stay.
		/// </summary>
		public void Enable(bool isEnabled){
			this.isEnabled = isEnabled;
		}
	}  
}  
