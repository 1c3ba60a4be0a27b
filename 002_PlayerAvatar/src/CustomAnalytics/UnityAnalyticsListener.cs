/*
 * Turns each game milestone into a Unity Analytics custom event: every method names a fixed event,
 * builds a fresh dictionary of parameters and sends it with Analytics.CustomEvent. Each value is a
 * string made of a prefix and the argument's text, so OnLevelUp(7) sends Level = "Level_7" and
 * values arrive as labels rather than numbers. Enum arguments are written by name through
 * ToString. The class keeps no state, so calls can come in any order.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

namespace CustomAnalytics
{
	public class UnityAnalyticsListener:IAnalyticsListener
	{
		public void OnLevelUp(int characterLevel)
		{
			const string eventName = "Level up";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			// characterLevel is joined by string concatenation, which gives the same text as the
			// explicit ToString calls used in the other methods.
			eventParameters.Add("Level", "Level_" + characterLevel);
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnChestBuy(LootBoxType boxType)
		{
			const string eventName = "Buy chest";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			// An enum value with a named member gives its name after the Chest_ prefix; a value
			// with no matching member gives its number instead.
			eventParameters.Add("ChestType", "Chest_" + boxType.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnChestOpen(LootBoxType boxType)
		{
			const string eventName = "Open chest";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("ChestType", "Chest_" + boxType.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnStartGameSinglePlayer(int worldId)
		{
			const string eventName = "Start Single Player Game";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("WorldId", "WorldId_" + worldId.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnUnlockWorld(int worldId)
		{
			const string eventName = "Unlock World";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("WorldId", "WorldId_" + worldId.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnUpgradePower(SuperPowers.SuperPower superPowerType, int upgradeToLevel)
		{
			const string eventName = "Upgrade Power";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("SuperPowerType", "SuperPowerType_" + superPowerType.ToString());
			// Dictionary.Add throws on a repeated key, so any new parameter added to an event
			// needs a key not already used in that dictionary.
			eventParameters.Add("UpgradeLevel", "UpgradeLevel_" + upgradeToLevel.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnStartTutorial(TutorialType tutorialType)
		{
			const string eventName = "Start Tutorial";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("TutorialType", "TutorialType_" + tutorialType.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnEnterGameRoomSuperPower(GameType gameType, SuperPowers.SuperPower superPowerType)
		{
			const string eventName = "Enter Game Room SuperPower";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("GameType", "GameType_" + gameType.ToString());
			eventParameters.Add("SuperPowerType", "SuperPowerType_" + superPowerType.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnBuySkill(SkillTypes skillType, int upgradeToLevel)
		{
			const string eventName = "Buy Skill";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("SkillType", "SkillType_" + skillType.ToString());
			eventParameters.Add("UpgradeLevel", "UpgradeLevel_" + upgradeToLevel.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnChestGetItem(LootBoxOpenStatus lootBoxOpenStatus)
		{
			// Shares the "Open chest" name with OnChestOpen, so the analytics data holds one event
			// whose records carry either ChestType alone or ChestType together with the item and
			// skin keys.
			const string eventName = "Open chest";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			// lootBoxOpenStatus and its item are read without checks, so a null status or item
			// throws before any event is sent.
			eventParameters.Add("ChestType", "Chest_" + lootBoxOpenStatus.lootBoxType.ToString());
			eventParameters.Add("ItemType", "ItemType_" + lootBoxOpenStatus.item.itemType.ToString());
			eventParameters.Add("ItemValue", "ItemValue_" + lootBoxOpenStatus.item.value.ToString());
			eventParameters.Add("SkinId", "SkinId_" + lootBoxOpenStatus.skinId);
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnBuySkin(SkinType skinType, int skinId)
		{
			const string eventName = "Buy Skin";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("SkinType", "SkinType_" + skinType.ToString());
			eventParameters.Add("SkinId", "SkinId_" + skinId.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnEndGameSinglePlayer(GameEndStatus gameEndStatus, int worldId, int levelId)
		{
			const string eventName = "End Game Single Player";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			// Status, world and level each get their own key, so a call with world 2 and level 5
			// sends WorldId_2 and LevelId_5 alongside GameEndStatus_ and the status name.
			eventParameters.Add("GameEndStatus", "GameEndStatus_" + gameEndStatus.ToString());
			eventParameters.Add("WorldId", "WorldId_" + worldId.ToString());
			eventParameters.Add("LevelId", "LevelId_" + levelId.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnEndGameFirstXSinglePlayerGames(GameEndStatus gameEndStatus)
		{
			// Carries only the end status; which games count toward the first X is decided by the
			// caller, not here.
			const string eventName = "End Game First X Single Player Games";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("GameEndStatus", "GameEndStatus_" + gameEndStatus.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}

		public void OnTutorialFailed(TutorialType tutorialType)
		{
			const string eventName = "Tutorial Failed";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			eventParameters.Add("TutorialType", "TutorialType_" + tutorialType.ToString());
			Analytics.CustomEvent(eventName,eventParameters);
		}
	}
}
