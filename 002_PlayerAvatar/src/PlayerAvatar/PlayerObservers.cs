/*
 * Static event hubs shared by every player. Each subject passes the Player involved so listeners
 * can tell players apart. Being static fields, they last for the whole app domain rather than for
 * one scene.
 */
using UnityEngine;

namespace PlayerAvatar
{
    public class PlayerObservers
    {
        public static Observable.Subject<Player> OnPlayerInitialized = new Observable.Subject<Player>();
        /// <summary>
        /// Player raises this with the stamina percent before and after the change.
        /// </summary>
        public static Observable.Subject<Player, float, float> OnStaminaChange = new Observable.Subject<Player, float, float>();
        public static Observable.Subject<Player> OnPlayerJump = new Observable.Subject<Player>();
        public static Observable.Subject<Player, float> OnPlayerMove = new Observable.Subject<Player, float>();
        public static Observable.Subject<Player> OnPlayerSlide = new Observable.Subject<Player>();

        /// <summary>
        /// ServeOverheadState raises this when the hit swing starts, before the hand has actually
        /// touched the ball.
        /// </summary>
        public static Observable.Subject<Player, Ball> OnPlayerHitBall = new Observable.Subject<Player, Ball>();
        public static Observable.Subject<Player, Ball> OnPlayerGroundBallHit = new Observable.Subject<Player, Ball>();
        public static Observable.Subject<Player, Ball> OnPlayerAirAttackBallHit = new Observable.Subject<Player, Ball>();
        public static Observable.Subject<Player, Ball> OnPlayerLobbedAirAttack = new Observable.Subject<Player, Ball>();

        
        public static Observable.Subject<Player, float> OnPlayerSuperPowerLoading = new Observable.Subject<Player, float>();
        public static Observable.Subject<Player> OnPlayerSuperPowerFilled = new Observable.Subject<Player>();
        public static Observable.Subject<Player> SuperPowerActivateRequest = new Observable.Subject<Player>(); // Player wants to spend his Super Power on something
        public static Observable.Subject<Player> OnSuperPowerActivated = new Observable.Subject<Player>();
        public static Observable.Subject<Player> OnSuperPowerUsed = new Observable.Subject<Player>();
        /// <summary>
        /// Player.SetServeState raises this after the serve state has been set.
        /// </summary>
        public static Observable.Subject<Player> OnPlayerPositionSetToServe = new Observable.Subject<Player>();
        /// <summary>
        /// Carries the upward toss speed of the overhead serve, about 5.24 for its 1.4-unit height
        /// under gravity 9.81.
        /// </summary>
        public static Observable.Subject<float> OnServeBallInitialThrowVelocityCalculated = new Observable.Subject<float>();
        public static Observable.Subject<Player> OnSuperPowerLocked = new Observable.Subject<Player>();
        public static Observable.Subject<Player> OnSuperPowerUnlocked = new Observable.Subject<Player>();

        /// <summary>
        /// Player.SetState raises this after the new state has entered, with that state's type.
        /// </summary>
        public static Observable.Subject<Player, AvatarStateType> OnPlayerStateChanged = new Observable.Subject<Player, AvatarStateType>();
    }
}
