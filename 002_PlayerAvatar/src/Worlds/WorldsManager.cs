/*
 * Loads every world once in Awake and serves them by id, so before Awake the count is 0 and
 * lookups find nothing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Worlds
{
    public class WorldsManager : Singleton<WorldsManager>
    {
        private List<WorldData> worlds = new List<WorldData>();

        private void Awake()
        {
            var worldsLoader = new WorldsLoader();
            worlds = worldsLoader.LoadWorlds();
        }
        
        public int WorldsCount
        {
            get { return worlds.Count; }
        }

        public List<WorldData> GetWorlds()
        {
            // Returns the stored list itself, so callers that change it change the manager's data.
            return worlds;
        }

        public WorldData GetWorld(int id)
        {
            // Returns null when no world has the id.
            return worlds.Find(x => x.Id.Equals(id));
        }
    }
}
