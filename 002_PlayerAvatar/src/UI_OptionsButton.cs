/*
 * Button handler that creates a new options panel from the assigned prefab on each call, and does
 * nothing when no prefab is assigned.
 */
using UnityEngine;

public class UI_OptionsButton : MonoBehaviour {

    #region Inspector assigned variables

    [SerializeField]
    private GameObject optionsPanelPrefab;

    #endregion Inspector assigned variables



    #region Options panel

    public void OpenOptionsPanel()
    {
        if (optionsPanelPrefab != null)
        {
            Instantiate(optionsPanelPrefab);
        }
    }

    #endregion Options panel
}
