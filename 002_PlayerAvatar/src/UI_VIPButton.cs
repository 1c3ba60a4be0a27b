/*
 * Fills in the VIP offer. If the player already owns VIP, the button is disabled and the "already
 * VIP" text is shown. Otherwise the localized buy text is followed by the store price. It then
 * shows the VIP product's coin and gem bonuses from the IAPController in the scene; without a
 * controller, those two texts are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VIPButton : MonoBehaviour
{
	//PUBLIC ATTRIBUTES && PROPERTIES
	[Header("Product")]
	public string vipProduct = "";
	public Text vipDescription;
	public Button vipButton;
	public Text vipCoinsDescription;
	public Text vipGemsDescription;

	private const string VIP_ALREADY_SECTION = "IAPPanel_VIPAlready";
	private const string BUY_VIP_SECTION = "IAPPanel_VIPBuy";
	private const string VIP_DEFAULT_PRICE = "IAPPANEL_VIPDefaultPrice";

	private void Start ()
	{
		if (Singleton<UserPreferences>.instance.playerData.vip)
		{
			vipButton.interactable = false;
			vipDescription.text = Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces(VIP_ALREADY_SECTION);
		}
		else
		{
			vipButton.interactable = true;
			// When there is no controller, or the store returns an empty price, a localized
			// default string is used instead.
			string vipPrice = GetVIPPrice();
			vipDescription.text = Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces(BUY_VIP_SECTION) + vipPrice;
		}
		var iapController = FindObjectOfType<IAPController>();

		if (iapController == null)
			return;

		var product = iapController.GetProduct(vipProduct) as IAPVIPProduct;
		// Each bonus text reads as "x" followed by the formatted amount.
		vipCoinsDescription.text = "x" + StringFormater.NumberTousandSpaces(product.Coins);
		vipGemsDescription.text = "x" + StringFormater.NumberTousandSpaces(product.Gems);
	}

	//PRIVATE METHODS
	private string GetVIPPrice()
	{
		var iapController = FindObjectOfType<IAPController>();
		string price = "";

		if (iapController != null)
			price = iapController.GetProductLocalizedPriceString(vipProduct);

		if (!string.IsNullOrEmpty(price))
			return price;
		else
			return DefaultPrice();
	}

	private string DefaultPrice()
	{
		return Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces(VIP_DEFAULT_PRICE);
	}
}
