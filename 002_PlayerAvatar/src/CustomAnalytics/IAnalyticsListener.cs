/*
 * Lists every game event an analytics backend must handle, from level ups and chest purchases to
 * tutorial steps and single-player game ends.
 */
namespace CustomAnalytics
{
	/// <summary>
	/// One analytics backend: receives every game event that AnalyticsController forwards.
	/// </summary>
	public interface IAnalyticsListener
	{
		void OnLevelUp(int characterLevel);
		void OnChestBuy(LootBoxType boxType);
		void OnChestOpen(LootBoxType boxType);
		void OnStartGameSinglePlayer(int worldId);
		void OnUnlockWorld(int worldId);
		void OnUpgradePower(SuperPowers.SuperPower superPowerType, int upgradeToLevel);
		void OnStartTutorial(TutorialType tutorialType);
		void OnEnterGameRoomSuperPower(GameType gameType, SuperPowers.SuperPower superPowerType);
		void OnBuySkill(SkillTypes skillType, int upgradeToLevel);
		/// <summary>
		/// Gets the open status, not the item itself.
		/// </summary>
		void OnChestGetItem(LootBoxOpenStatus lootBoxOpenStatus);
		void OnBuySkin(SkinType skinType, int skinId);
		void OnEndGameSinglePlayer(GameEndStatus gameEndStatus, int worldId, int levelId);
		/// <summary>
		/// Unlike OnEndGameSinglePlayer, it carries only the outcome, with no world or level.
		/// </summary>
		void OnEndGameFirstXSinglePlayerGames(GameEndStatus gameEndStatus);
		void OnTutorialFailed(TutorialType tutorialType);
	}
}
