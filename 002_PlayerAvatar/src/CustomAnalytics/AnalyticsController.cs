/*
 * Static entry point for analytics events. The static constructor asks AnalyticsListenerFactory
 * for one IAnalyticsListener, and each public method passes its arguments straight to the matching
 * method on that listener. The cutoff on the first-games report is the only logic of its own, so
 * callers never touch the listener directly.
 */
using UnityEngine;  

namespace CustomAnalytics
{
    public class AnalyticsController 
    {       
        /// <summary>
        /// Shared by every method and set only once, in the static constructor, which the runtime
        /// runs before any static member is first used.
        /// </summary>
        static IAnalyticsListener listener;
        /// <summary>
        /// Inclusive upper bound on the game number that OnEndGameFirstXSinglePlayerGames will
        /// report.
        /// </summary>
        const int reportXFirstGames = 10;

        
        static AnalyticsController()
        {
            listener = AnalyticsListenerFactory.Create();
        }
        
        public static void OnLevelUp(int characterLevel)
        {
            listener.OnLevelUp(characterLevel);
        }

        
        public static void OnChestBuy(LootBoxType boxType)
        {
            listener.OnChestBuy(boxType);
        }
        
        public static void OnChestOpen(LootBoxType boxType)
        {
            listener.OnChestOpen(boxType);
        }
        
        public static void OnStartGameSinglePlayer(int worldId)
        {
            listener.OnStartGameSinglePlayer(worldId);
        }
        
        public static void OnUnlockWorld(int worldId)
        {
            listener.OnUnlockWorld(worldId);
        }

        
        public static void OnUpgradePower(SuperPowers.SuperPower superPowerType, int upgradeToLevel)
        {
            listener.OnUpgradePower(superPowerType, upgradeToLevel);
        }
        
        public static void OnStartTutorial(TutorialType tutorialType)
        {
            listener.OnStartTutorial(tutorialType);
        }

        public static void OnEnterGameRoomSuperPower(GameType gameType, SuperPowers.SuperPower superPowerType)
        {
            listener.OnEnterGameRoomSuperPower(gameType, superPowerType);
        }
        
        public static void OnBuySkill(SkillTypes skillType, int upgradeToLevel)
        {
            listener.OnBuySkill(skillType, upgradeToLevel);
        }
        
        public static void OnChestGetItem(LootBoxOpenStatus lootBoxOpenStatus)
        {
            listener.OnChestGetItem(lootBoxOpenStatus);
        }
        

        public static void OnBuySkin(SkinType skinType, int skinId)
        {
            listener.OnBuySkin(skinType, skinId);
        }
        
        public static void OnEndGameSinglePlayer(GameEndStatus gameEndStatus, int worldId, int levelId)
        {
            listener.OnEndGameSinglePlayer(gameEndStatus, worldId, levelId);
        }

        /// <summary>
        /// Only the status is forwarded, and currentGameNumber just gates the call. With the cutoff
        /// of 10, any number up to 10 (including 0 or negatives) is reported, while 11 and above
        /// are dropped silently.
        /// </summary>
        public static void OnEndGameFirstXSinglePlayerGames(GameEndStatus gameEndStatus, int currentGameNumber)
        {
            if (currentGameNumber <= reportXFirstGames)
            {
                listener.OnEndGameFirstXSinglePlayerGames(gameEndStatus);
            }
        }

        public static void OnTutorialFailed(TutorialType tutorialType)
        {
            listener.OnTutorialFailed(tutorialType);
        }
    }
}
