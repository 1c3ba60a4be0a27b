/*
 * Forwards a purchase request by product name to the IAPController found in the scene, logging and
 * doing nothing when none exists.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BuyIap : MonoBehaviour
{
	public void BuyIapRequest(string iapName)
	{
		IAPController iapController = FindObjectOfType<IAPController>();

		if(iapController == null)
		{
			Debug.Log("No IAP Controller");
			return;
		}

		iapController.BuyProduct(iapName);
	}
}
