/*
 * Display state of one outfit card, built by UI_OutfitsPanel from skin data and saved ownership.
 * Being a struct, each card keeps its own copy.
 */
using UnityEngine;  
	
namespace OutfitsPanel  
{  
	internal struct OutfitData 
	{
		public int ID;
		public int price;
		public SkinType skinType;
		public Sprite skinIcon;
		public bool owned;
		public bool isOn;

		public OutfitData(int id, int price, SkinType type, Sprite skinIcon, bool owned, bool isOn)
		{
			ID = id;
			this.price = price;
			skinType = type;
			this.skinIcon = skinIcon;
			this.owned = owned;
			this.isOn = isOn;
		}
	}  
}  
