using UnityEngine;

namespace PlayerAvatar
{
    /// <summary>
    /// Scripted move that writes the transform directly toward a fixed point at 3 units per second
    /// on each axis. It zeroes the velocity first and ignores action buttons. It returns the state
    /// given at construction once both axes have arrived.
    /// </summary>
    class MoveToPositionState : AvatarStateImplementation, IActionButtonState
    {
        private float spineAnimationSpeed = 2.5f;
        private float moveSpeedX = 3f;
        private float moveSpeedY = 3f;

        private Player player;
        private Vector2 endPosition;

        private AvatarState stateAfterReachEndPosition;

        public MoveToPositionState(Player player, Vector2 endPosition, AvatarState stateAfterReachEndPosition) : base(player)
        {
            this.endPosition = endPosition;
            this.stateAfterReachEndPosition = stateAfterReachEndPosition;
        }

        public AvatarState OnActionButtonPressed(string buttonType)
        {
            return null;
        }

        public override void OnStateEnter()
        {
            Player.SetVelocity(Vector2.zero);
        }

        public override void OnStateExit()
        {
        }

        public override AvatarState OnStateUpdate(float horizontal)
        {
            Vector2 direction = endPosition - Player.Position.ToVector2();
            // Mathf.Sign returns 1 for 0. An axis already at its target therefore steps forward
            // and is clamped straight back in the same frame, so it counts as reached.
            float dirX = Mathf.Sign(direction.x);
            float dirY = Mathf.Sign(direction.y);

            // Both axes move at the same fixed speed regardless of distance. For example, with
            // deltaTime 0.05 each axis moves 0.15.
            Vector2 posDelta = new Vector2(moveSpeedX * Time.deltaTime * dirX, moveSpeedY * Time.deltaTime * dirY);
            Player.transform.position = Player.transform.position + posDelta.ToVector3();

            bool reachedX = false;
            bool reachedY = false;

            // clamp player position to end position
            if (dirY >= 0 || Mathf.Approximately(dirY, 0))
			{
                if (Player.transform.position.y >= endPosition.y)
                {
                    reachedY = true;
                    // The two-argument Vector3 constructor sets z to 0.
                    Player.transform.position = new Vector3(Player.transform.position.x, endPosition.y);
                }
            }
            else
			{
                if (Player.transform.position.y <= endPosition.y)
                {
                    reachedY = true;
                    Player.transform.position = new Vector3(Player.transform.position.x, endPosition.y);
                }
            }

            if (dirX >= 0 || Mathf.Approximately(dirX, 0))
			{
                if (Player.transform.position.x >= endPosition.x)
                {
                    reachedX = true;
                    Player.transform.position = new Vector3(endPosition.x, Player.transform.position.y);
                }
            }
            else
			{
                if (Player.transform.position.x <= endPosition.x)
                {
                    reachedX = true;
                    Player.transform.position = new Vector3(endPosition.x, Player.transform.position.y);
                }
            }

            if (reachedX)
			{
                if (reachedY)
				{
                    // Snaps exactly onto the target, with z = 0, before handing over to the next
                    // state.
                    Player.transform.position = endPosition;
                    return stateAfterReachEndPosition;
                }
			}

            // The animation gets a fixed speed signed by the horizontal direction, even when only
            // the vertical axis is still moving.
            Player.Animator.OnMove(spineAnimationSpeed * dirX, Player.CourtSide);

            return null;
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.MoveToPosition;
        }
    }
}
