/*
 * Central component of one avatar. It owns the helpers built in Awake, forwards movement and
 * button input to the current AvatarState, and moves the transform. Each input asks the state for
 * a successor, and SetState swaps to any non-null result. Each frame, PlayerAvatarBody applies
 * gravity and calls back into Move, which keeps the avatar above ground and inside its court half.
 * Initialize must run before anything reads Stamina, Court, Opponent or the incoming ball.
 */
using UnityEngine;
using SuperPowers;

namespace PlayerAvatar
{
    public class Player : MonoBehaviour
    {
        int _id;

        [SerializeField]
        PlayerStatistics playerStatistics;

        /// <summary>
        /// This stays null until Initialize, and every stamina method dereferences it, including
        /// the AddStamina call that StandingState makes on each update.
        /// </summary>
        Stamina stamina;

        /// <summary>
        /// Set to MovingState in Awake, so input calls and PlayerStateType require Awake to have
        /// run.
        /// </summary>
        AvatarState state;
        PlayerAnimations animations;
        PlayerAvatarBody body;
        BodyParts bodyParts;
        SuperPowerLoadingController superPowerLoading;
        SuperPowerController superPowerController;
        StaminaPenalty staminaPenlaty;
        HitPowerIndicator hitPowerIndicator;
        BallInHandTracker ballInHandTracker;
        IGameController _gameController;
        CourtSide _courtSide = CourtSide.Left;

        /// <summary>
        /// Offset from the player's position to the bottom hit zone; GroundHitFactory compares the
        /// predicted ball height against its y.
        /// </summary>
        [SerializeField]
        Vector2 bottomHitZoneOffset = Vector2.zero;
        float verticalCenterOffset = 1f;
        int serveLevel;


        /// <summary>
        /// The GroundChecker must exist before PlayerAvatarBody receives it. Trackers are collected
        /// here, before BodyParts can deactivate any of them, because inactive ones would not be
        /// found.
        /// </summary>
        void Awake()
        {
            GroundChecker groundChecker = gameObject.AddComponent<GroundChecker>();
            body = new PlayerAvatarBody(groundChecker);
            animations = gameObject.GetComponentInChildren<PlayerAnimations>();
            bodyParts = new BodyParts();
            ballInHandTracker = new BallInHandTracker(transform);
            staminaPenlaty = new StaminaPenalty(this);
            hitPowerIndicator = gameObject.AddComponent<HitPowerIndicator>();
            superPowerLoading = gameObject.GetOrAddComponent<SuperPowerLoadingController>();
            superPowerController = gameObject.GetOrAddComponent<SuperPowerController>();
            bodyParts.ExtractBodyPartTrackersFromObject(gameObject);
            

            // Going through SetState means the first OnStateEnter runs, and OnPlayerStateChanged
            // is raised, during Awake.
            SetState(new MovingState(this));
        }

        public void EnableStaminaPenalty(bool isEnabled)
        {
            this.staminaPenlaty.Enable(isEnabled);
        }

        /// <summary>
        /// PutOnGround goes through Move, which reads Court from the game controller, so Initialize
        /// must have been called before Start runs.
        /// </summary>
        void Start()
        {
            body.PutOnGround(this);
        }

        /// <summary>
        /// The controller is stored first so later calls can reach Court and the balls manager. The
        /// super power loader gets the controller's cooldown, and stamina starts from
        /// maximalStamina.
        /// </summary>
        public void Initialize(int ID, IGameController controller)
        {
            GameController = controller;
            Id = ID;
            superPowerLoading.InitializeSuperPowerLoadingController(this, SuperPowerController.Cooldown);
            stamina = new Stamina(PlayerStatistics.maximalStamina.Value);
        }

        public void SetMovementInput(float horizontal)
        {
            AvatarState newState = state.OnStateUpdate(horizontal);

            if (newState != null)
            {
                SetState(newState);
            }
        }

        /// <summary>
        /// Presses are ignored unless the state implements IActionButtonState, so StunState
        /// swallows them; a null result is dropped inside SetState.
        /// </summary>
        public void SetButtonPressInput(string type)
        {
            if(state is IActionButtonState)
            {
                AvatarState newState = (state as IActionButtonState).OnActionButtonPressed(type);

                SetState(newState);
            }
        }
        
        public void SetButtonReleaseInput(string type)
        {
            if(state is IActionButtonReleaseState)
            {
                AvatarState newState = (state as IActionButtonReleaseState).OnActionButtonReleased(type);

                if (newState != null)
                {
                    SetState(newState);
                }
            }
        }

        /// <summary>
        /// A null state is ignored. The old state exits before the field changes, and the new one
        /// enters before observers are told, so listeners reading PlayerStateType see the new
        /// state.
        /// </summary>
        internal void SetState(AvatarState newState)
        {
            if (newState != null)
            {
                // Null-conditional because the first call, from Awake, has no previous state.
                state?.OnStateExit();
                state = newState;
                state.OnStateEnter();

                PlayerObservers.OnPlayerStateChanged.Rise(this, PlayerStateType);
            }
        }

        public void Update()
        {
            // Physics runs first: the body applies gravity and moves through Move, and then super
            // power charge advances by the frame time.
            body.Update(this);
            superPowerLoading.UpdatePowerProgress(Time.deltaTime);
        }

        internal void Move(Vector3 offset)
        {
            float distanceToGround = body.GroundDistance;

            // Downward motion is capped at the ground distance, so -0.3 with 0.1 to ground becomes
            // -0.1. Inside groundDistance the distance is negative, so a downward step of -0.05
            // distance turns into a lift of +0.05.
            if(offset.y < 0 && Mathf.Abs(offset.y) > distanceToGround)
            {
                offset.y = -distanceToGround;
            }
            Debug.DrawLine(transform.position, transform.position + (Vector2.down * distanceToGround).ToVector3());

            Vector3 newPosition = transform.position + offset;

            bool netCloser = Court.IsNetCloser(newPosition, transform.position, CourtSide);
            // A target outside the court zone and not nearer the net keeps only the vertical part
            // of the offset, so the avatar still falls or rises but does not slide sideways.
            newPosition = (Court.IsInCourtZone(CourtSide, newPosition) || netCloser)
                ? newPosition
                : transform.position + Vector3.Scale(offset, Vector3.up);

            transform.position = newPosition;
        }

        public void SetVelocity(Vector2 velocity)
        {
            body.Velocity = velocity;
        }

        public void AddVelocity(Vector2 velocity)
        {
            body.Velocity += velocity;
        }

        public Vector2 GetVelocity()
        {
            return body.Velocity;
        }

        public Vector3 Position
        {
            get { return transform.position; }
        }

        /// <summary>
        /// Each stamina change raises OnStaminaChange with the percentages read from Stamina before
        /// and after the change.
        /// </summary>
        public void ConsumeStamina(float value)
        {
            float previousStamina = Stamina.StaminaPercent;
            Stamina.DecreaseStamina(value);
            PlayerObservers.OnStaminaChange.Rise(this, previousStamina, Stamina.StaminaPercent);
        }

        public void AddStamina(float value)
        {
            float previousStamina = Stamina.StaminaPercent;
            Stamina.AddStamina(value);
            
            PlayerObservers.OnStaminaChange.Rise(this, previousStamina, Stamina.StaminaPercent);
        }

        public void RestoreStamina()
        {
            float previousStamina = Stamina.StaminaPercent;
            Stamina.RestoreStamina();

            PlayerObservers.OnStaminaChange.Rise(this, previousStamina, Stamina.StaminaPercent);
        }

        public Stamina Stamina
        {
            get { return stamina; }
        }

        internal BodyParts BodyParts
        {
            get
            {
                return bodyParts;
            }
        }

        public PlayerStatistics PlayerStatistics
        {
            get { return playerStatistics; }
            set { playerStatistics = value; }
        }

        internal PlayerAnimations Animator
        {
            get
            {
                return animations;
            }
        }

        internal bool IsGrounded
        {
            get
            {
                return body.IsGrounded;
            }
        }

        public CourtSide CourtSide {
            get{
                return _courtSide;
            }
            set{
                _courtSide = value;

                // Any side other than Left is mirrored by a negative x scale.
                transform.localScale = (_courtSide ==  CourtSide.Left)? Vector3.one : new Vector3( -1, 1, 1);
                
            }
        }
        public int Id {
            get{
                return _id;
            }
            protected set{
                _id = value;
            }
        }

        public ICourt Court{
            get{
                return GameController.Court;
            }
        }
        public BallInHandTracker BallInHandTracker
        {
            get { return ballInHandTracker; }
        }

        /// <summary>
        /// Returns a world-space point: the serialized offset added to the current position.
        /// </summary>
        public Vector2 BottomHitZoneOffset
        {
            get { return new Vector2(transform.position.x + bottomHitZoneOffset.x, transform.position.y + bottomHitZoneOffset.y); }
        }
        public Vector3 OpponentPosition
        {
            get
            {
                return Opponent.Position;
            }
        }
        public Player Opponent
        {
            get
            {
                return GameController.GetOpponent(Id);
            }
        }

        public SuperPowerLoadingController SuperPowerLoadingController
        {
            get
            {
                return superPowerLoading;
            }
        }

        /// <summary>
        /// States that do not implement IBallTrajectoryUpdater report false; ServeOverheadState
        /// reports true while its hit button is still held after contact.
        /// </summary>
        public bool IsBallTrajectoryUpdating
        {
            get
            {
                if( !(state is IBallTrajectoryUpdater) )
                {
                    return false;
                }

                return  (state as IBallTrajectoryUpdater).IsBallTrajectoryUpdating();
            }
        }

        public bool IsSuperPowerReady
        {
            get
            {
                return SuperPowerLoadingController.IsReady;
            }
        }

        public float VerticalCenterOffset
        {
            get
            {
                return this.verticalCenterOffset;
            }
        }

        public Ball GetIncomingBall()
        {
            return GameController.BallsManager.GetIncomingBall(Position);
        }

        internal AvatarStateType PlayerStateType
        {
            get { return state.StateType(); }
        }

        internal AvatarState PlayerState {
            get { return state; }
        }

        public SuperPowerController SuperPowerController
        {
            get { return superPowerController; }
        }

        public IGameController GameController
        {
            get
            {
                return _gameController;
            }

            set
            {
                _gameController = value;
            }
        }

        public HitPowerIndicator HitPowerIndicator
        {
            get { return hitPowerIndicator; }
        }

        public int ServeLevel
        {
            get
            {
                return serveLevel;
            }

            set
            {
                serveLevel = value;
            }
        }

        /// <summary>
        /// Draws a magenta line two units wide at the bottom hit zone height and a cyan line two
        /// units tall at its x offset.
        /// </summary>
        public void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(new Vector3(transform.position.x - 1, transform.position.y + bottomHitZoneOffset.y, 0),
            new Vector3(transform.position.x + 1, transform.position.y + bottomHitZoneOffset.y, 0));
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(new Vector3(transform.position.x + bottomHitZoneOffset.x, transform.position.y, 0),
            new Vector3(transform.position.x + bottomHitZoneOffset.x, transform.position.y + 2, 0));
        }

        /// <summary>
        /// The player is placed and grounded first, then enters the serve state built for
        /// ServeLevel, and only afterwards is serve position announced.
        /// </summary>
        public void SetServeState(Vector3 position)
        {
            SetOnPosition(position);
            
            AvatarState serveState = ServeFactory.CreateServeState(this, ServeLevel);
            SetState(serveState);
            PlayerObservers.OnPlayerPositionSetToServe.Rise(this);
        }

        public void Reset(Vector3 position)
        {
            SetOnPosition(position);
            SetState(new StandingState(this));
        }

        private void SetOnPosition(Vector3 position)
        {
            // Velocity is cleared before the teleport so the next body update carries no old
            // motion. PutOnGround then moves through Move, so the court and ground rules still
            // apply.
            body.Velocity = Vector2.zero;
            transform.position = position;
            body.PutOnGround(this);
        }

        private void OnDestroy()
        {
            // StaminaPenalty is created with new, so it gets no Unity callbacks and is told about
            // destruction here.
            staminaPenlaty.OnDestroy();
        }
    }
}
