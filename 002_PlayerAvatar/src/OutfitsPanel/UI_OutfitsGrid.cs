/*
 * Spawns outfit cards from one prefab under _gridTransform and keeps them in a list. AddElement
 * does nothing when no prefab is assigned.
 */
using UnityEngine;  
using System.Collections.Generic;  
	
namespace OutfitsPanel  
{ 
    public class UI_OutfitsGrid : MonoBehaviour
    {
    	[SerializeField]private UI_OutfitElement _gridElementPrefab;
    	[SerializeField]private Transform _gridTransform;

    	private List<UI_OutfitElement> _outfitsElements = new List<UI_OutfitElement>();

    	internal void AddElement(OutfitData data, int cardsAmount)
    	{
    		if(_gridElementPrefab == null)
    			return;
    		
    		// The copy is parented to the grid transform, then given its data and the card balance
    		// for its price label.
    		UI_OutfitElement currentElement = Instantiate(_gridElementPrefab, _gridTransform);
    		currentElement.Initialize(data, cardsAmount);
    		_outfitsElements.Add(currentElement);
    	}
    }  
}  
