/*
 * Replaces this object's Text with the localized price for productId, keeping the authored text if
 * no IAPController exists or the price is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetLocalizedPrice : MonoBehaviour {

	public string productId;
	void Start () {

		IAPController iapController = FindObjectOfType<IAPController>();

		if(iapController == null)
		{
			return;
		}
	
		string priceString = iapController.GetProductLocalizedPriceString(productId);

		if(priceString != "")
		{
			GetComponent<Text>().text = priceString;
		}
	}
}
