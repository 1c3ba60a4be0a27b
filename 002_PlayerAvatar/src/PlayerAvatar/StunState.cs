/*
 * Holds the player still for a given time. It has no button interfaces, so presses are ignored,
 * and once StateTime exceeds the duration it returns to StandingState.
 */
using UnityEngine;

namespace PlayerAvatar
{
    internal class StunState : AvatarStateImplementation
    {
        const string STUN_EFFECT_PREFAB = "SuperPowers/PlayStunedEffect";
        float _time;

        public StunState(Player player, float time) : base(player)
        {
            _time = time;
            // The animation and effect start at construction, not on enter. A missing prefab
            // simply skips the effect, and the spawned instance is destroyed after the stun time.
            player.Animator.PlayStunAnimation();
            GameObject visualEffect = Resources.Load<GameObject>(STUN_EFFECT_PREFAB);
            if (visualEffect != null)
            {
                Object.Destroy(Object.Instantiate(visualEffect, player.transform), time);
            }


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
            base.OnStateUpdate(horizontal);
            if (StateTime > _time)
            {
                return new StandingState(Player);
            }

            return null;
        }

        public override AvatarStateType StateType()
        {
            return AvatarStateType.OnStun;
        }
    }
}
