/*
 * The avatar's tunable numbers for movement, jumping, attack ranges, serve and attack angles,
 * stamina, super power restore and negotiations. Each is a Statistic whose Value is its base times
 * its modifiers, so penalties can scale one stat without touching its base. Each field is tagged
 * with a MapAtributeToVariable key equal to its own name, except maximalStamina.
 */
using System;  
using UnityEngine;  
	
namespace PlayerAvatar  
{  
	[Serializable]
	public class PlayerStatistics  
	{
        /// <summary>
        /// Field initializers give every statistic a base of 0 and a factor of 1, so Value is 0
        /// until BaseValue is set.
        /// </summary>
        [MapAtributeToVariable("groundVelocity")]
		public Statistic groundVelocity = new Statistic();
        [MapAtributeToVariable("groundDecceleration")]
        public Statistic groundDecceleration = new Statistic();
        [MapAtributeToVariable("jumpVelocity")]
		public Statistic jumpVelocity = new Statistic();
        [MapAtributeToVariable("jumpDecceleration")]
        public Statistic jumpDecceleration = new Statistic();
        [MapAtributeToVariable("jumpHeight")]
        public Statistic jumpHeight = new Statistic();
        [MapAtributeToVariable("fallingVelocity")]
		public Statistic fallingVelocity = new Statistic();
        [MapAtributeToVariable("activeFallingVelocity")]
		public Statistic activeFallingVelocity = new Statistic();
        [MapAtributeToVariable("slideVelocity")]
		public Statistic slideVelocity = new Statistic();
        [MapAtributeToVariable("staminaRegeneration")]
		public Statistic staminaRegeneration = new Statistic();
        /// <summary>
        /// The key here is maxStaminaValue, unlike the field name maximalStamina.
        /// </summary>
        [MapAtributeToVariable("maxStaminaValue")]
		public Statistic maximalStamina = new Statistic();
        [MapAtributeToVariable("groundAttackMinRange")]
		public Statistic groundAttackMinRange = new Statistic();
        [MapAtributeToVariable("groundAttackMaxRange")]
		public Statistic groundAttackMaxRange = new Statistic();
        [MapAtributeToVariable("overheadServeMinAngle")]
		public Statistic overheadServeMinAngle = new Statistic();
        [MapAtributeToVariable("floaterServeMinAngle")]
		public Statistic floaterServeMinAngle = new Statistic();
        [MapAtributeToVariable("jumpServeMinAngle")]
		public Statistic jumpServeMinAngle = new Statistic();
        [MapAtributeToVariable("airAttackMinAngle")]
		public Statistic airAttackMinAngle = new Statistic();
        [MapAtributeToVariable("superPowerRestoreSpeed")]
		public Statistic superPowerRestoreSpeed = new Statistic();
        [MapAtributeToVariable("negotiations")]
		public Statistic negotiations = new Statistic();
	}  
}  
