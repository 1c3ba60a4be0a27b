/*
 * Brightens a button's image while it is held by writing a lighten value into a material, and
 * invokes onClick only when the pointer is released without having left the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine.EventSystems;

[System.Serializable]
public class LightenButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public float pressedLighten = 0.25f;
	public Image imageTarget;
	public Material lightenMaterial;
	public float normalLighten;
	public UnityEvent onClick;

	private bool pressed;
	private Material materialCopy;

	public void Start()
	{
		// Each button works on its own copy of the material, so changing one button's lighten
		// value does not alter every image that shares lightenMaterial.
		imageTarget.material = materialCopy = new Material(lightenMaterial);
		ChangeLightenValue(normalLighten);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		ChangeLightenValue(pressedLighten);
		pressed = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		ChangeLightenValue(normalLighten);
		// Clearing pressed here cancels the click when the pointer is dragged off the button
		// before release.
		pressed = false;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (pressed && onClick != null)
		{
			pressed = false;
			ChangeLightenValue(normalLighten);
			onClick.Invoke();
		}
	}

	void OnDestroy()
	{
		if (materialCopy != null)
		{
			Destroy(materialCopy);
		}
	}

	private void ChangeLightenValue(float value)
	{
		imageTarget.material.SetFloat("_LightenPower", value);
	}
}
