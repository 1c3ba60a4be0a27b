/*
 * Caches the Image found as "Logo" and writes a float into its rendering material's
 * _VerticalLighten property.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingCanvasAnimations : MonoBehaviour
{
	Image logoImage;

	private void Awake()
	{
		logoImage = transform.FindDeepChild("Logo").GetComponent<Image>();
	}

	public void ShineLogo()
	{
	}

	private void ShineLogoTween(float value)
	{
		logoImage.materialForRendering.SetFloat("_VerticalLighten", value);
	}
}
