/*
 * After 0.1 s, draws openCount random items from each LootBoxType and writes a CSV per type to
 * persistentDataPath. Each distinct type and value pair gets one line with its count, most
 * frequent first.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class TestLootBoxDrop : MonoBehaviour
{
    class TestDropType
    {
        public ItemType type;
        public int value;
        public int count;

        public TestDropType(ItemInfo info)
        {
            type = info.itemType;
            value = info.value;
            count = 1;
        }

        public bool IsLike(ItemInfo info)
        {
            return info.itemType == type && info.value == value;
        }

        public override string ToString()
        {
            // Each CSV line has the form type;value;count.
            return type.ToString() + ";" + value + ";" + count;
        }
    }
    [SerializeField] private int openCount;
    private LootBoxesManager manager;
    IEnumerator Start()
    {
        manager = Singleton<LootBoxesManager>.instance;

        yield return new WaitForSeconds(0.1f);

        foreach (LootBoxType lbt in System.Enum.GetValues(typeof(LootBoxType)))
        {
            OpenLootBoxes(lbt);
        }
    }

    void OpenLootBoxes(LootBoxType lootBoxType)
    {
        List<TestDropType> list = new List<TestDropType>();
        for (int i = 0; i < openCount; i++)
        {
            ItemInfo itemInfo = manager.GetRandomItemInLootBox(lootBoxType);

            // Items count as the same drop when both type and value match.
            TestDropType drop = list.Find(x => x.IsLike(itemInfo));
            if (drop != null)
            {
                drop.count++;
            }
            else
            {
                list.Add(new TestDropType(itemInfo));
            }
        }

        // Sorting by ascending count and then reversing gives a descending order; items with equal
        // counts end up in reversed order.
        list = list.OrderBy(x => x.count).ToList();
        list.Reverse();

        // The file for each box type is overwritten on every run.
        var sw = new StreamWriter(Application.persistentDataPath + "/" + lootBoxType.ToString() + ".csv", false);

        foreach (TestDropType drop in list)
        {
            sw.WriteLine(drop.ToString());
        }

        sw.Close();
    }
}
