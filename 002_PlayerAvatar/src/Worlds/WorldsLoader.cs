/*
 * Builds the list of worlds from an INI text asset in Resources, reading sections world_1, world_2
 * and so on until the first missing number, and fills each WorldData with defaults for absent
 * keys. Inside a section, background_N keys are gathered the same way, the background and bot
 * orders are pipe-separated id lists, and two parallel pipe-separated lists pair loot box types
 * with win chances. Problems are reported through Debug.LogError while loading goes on. WorldData
 * then cycles through those orders to map a level number to a background prefab and a bot id, and
 * draws a win loot box from the chances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Worlds
{
    /// <summary>
    /// Pairs the number N from a background_N key with the prefab name stored under that key.
    /// </summary>
    public class WorldBackground
    {
        private int _id;
        private string _prefabName;

        public WorldBackground(int id, string prefabName)
        {
            _id = id;
            _prefabName = prefabName;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string PrefabName
        {
            get { return _prefabName; }
            set { _prefabName = value; }
        }
    }

    /// <summary>
    /// Holds one world's settings as read from its section. The field defaults (id -1, empty
    /// strings and lists) are exactly what IsValid rejects, and the loot box chances stay null
    /// until the loader assigns them, which GetRandomWinLootBox needs.
    /// </summary>
    public class WorldData
    {
        private int id = -1;
        private int levels;
        private int unlockBalls;
        private string theme = "";
        private string color = "";
        private List<int> backgroundsOrder = new List<int>();
        private List<WorldBackground> backgrounds = new List<WorldBackground>();
        private int winExp;
        private int winMoney;
        private Dictionary<LootBoxType, int> winLootBoxesChance;
        private int loseMoney;
        private int loseExp;
        private List<int> botsOrder = new List<int>();

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int Levels
        {
            get { return levels; }
            set { levels = value; }
        }

        public int UnlockBalls
        {
            get { return unlockBalls; }
            set { unlockBalls = value; }
        }

        public string Theme
        {
            get { return theme; }
            set { theme = value; }
        }

        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        public List<int> BackgroundsOrder
        {
            get { return backgroundsOrder; }
            set { backgroundsOrder = value; }
        }

        public List<WorldBackground> Backgrounds
        {
            get { return backgrounds; }
            set { backgrounds = value; }
        }

        public int WinExp
        {
            get { return winExp; }
            set { winExp = value; }
        }

        public int WinMoney
        {
            get { return winMoney; }
            set { winMoney = value; }
        }

        public Dictionary<LootBoxType, int> WinLootBoxesChance
        {
            get { return winLootBoxesChance; }
            set { winLootBoxesChance = value; }
        }

        public int LoseExp
        {
            get { return loseExp; }
            set { loseExp = value; }
        }

        public int LoseMoney
        {
            get { return loseMoney; }
            set { loseMoney = value; }
        }

        public List<int> BotsOrder
        {
            get { return botsOrder; }
            set { botsOrder = value; }
        }

        /// <summary>
        /// Requires positive id, levels, experience and money values, a non-negative unlock price,
        /// a non-empty theme and colour, and at least one background and one order entry. The bot
        /// order and loot box chances are not part of this check.
        /// </summary>
        public bool IsValid()
        {
            var correctID = Id > 0;
            var correctLevels = levels > 0;
            var correctPrice = unlockBalls >= 0;
            var correctTheme = theme != "";
            var correctColor = color != "";
            var correctOrder = backgroundsOrder.Count > 0;
            var correctBackgrounds = backgrounds.Count > 0;
            var correctWinExp = winExp > 0;
            var correctWinMoney = winMoney > 0;
            var correctLoseExp = loseExp > 0;
            var correctLoseMoney = loseMoney > 0;
            return correctID && correctLevels && correctPrice && correctTheme && correctColor && correctOrder && correctBackgrounds && correctWinExp && correctWinMoney && correctLoseExp && correctLoseMoney;
        }

        /// <summary>
        /// Cycles through the background order by level: with order 2|1|3 and levelId 4, index 4 %
        /// 3 = 1 picks background id 1, and its prefab name is returned. An order id with no
        /// matching background gives an empty string, and a negative levelId yields a negative
        /// index that makes the list indexer throw.
        /// </summary>
        public string GetBackground(int levelId)
        {
            if (BackgroundsOrder.Count == 0)
                throw new UnityException("Worlds Order Is Empty");

            if (Backgrounds.Count == 0)
                throw new UnityException("Worlds List Is Empty");
            
            int backgroundOrderId = levelId % BackgroundsOrder.Count;
            int backgroundId = BackgroundsOrder[backgroundOrderId];
            WorldBackground background = Backgrounds.Find(x => x.Id.Equals(backgroundId));

            if (background != null)
                return background.PrefabName;

            return "";
        }

        /// <summary>
        /// Uses the same cycling as GetBackground, so order 5|7 gives bot 5 on even levels and bot
        /// 7 on odd ones.
        /// </summary>
        public int GetBotId(int levelId)
        {
            if (BotsOrder.Count == 0)
                throw new UnityException("Bots Order Is Empty");
            
            int botOrderId = levelId % BotsOrder.Count;
            return BotsOrder[botOrderId];
        }

        /// <summary>
        /// Draws 0 to 99, because the int overload of Random.Range excludes its upper bound. It
        /// then walks the chances from smallest to largest, adding each to a running total until
        /// the total passes the draw: with chances 10, 30 and 60, a draw of 25 passes 10, stops at
        /// 40 and returns the type with 30.
        /// </summary>
        public LootBoxType GetRandomWinLootBox()
        {
            int random = UnityEngine.Random.Range(0, 100);
            int currentChance = 0;
            foreach (KeyValuePair<LootBoxType, int> lootBoxChance in winLootBoxesChance.OrderBy(x => x.Value))
            {
                currentChance += lootBoxChance.Value;
                if (random < currentChance)
                    return lootBoxChance.Key;
            }
            // Reached only when the dictionary is empty or the draw exceeds the sum of all
            // chances, for example when they add up to less than 100.
            return LootBoxType.COMMON;
        }
    }

    public class WorldsLoader
    {
        private const int InitialID = 1;

        private const string WORLDS_FILE = "Worlds/WorldsData";
    
        private const string WORLD_SECTION = "world_";
        private const string LEVELS_KEY = "levels";
        private const string PRICE_KEY = "unlockBalls";
        private const string THEME_KEY = "theme";
        private const string COLOR_KEY = "color";

        private const string BACKGROUNDS = "background_";
        private const int INITIAL_BACKGROUND = 1;
        private const string BACKGROUNDS_OREDR = "backgrounds_order";

        private const string WIN_EXP = "win_exp";
        private const string WIN_MONEY = "win_money";
        private const string WIN_LOOT_BOXES_TYPE = "win_loot_boxes_type";
        private const string WIN_LOOT_BOXES_CHANCE = "win_loot_boxes_chance";
        private const string LOSE_EXP = "lose_exp";
        private const string LOSE_MONEY = "lose_money";
        private const string LOSE_LOOT_BOX_TYPE = "lose_loot_box_type";
        private const string LOSE_LOOT_BOX_CHANCE = "lose_loot_box_chance";

        private const string BOTS_ORDER = "bots_order";

        /// <summary>
        /// Used by the background and bot order parsing, while SplitStringToInt splits on the same
        /// character by itself.
        /// </summary>
        private readonly char[] ORDER_SEPARATOR = new char[] {'|'};

        public List<WorldData> LoadWorlds()
        {
            return LoadWorlds(WORLDS_FILE);
        }

        /// <summary>
        /// Resources.Load takes a path under a Resources folder without extension, and the
        /// parameterless overload passes the bundled worlds file.
        /// </summary>
        public List<WorldData> LoadWorlds(string worldsFileName)
        {
            var worlds = new List<WorldData>();

            var parser = new INIParser();
            TextAsset textAsset = Resources.Load<TextAsset>(worldsFileName);
            parser.Open(textAsset);
            int worldId = InitialID;

            // A gap in the numbering ends the loop, so world_4 is never read if world_3 is absent.
            while (parser.IsSectionExists(WORLD_SECTION + worldId))
            {
                var world = new WorldData();
                world.Id = worldId;
                world.Levels = parser.ReadValue(WORLD_SECTION + worldId, LEVELS_KEY, 0);
                world.UnlockBalls = parser.ReadValue(WORLD_SECTION + worldId, PRICE_KEY, 0);
                world.Theme = parser.ReadValue(WORLD_SECTION + worldId, THEME_KEY, "");
                world.Color = parser.ReadValue(WORLD_SECTION + worldId, COLOR_KEY, "");
                
                world.WinExp = parser.ReadValue(WORLD_SECTION + worldId, WIN_EXP, 0);
                world.WinMoney = parser.ReadValue(WORLD_SECTION + worldId, WIN_MONEY, 0);
                // Types and chances are separate lists matched by position, for example types
                // 1|2|3 with chances 60|30|10.
                var winLootBoxesType = SplitStringToInt(parser.ReadValue(WORLD_SECTION + worldId, WIN_LOOT_BOXES_TYPE, ""));
                var winLootBoxes = ConvertListIntToListLootBoxType(winLootBoxesType);
                var winLootBoxesChance = SplitStringToInt(parser.ReadValue(WORLD_SECTION + worldId, WIN_LOOT_BOXES_CHANCE, ""));
                // Unknown type ids are dropped during conversion, so they also show up here as a
                // count mismatch.
                if (winLootBoxes.Count != winLootBoxesChance.Count)
                    Debug.LogError("lootBoxesType.Count != lootBoxesChance.Count; section=" + (WORLD_SECTION + worldId) + " worldId=" + worldId);
                if (!IsLootBoxesChanceEquals100(winLootBoxesChance))
                    Debug.LogError("Loot Boxes Chance NOT Equals 100%; section=" + (WORLD_SECTION + worldId) + " worldId=" + worldId);
                var winLootBoxesChanceDictionary = new Dictionary<LootBoxType, int>();
                // Loops over the pairs: extra types or chances are ignored, and a repeated type keeps
                // its last chance.
                for (int i = 0; i < winLootBoxes.Count && i < winLootBoxesChance.Count; i++)
                    winLootBoxesChanceDictionary[winLootBoxes[i]] = winLootBoxesChance[i];
                world.WinLootBoxesChance = winLootBoxesChanceDictionary;
                world.LoseExp = parser.ReadValue(WORLD_SECTION + worldId, LOSE_EXP, 0);
                world.LoseMoney = parser.ReadValue(WORLD_SECTION + worldId, LOSE_MONEY, 0);
    
                var backgrounds = new List<WorldBackground>();
                int backgroundId = INITIAL_BACKGROUND;

                // Background keys must be consecutive from background_1, and the first missing
                // number ends the list. The ids found here are the ones backgrounds_order refers
                // to.
                while (parser.IsKeyExists(WORLD_SECTION + worldId, BACKGROUNDS + backgroundId))
                {
                    backgrounds.Add(new WorldBackground(backgroundId, parser.ReadValue(WORLD_SECTION + worldId, BACKGROUNDS + backgroundId, "")));
                    backgroundId++;
                }
                // Empty entries are removed, so a missing key gives an empty order, but a
                // non-numeric entry makes int.Parse throw and stops the whole load.
                string[] backgroundOrder = parser.ReadValue(WORLD_SECTION + worldId, BACKGROUNDS_OREDR, "").Split(ORDER_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
                List<int> backgroundOrderInt = new List<int>();
                foreach (string s in backgroundOrder)
                    backgroundOrderInt.Add(int.Parse(s));

                string[] botsOrder = parser.ReadValue(WORLD_SECTION + worldId, BOTS_ORDER, "").Split(ORDER_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
                List<int> botsOrderInt = new List<int>();
                foreach (string s in botsOrder)
                    botsOrderInt.Add(int.Parse(s));

                world.Backgrounds = backgrounds;
                world.BackgroundsOrder = backgroundOrderInt;
                world.BotsOrder = botsOrderInt;

                // An invalid world is only logged; it is still added and keeps its id.
                if (!world.IsValid())
                    Debug.LogError("World Is Not Valid: " + world.Id);

                worlds.Add(world);
    
                worldId++;
            }

            parser.Close();

            return worlds;
        }

        /// <summary>
        /// Unlike the order parsing, empty pieces are kept, and a piece that fails to parse is
        /// logged and skipped instead of throwing. An empty input splits into one empty piece, so a
        /// missing key logs an error and returns an empty list.
        /// </summary>
        private List<int> SplitStringToInt(string text)
        {
            List<int> list = new List<int>();
            string[] substrings = text.Split('|');

            for (int i = 0; i < substrings.Length; i++)
            {
                int value = 0;
                if (int.TryParse(substrings[i], out value))
                    list.Add(value);
                else
                    Debug.LogError("Can't parse array_string to int array; raw string=" + text);
            }
            return list;
        }
        
        /// <summary>
        /// Keeps only ids 1 to 3, cast directly to LootBoxType; any other id is logged and left
        /// out, which shortens the list.
        /// </summary>
        private List<LootBoxType> ConvertListIntToListLootBoxType(List<int> ints)
        {
            List<LootBoxType> list = new List<LootBoxType>();
            for (int i = 0; i < ints.Count; i++)
            {       
                switch (ints[i])
                {
                    case 1:
                    case 2:
                    case 3:
                        list.Add((LootBoxType)ints[i]);
                        break;
                    default:
                        Debug.LogError("Unknown LootBoxId = " + ints[i]);
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// The chances must sum to exactly 100, so an empty list sums to 0 and fails.
        /// </summary>
        private bool IsLootBoxesChanceEquals100(List<int> lootBoxesChance)
        {
            int fullChance = 0;
            for (int i = 0; i < lootBoxesChance.Count; i++)
                fullChance += lootBoxesChance[i];
            if (fullChance == 100)
                return true;
            return false;
        }
    }
}
