/*
 * Base for player states: it stores the owning Player and counts seconds spent in the state.
 * Subclasses must call base.OnStateUpdate each frame for StateTime to advance, while entry, exit
 * and type stay abstract.
 */
using UnityEngine;

namespace PlayerAvatar
{
	abstract class AvatarStateImplementation : AvatarState
	{
		private float _stateTime;
		private Player _player;

		public AvatarStateImplementation(Player player)
		{
			this._player = player;
		}

		public abstract void OnStateEnter();
		public abstract void OnStateExit();

		public virtual AvatarState OnStateUpdate(float horizontal)
		{
			_stateTime += Time.deltaTime;
			return null;
		}

		public abstract AvatarStateType StateType();

		protected float StateTime { get { return _stateTime; } }
		protected Player Player { get { return _player; } }
	}
}
