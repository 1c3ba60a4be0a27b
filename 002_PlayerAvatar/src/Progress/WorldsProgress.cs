/*
 * Keeps a progress entry per world, loads the list from an encrypted JSON save file when the
 * component wakes, and writes the whole list back after a level completion or an analytics flag
 * change. GetWorldProgress is the single lookup path: it creates and appends an entry for any
 * world id not yet seen, so callers always get an entry back. The saved form wraps the list in
 * WorldsProgressSave because JsonUtility serializes an object's fields rather than a bare list.
 * GetOverallProgress adds up every entry's Progress.
 */
using System.Collections.Generic;
using UnityEngine;
using Worlds;

namespace Progress
{
    [System.Serializable]
    public class WorldsProgress : Singleton<WorldsProgress>
    {
        /// <summary>
        /// One name is used for both reading and writing, so load and save share the same file.
        /// </summary>
        private const string PROGRESS_FILE = "prg.dat";

        /// <summary>
        /// Starts empty, and LoadProgress replaces the whole list with the saved one rather than
        /// merging.
        /// </summary>
        [SerializeField]
        private List<WorldProgress> progress = new List<WorldProgress>();

        void Awake()
        {
            LoadProgress();
        }

        private void LoadProgress()
        {
            // With no file, for example on a first run, the empty list stays.
            if(EncryptedFile.FileExists(PROGRESS_FILE))
            {
                var save = JsonUtility.FromJson<WorldsProgressSave>(EncryptedFile.ReadFile(PROGRESS_FILE));
                // A null result leaves the current list in place.
                if(save != null)
                {
                    progress = save.progress;
                }
            }
        }
        private void SaveProgress()
        {
            var fileText = JsonUtility.ToJson(new WorldsProgressSave(progress));
            EncryptedFile.WriteFile(PROGRESS_FILE, fileText);
        }

        /// <summary>
        /// The entry is created if missing and given the world's level data to advance itself; the
        /// file is rewritten after every completion.
        /// </summary>
        public void OnLevelCompleted(int worldId)
        {
            var wp = GetWorldProgress(worldId);
            var world = WorldsManager.instance.GetWorld(worldId);
            wp.LevelCompleted(world.Levels);

            SaveProgress();
        }

        /// <summary>
        /// Find returns the first entry with a matching id; a new entry is only in memory until
        /// some later SaveProgress call.
        /// </summary>
        public WorldProgress GetWorldProgress(int worldId)
        {
            var wp = progress.Find(x => x.WorldId == worldId);
            if (wp == null)
            {
                wp = new WorldProgress(worldId);
                progress.Add(wp);
            }
            return wp;
        }

        /// <summary>
        /// An empty list gives 0.
        /// </summary>
        public int GetOverallProgress()
        {
            var p = 0;
            foreach (var worldProgress in progress)
            {
                p += worldProgress.Progress;
            }
            return p;
        }

        /// <summary>
        /// Reading the flag for an unknown world still creates an entry for it in memory.
        /// </summary>
        public bool IsWorldUnlockedAnalyticsSended(int worldId)
        {
            return GetWorldProgress(worldId).IsWorldUnlockedAnalyticsSended;
        }

        /// <summary>
        /// Only sets the flag, never clears it, and each call rewrites the save file.
        /// </summary>
        public void SetIsWorldUnlockedAnalyticsSended(int worldId)
        {
            GetWorldProgress(worldId).IsWorldUnlockedAnalyticsSended = true;
            SaveProgress();
        }
    }

    /// <summary>
    /// Wrapper giving JsonUtility an object with a list field; its constructor stores the passed
    /// list reference itself.
    /// </summary>
    [System.Serializable]
    class WorldsProgressSave
    {
        public List<WorldProgress> progress = new List<WorldProgress>();

        public WorldsProgressSave(List<WorldProgress> progress)
        {
            this.progress = progress;
        }
    }
}
