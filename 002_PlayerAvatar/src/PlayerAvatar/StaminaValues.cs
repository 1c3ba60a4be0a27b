/*
 * Fixed stamina costs per player action, held as compile-time constants; at 11, the air attack is
 * the most expensive.
 */
namespace PlayerAvatar
{
	class StaminaValues
	{
		public const float JumpStaminaCost = 9f;
		public const float MovingStaminaCost = 4f;
		public const float AirAttackStaminaCost = 11f;
		public const float TopHitStaminaCost = 9f;
		public const float BottomHitStaminaCost = 8f;
		public const float BlockStaminaCost = 10f;
		public const float SlideStaminaCost = 10f;
	}
}
