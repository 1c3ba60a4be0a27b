/*
 * On Awake, writes the player name from a found UserPreferences into the attached Text, or an
 * empty string if none exists.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Guarantees the Text that Awake fetches is present.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UISetPlayerName : MonoBehaviour
{
    private void Awake()
    {
        print("+++ UISetPlayerName");
        gameObject.GetComponent<UnityEngine.UI.Text>().text =
          FindObjectOfType<UserPreferences>() != null
          ? FindObjectOfType<UserPreferences>().playerData.playerName : "";
    }

}
