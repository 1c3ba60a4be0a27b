/*
 * Serializable record of one ad parsed from server JSON: name, link and sprite addresses.
 */
using UnityEngine;

[System.Serializable]
public class AdJson{

	public string AdImagePath;
	public string AdName;
	public AdShowType ShowType;
	public string AddictionalText;
	public string AdditionalIntValue;
	public string AdUrl;
	public string ButtonPressed;
	public string ButtonReleased;

}
