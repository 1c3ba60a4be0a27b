/*
 * Fills a Dropdown with every SuperPower value and sets the chosen one as PowerType on the
 * controller passed to Initialize.
 */
using System;
using System.Collections.Generic;
using SuperPowers;
using UnityEngine;
using UnityEngine.UI;

public class TestSelectPower : MonoBehaviour {

	Dropdown _dropDown;
	List<Dropdown.OptionData> _options;
	SuperPowerController _powersController;

	void Awake()
	{
		_dropDown = GetComponent<Dropdown>();
		_options = new List<Dropdown.OptionData>();
		foreach (SuperPower type in  Enum.GetValues(typeof(SuperPower)))
			_options.Add(new Dropdown.OptionData(type.ToString()));
	    _dropDown.ClearOptions();
		_dropDown.AddOptions(_options);
		_dropDown.onValueChanged.AddListener(OnDropDownValueChanged);
	}

	public void Initialize(SuperPowerController powersController)
	{
		_powersController = powersController;
	}

	void OnDropDownValueChanged(int value)
	{
		// The option index is mapped back through the same Enum.GetValues order used to build the
		// list; Initialize must have been called first.
		_powersController.PowerType = (SuperPower)Enum.GetValues(typeof(SuperPower)).GetValue(value);
	}
	
}
