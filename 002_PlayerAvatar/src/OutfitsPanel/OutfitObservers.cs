namespace OutfitsPanel
{
	/// <summary>
	/// Static event hubs of the outfits panel; skins are passed by id.
	/// </summary>
	public class OutfitObservers
	{
		public static Observable.Subject<int> OnSkinBought = new Observable.Subject<int>();
		public static Observable.Subject<int> OnSkinSelected = new Observable.Subject<int>();
		public static Observable.Subject<int> OnOutfitElementPressed = new Observable.Subject<int>();
		public static Observable.Subject<int> OnBuyOutfitButtonPressed = new Observable.Subject<int>();
		/// <summary>
		/// Passes the new amount of cards of a skin type.
		/// </summary>
		public static Observable.Subject<int, SkinType> OnCardsAmountChanged = new Observable.Subject<int, SkinType>();
	}
}
