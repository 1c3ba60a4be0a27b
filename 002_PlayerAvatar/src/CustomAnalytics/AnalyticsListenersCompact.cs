/*
 * Fans each analytics event out to every registered reporter, so game code can hold one
 * IAnalyticsListener and still reach all of them. AddListener appends to a private list, and each
 * event method walks that list in registration order, passing its arguments on unchanged. The
 * class implements the same interface it forwards to, so one instance can be registered inside
 * another. With no listeners added, every event call does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CustomAnalytics
{
	public class AnalyticsListenersCompact: IAnalyticsListener
	{
		/// <summary>
		/// Reporters are kept in the order they were added, and duplicates are not checked, so a
		/// reporter added twice receives every event twice.
		/// </summary>
		private List<IAnalyticsListener> analyticsListeners = new List<IAnalyticsListener>();

		public void AddListener(IAnalyticsListener listener)
		{
			// Null listeners are dropped here, which lets each event loop call members without a
			// null check.
			if(listener != null)
				analyticsListeners.Add(listener);
		}

		public void OnLevelUp(int characterLevel)
		{
			// An exception thrown by one reporter ends the loop, so reporters added after it do
			// not receive that event.
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnLevelUp (characterLevel);
			}
		}

		public void OnChestBuy(LootBoxType boxType)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnChestBuy (boxType);
			}
		}

		public void OnChestOpen(LootBoxType boxType)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnChestOpen (boxType);
			}
		}

		public void OnStartGameSinglePlayer(int worldId)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnStartGameSinglePlayer (worldId);
			}
		}

		public void OnUnlockWorld(int worldId)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnUnlockWorld (worldId);
			}
		}

		public void OnUpgradePower(SuperPowers.SuperPower superPowerType, int upgradeToLevel)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnUpgradePower (superPowerType, upgradeToLevel);
			}
		}

		public void OnStartTutorial(TutorialType tutorialType)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnStartTutorial (tutorialType);
			}
		}

		public void OnEnterGameRoomSuperPower(GameType gameType, SuperPowers.SuperPower superPowerType)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnEnterGameRoomSuperPower (gameType, superPowerType);
			}
		}

		public void OnBuySkill(SkillTypes skillType, int upgradeToLevel)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnBuySkill (skillType, upgradeToLevel);
			}
		}

		public void OnChestGetItem(LootBoxOpenStatus lootBoxOpenStatus)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnChestGetItem (lootBoxOpenStatus);
			}
		}

		public void OnBuySkin(SkinType skinType, int skinId)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnBuySkin (skinType, skinId);
			}
		}

		/// <summary>
		/// All three arguments reach every reporter unchanged; turning them into event parameters
		/// is left to each reporter.
		/// </summary>
		public void OnEndGameSinglePlayer(GameEndStatus gameEndStatus, int worldId, int levelId)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnEndGameSinglePlayer (gameEndStatus, worldId, levelId);
			}
		}

		public void OnEndGameFirstXSinglePlayerGames(GameEndStatus gameEndStatus)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnEndGameFirstXSinglePlayerGames (gameEndStatus);
			}
		}

		public void OnTutorialFailed(TutorialType tutorialType)
		{
			foreach (IAnalyticsListener analyticsListener in analyticsListeners) {
				analyticsListener.OnTutorialFailed (tutorialType);
			}
		}
	}
}
