/*
 * Serializable per-world save record holding a world id, a completed-level count, a capped
 * progress counter and a flag. Each value sits in a private serialized field that Unity's
 * serializer can store, with a public property in front of it. LevelCompleted is the only member
 * with logic.
 */
using System;
using UnityEngine;

namespace Progress
{
    [Serializable]
    public class WorldProgress
    {
        [SerializeField]
        private int worldId = -1;
        [SerializeField]
        private int levelsCompleted;
        [SerializeField]
        private int progress;
        [SerializeField]
        private bool isWorldUnlockedAnalyticsSended;

        public int WorldId { get => worldId; set => worldId = value; }
        public int LevelsCompleted { get => levelsCompleted; set => levelsCompleted = value; }
        public int Progress { get => progress; set => progress = value; }
        public bool IsWorldUnlockedAnalyticsSended { get => isWorldUnlockedAnalyticsSended; set => isWorldUnlockedAnalyticsSended = value; }

        public WorldProgress(int worldId)
        {
            WorldId = worldId;
        }
        
        /// <summary>
        /// Every call adds a completed level, but Progress stops at maxWorldProgress. For example,
        /// with max 3 and Progress already 3, LevelsCompleted goes up while Progress stays 3.
        /// </summary>
        public void LevelCompleted(int maxWorldProgress)
        {
            LevelsCompleted++;
            
            if (Progress < maxWorldProgress)
            {
                Progress++;
            }
        }
    }
}
