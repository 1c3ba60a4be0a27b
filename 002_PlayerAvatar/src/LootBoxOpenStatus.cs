/// <summary>
/// Result of opening one loot box: its type, the item drawn, the grant outcome and any skin id
/// chosen.
/// </summary>
public class LootBoxOpenStatus
{
	public readonly LootBoxType lootBoxType;
	public readonly ItemInfo item;

	public readonly int? skinId;
	public readonly bool? grantItem;

	public LootBoxOpenStatus(LootBoxType lootBoxType, ItemInfo item, bool? grantItem, int? skinId)
	{
		this.lootBoxType = lootBoxType;
		this.item = item;
		this.grantItem = grantItem;
		this.skinId = skinId;
	}
}
