/*
 * Builds the not-enough-cards popup for a card rarity by appending that rarity's suffix to a
 * Resources path and instantiating the prefab found there. If nothing loads at that path, null is
 * returned, so callers must check the result.
 */
using UnityEngine;

public class LackOfCardsPanelFactory
{
	public static UI_LackOfCardsPanel CreatePanel(SkinType type)
	{
		var resourcesPath = "UI/PlayerDevelopment/LackOfCardsPanels/UI_LackOfCardsPanel_";

		switch (type)
		{
			case SkinType.NORMAL:
				resourcesPath += "Normal";
				break;
			case SkinType.SPECIAL:
				resourcesPath += "Special";
				break;
			case SkinType.LEGENDARY:
				resourcesPath += "Legendary";
				break;
		}

		UI_LackOfCardsPanel panel = Resources.Load<UI_LackOfCardsPanel>(resourcesPath);

		if (panel != null)
			return GameObject.Instantiate(panel);
		else
			return null;
	}
}
