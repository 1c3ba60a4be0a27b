/*
 * Holds the player's BodyPartTracker components and reaches them by TriggerType. Callers attach or
 * detach collision listeners, choose the single active tracker object, or switch a tracker's
 * capsule collider. ExtractBodyPartTrackersFromObject must run before any lookup. Every lookup
 * assumes a tracker of that type was collected.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PlayerAvatar
{
    public class BodyParts
    {
        List<BodyPartTracker> bodyPartTrackers;

        public BodyParts()
        {
            bodyPartTrackers = new List<BodyPartTracker>();
        }

        public void ExtractBodyPartTrackersFromObject(GameObject playerObject)
        {
            // GetComponentsInChildren without includeInactive skips inactive objects, so trackers
            // deactivated before this call are not collected; calling it twice adds duplicates.
            BodyPartTracker[] trackers = playerObject.GetComponentsInChildren<BodyPartTracker>();

            foreach (var item in trackers)
            {
                bodyPartTrackers.Add(item);
            }
        }

        public BodyPartTracker GetBodyPartTracker(TriggerType bodyPart)
        {
            // Returns the first tracker with that type, or null if none matches.
            return bodyPartTrackers. Find(x => x.TriggerType.Equals(bodyPart));
        }

        public void SetBodyPartTrackerOnCollisionAction(TriggerType bodyPart, UnityAction<Collision2D> onBodyPartCollisionAction)
        {
            BodyPartTracker bodyPartTracker = GetBodyPartTracker(bodyPart);

            bodyPartTracker.onCollisionAction.AddListener(onBodyPartCollisionAction);
        }

        public void RemoveOnCollisionActionFromBodyPartTracker(TriggerType bodyPart, UnityAction<Collision2D> onBodyPartCollisionAction)
        {
            BodyPartTracker bodyPartTracker = GetBodyPartTracker(bodyPart);

            bodyPartTracker.onCollisionAction.RemoveListener(onBodyPartCollisionAction);
        }

        public void EnableTrackerForBodyPart(TriggerType bodyPart)
        {
            // Deactivating every tracker first leaves only the requested one active; with
            // duplicate types, only the first one is turned on.
            DisableAllTrackers();
            GetBodyPartTracker(bodyPart).gameObject.SetActive(true);
        }

        private void DisableAllTrackers()
        {
            foreach (var item in bodyPartTrackers)
            {
                item.gameObject.SetActive(false);
            }
        }

        public void EnableCollider(bool enable, TriggerType bodyPart)
        {
            BodyPartTracker bodyPartTracker = GetBodyPartTracker(bodyPart);
            if (!enable)
            {
                // Disabling also drops every onCollisionAction listener; onCollisionExit listeners
                // are kept.
                bodyPartTracker.onCollisionAction.RemoveAllListeners();
            }
            bodyPartTracker.GetComponent<CapsuleCollider2D>().enabled = enable;
        }
    }
}
