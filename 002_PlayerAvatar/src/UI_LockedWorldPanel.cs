/*
 * Panel for a locked world. Initialize writes the world id and unlock price into two labels, and
 * Enable/Disable toggle its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LockedWorldPanel : MonoBehaviour
{
    [SerializeField] Text _worldCountText;
    [SerializeField] Text _worldUnlockPrice;
   
    public void Enable()
    {
        gameObject.SetActive(true);      
    }

    public void Disable()
    {
        gameObject.SetActive(false);       
    }

    public void Initialize(int worldId, int unlockPrice)
    {
        _worldCountText.text = worldId.ToString();
        _worldUnlockPrice.text = unlockPrice.ToString();
    }
}
