using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows the no-internet popup for a network error and the server-problem popup for any other
/// failure; its OK button runs the given action.
/// </summary>
public class ConnectionProblemManager : MonoBehaviour
{
    private const string NO_INTERNET_PANEL_PATH = "UI/NoInternetPanel";
    private const string SERVER_PROBLEM_PANEL_PATH = "UI/ServerProblemPanel";

    public void CreateConnectionProblemPopUp(HttpResponseResult responseResult, UnityAction onOk)
    {
        CenterPanelManager panel;
        if (responseResult == HttpResponseResult.NetworkError)
            panel = Instantiate(Resources.Load<NoInternetPanelManager>(NO_INTERNET_PANEL_PATH));
        else
            panel = Instantiate(Resources.Load<ServerProblemPanelManager>(SERVER_PROBLEM_PANEL_PATH));

        panel.SetOnOkButtonAction(onOk);
    }
}
