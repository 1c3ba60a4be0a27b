/*
 * Three penalties, each tied to one statistic: ground velocity, jump velocity and jump height.
 * ApplyPenalty adds a NamedModifier carrying PenaltyAmount and an ID hashed from a class-specific
 * prefix plus the penalty ID. RemovePenalty strips every modifier with that ID from the same
 * statistic. Because the prefixes differ, a ground and a jump penalty with equal numeric IDs still
 * get different strings.
 */
using UnityEngine;  
	
namespace PlayerAvatar  
{   
	internal class GroundVelocityPenalty : Penalty
	{
		private const string GROUND_PENALTY_PREFIX = "GroundPenalty_";
        private int _penaltyId;

		public GroundVelocityPenalty(int id, float activateLevel, float penaltyAmount)
			:base(id, activateLevel, penaltyAmount)
		{
            // Computed once so apply and remove use the same ID. For example, ID 4 hashes the
            // string GroundPenalty_4.
            _penaltyId = (GROUND_PENALTY_PREFIX + ID).GetHashCode();
		}

		public override void ApplyPenalty(Player player)
		{
			// Each call adds a fresh modifier, so two applies stack (0.75 × 0.75) until
			// RemovePenalty removes all of them at once.
			var penalty = new NamedModifier(PenaltyAmount, _penaltyId);
			player.PlayerStatistics.groundVelocity.AddModifier(penalty);
		}

		public override void RemovePenalty(Player player)
		{
            player.PlayerStatistics.groundVelocity.RemoveNamedModifiers(_penaltyId);
		}
	}  


    internal class JumpVelocityPenalty : Penalty
    {
        private const string JUMPVELOCITY_PENALTY_PREFIX = "JumpVelocityPenalty_";
        private int _penaltyId;

        public JumpVelocityPenalty(int id, float activateLevel, float penaltyAmount)
            :base(id, activateLevel, penaltyAmount)
        {
            _penaltyId = (JUMPVELOCITY_PENALTY_PREFIX + ID).GetHashCode();
        }

        public override void ApplyPenalty(Player player)
        {
            var penalty = new NamedModifier(PenaltyAmount, _penaltyId);
            player.PlayerStatistics.jumpVelocity.AddModifier(penalty);
        }

        public override void RemovePenalty(Player player)
        {
            player.PlayerStatistics.jumpVelocity.RemoveNamedModifiers(_penaltyId);
        }
    }


    internal class JumpHeightPenalty : Penalty
    {
        private const string JUMPHEIGHT_PENALTY_PREFIX = "JumpHeightPenalty_";
        private int _penaltyId;

        public JumpHeightPenalty(int id, float activateLevel, float penaltyAmount)
            : base(id, activateLevel, penaltyAmount)
        {
            _penaltyId = (JUMPHEIGHT_PENALTY_PREFIX + ID).GetHashCode();
        }

        public override void ApplyPenalty(Player player)
        {
            var penalty = new NamedModifier(PenaltyAmount, _penaltyId);
            player.PlayerStatistics.jumpHeight.AddModifier(penalty);
        }

        public override void RemovePenalty(Player player)
        {
            player.PlayerStatistics.jumpHeight.RemoveNamedModifiers(_penaltyId);
        }
    }
}  
