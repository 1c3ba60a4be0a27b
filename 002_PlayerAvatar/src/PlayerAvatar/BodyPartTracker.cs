/*
 * Turns physics contacts on one body-part collider into events. While an object carrying a Ball
 * component touches this collider, onCollisionAction fires on every physics step, and
 * onCollisionExit fires when that contact ends. BodyParts finds these components by TriggerType
 * and attaches listeners; ServeOverheadState, for example, hooks its hit routine to the
 * RightHandServe tracker.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace PlayerAvatar
{
    [DisallowMultipleComponent]
    public class BodyPartTracker : MonoBehaviour
    {
        [SerializeField]
        TriggerType triggerType;

        public TriggerType TriggerType
        {
            get { return triggerType; }
        }

        BoneFollower boneFollower;

        public BoneFollower BoneFollower
        {
            get { return boneFollower; }
        }

        CapsuleCollider2D capsuleCollider;

        public CapsuleCollider2D CapsuleCollider
        {
            get { return capsuleCollider; }
        }

        public OnBodyPartCollision onCollisionAction;
        public OnBodyPartCollision onCollisionExit;

        /// <summary>
        /// The events are created here, so any listener added before Awake would be lost when they
        /// are replaced.
        /// </summary>
        void Awake()
        {
            onCollisionAction = new OnBodyPartCollision();
            onCollisionExit = new OnBodyPartCollision();
            boneFollower = GetComponent<BoneFollower>();
            capsuleCollider = GetComponent<CapsuleCollider2D>();
        }

        /// <summary>
        /// Because this uses Stay, a listener attached while the ball is already touching is still
        /// called on the next step.
        /// </summary>
        void OnCollisionStay2D(Collision2D other)
        {
            if (onCollisionAction != null && other.gameObject.GetComponent<Ball>() != null)
            {
                onCollisionAction.Invoke(other);
            }
        }

        void OnCollisionExit2D(Collision2D other)
        {
            if (other.gameObject.GetComponent<Ball>() != null)
            {
                onCollisionExit.Invoke(other);
            }
        }

        /// <summary>
        /// Editor Reset setup: a kinematic Rigidbody2D with full kinematic contacts, so this
        /// collider still reports contacts with kinematic or static bodies, plus continuous
        /// detection. A BoxCollider2D is added only when no collider exists.
        /// </summary>
        void Reset()
        {   
            Rigidbody2D rigidbody = gameObject.GetComponent<Rigidbody2D>();

            if (rigidbody == null)
            {   
                rigidbody = gameObject.AddComponent<Rigidbody2D>();
            }

            rigidbody.isKinematic = true;
            rigidbody.useFullKinematicContacts = true;
            rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

            if (gameObject.GetComponent<Collider2D>() == null)
            {
                gameObject.AddComponent<BoxCollider2D>();
            }
        }
    }
}
