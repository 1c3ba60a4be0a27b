/*
 * Fills the Text with the product's description, which only products implementing
 * IAPProductDescription supply. Coin and gem packs do, so ad removal leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UI_IAPDescription : MonoBehaviour
{
    public string productId = "";

	void Start ()
	{
		IAPController iapController = FindObjectOfType<IAPController>();

		if(iapController == null)
		{
			return;
		}

		IAPProductDescription product = iapController.GetProduct(productId) as IAPProductDescription;

		if(product != null)
		{
            this.GetComponent<Text>().text = product.Description();
		}
	}
}
