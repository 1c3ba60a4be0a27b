/*
 * Displays one parameter row: the description with the current value and unit, and optionally the
 * signed change. Values are rounded to two decimals, with halves rounded away from zero. The row
 * also reports its rect width and takes a uniform scale so the list can fit rows to one width.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_SuperPowerParam : MonoBehaviour
{

    [SerializeField] private Text _paramDescriptionText;
    [SerializeField] private Text _newParamText;

    string _description = "";
    float _oldValue;
    float _newValue;
    string _unit;

    private RectTransform thisRectTransform;

    private void Awake()
    {
        thisRectTransform = GetComponent<RectTransform>();
    }

    public void Initialize(string description, float oldValue, float newValue, string unit, bool showNewValue)
    {
        _description = description;
        _oldValue = oldValue;
        _newValue = newValue;
        _unit = unit;
        UpdateUI(showNewValue);
    }

    void UpdateUI(bool showNewValue)
    {
        _paramDescriptionText.text = _description + ": " + FormatFloat(_oldValue) + _unit;         

        _newParamText.text = "";
        if (showNewValue)
        {
            // Zero and values close to zero get a plus sign, so no change reads "+ 0". Negative
            // values show a minus sign with the absolute value; for example, -1.5 with unit "s"
            // reads "- 1.5s".
            if (_newValue >= 0 || Mathf.Approximately(_newValue, 0))
            {
                _newParamText.text += "+ ";
            }
            else
            {
                _newParamText.text += "- ";
            }
            _newParamText.text += FormatFloat(Mathf.Abs(_newValue)) + _unit;
        }
    }

    float FormatFloat(float value)
    {        
        // For example, 1.125 becomes 1.13 and -1.125 becomes -1.13.
        return (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
    }

    public float GetWidth()
    {
        return thisRectTransform.rect.width;
    }

    public void SetScale(float scale)
    {
        thisRectTransform.localScale = new Vector3(scale, scale);
    }
}
