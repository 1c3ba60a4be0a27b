/*
 * Spawns the inspector-assigned chest prefab that matches a loot box type under the given parent
 * and returns the new instance.
 */
using UnityEngine;

public class BoxTypeTile : MonoBehaviour
{

    [Header("Prefabs")]
    public GameObject legendaryBoxPrefab;
    public GameObject epicBoxPrefab;
    public GameObject commonBoxPrefab;

    public GameObject CreateTile(LootBoxType lootBoxType, Transform parent)
    {
        switch (lootBoxType)
        {
            case LootBoxType.COMMON:
                return Instantiate(commonBoxPrefab, parent);
            case LootBoxType.EPIC:
                return Instantiate(epicBoxPrefab, parent);
            case LootBoxType.LEGENDARY:
                return Instantiate(legendaryBoxPrefab, parent);
            // Any type without a mapped prefab yields null and nothing is instantiated, so callers
            // must check the result.
            default:
                return null;
        }
    }
}
