using System;
using UnityEngine;
using Spine.Unity;

namespace PlayerAvatar
{
	/// <summary>
	/// Timed on-fire state: the animation starts when the state is constructed. Entering zeroes the
	/// velocity and attaches a fire effect to the player. The state returns StandingState once
	/// StateTime exceeds the given time, and exiting destroys the effect.
	/// </summary>
	class OnFireState : AvatarStateImplementation
	{
		private const string ON_FIRE_EFFECT_REFAB = "SuperPowers/FireBallHitSuperPowerEffect";

		GameObject fireEffects;

		private float _time = 0f;

		public OnFireState(Player player, float time) : base(player)
		{
			_time = time;
			// The animation starts at construction, not in OnStateEnter.
			Player.Animator.PlayOnFireAnimation();
		}

		public override void OnStateEnter()
		{
			Player.SetVelocity(Vector2.zero);
			CreateFireEffects();
		}

		private void CreateFireEffects()
		{
			GameObject fireEffectPrefab = Resources.Load<GameObject>(ON_FIRE_EFFECT_REFAB);
			// If the prefab is not found, no effect is created and OnStateExit has nothing to
			// destroy.
			if (fireEffectPrefab != null)
			{
				fireEffects = UnityEngine.Object.Instantiate(fireEffectPrefab, Player.transform);

				var boneFollowers = fireEffects.GetComponentsInChildren<BoneFollower>();
				foreach (BoneFollower follower in boneFollowers)
				{
					// Binds each BoneFollower in the effect to the player's skeleton so the flames
					// follow its bones.
					follower.skeletonRenderer = Player.Animator.SkeletonAnimation;
				}
			}
		}

		public override void OnStateExit()
		{
			DestroyFireEffets();
		}

		private void DestroyFireEffets()
		{
			if (fireEffects != null)
			{
				UnityEngine.Object.Destroy(fireEffects);
			}
		}

		public override AvatarState OnStateUpdate(float horizontal)
		{
			base.OnStateUpdate(horizontal);
			
			// The state lasts for the time passed to the constructor. For example, 2 ends it on
			// the first update after StateTime passes 2.
			if (StateTime > _time)
			{
				return new StandingState(Player);
			}
			return null;
		}

		public override AvatarStateType StateType()
		{
			return AvatarStateType.OnFire;
		}
	}
}
