using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one opponent skin per world, other than the skin the player wears, until a win in that
/// world marks it used; the next opponent there gets a new one.
/// </summary>
public class AISkinsPicker : MonoBehaviour
{
    private Dictionary<int, int> skinIdsInWorlds = new Dictionary<int, int>();

    public int GetSkinIdForAIInWorld(int worldId)
    {
        if (!skinIdsInWorlds.ContainsKey(worldId))
        {
            int playerSkinId = Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin;
            List<SkinData> skins = Singleton<SkinsManager>.instance.GetAllSkins(false).FindAll(x => x.id != playerSkinId);
            skinIdsInWorlds[worldId] = skins.GetRandom().id;
        }

        return skinIdsInWorlds[worldId];
    }

    public void SetSkinAsUsedInWorld(int worldId)
    {
        skinIdsInWorlds.Remove(worldId);
    }
}
