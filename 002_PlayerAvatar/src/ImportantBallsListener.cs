/*
 * Spawns a set-ball or match-ball banner, or a numbered set message, when the matching
 * GameFlowObservers event fires. Any prefab left unassigned is skipped.
 */
using UnityEngine;

public class ImportantBallsListener : MonoBehaviour 
{
    [SerializeField]
    GameObject setBallPrefab, matchBallPrefab;
    [SerializeField] UI_SetMessage setMessagePrefab;

    private void Awake() 
    {
        // The Unregister calls in OnDestroy remove these same handlers when the object is
        // destroyed.
        GameFlowObservers.OnSetBall.Register(OnSetBall);
        GameFlowObservers.OnMatchBall.Register(OnMatchBall);
        GameFlowObservers.OnSetBegin.Register(OnSetBegin);
    }

    void OnSetBall()
    {
        if(setBallPrefab != null)
            Instantiate(setBallPrefab);
    }

    void OnMatchBall()
    {
        if(matchBallPrefab != null)
            Instantiate(matchBallPrefab);
    }

    void OnSetBegin(int set)
    {
        if(setMessagePrefab != null) 
            Instantiate(setMessagePrefab).SetGameSet(set);
    }

    private void OnDestroy()
    {
        GameFlowObservers.OnSetBall.Unregister(OnSetBall);
        GameFlowObservers.OnMatchBall.Unregister(OnMatchBall);
        GameFlowObservers.OnSetBegin.Unregister(OnSetBegin);
    }
}
