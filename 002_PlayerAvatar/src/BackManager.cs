/*
 * Routes the back key to the newest registered panel only. Registration order forms a stack; a
 * second registration of the same object is ignored. Many panels never unregister, so entries
 * whose object was destroyed are dropped before the back action is handed on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackManager : MonoBehaviour
{
    private List<IBackAction> backActions = new List<IBackAction>();

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            InvokeBackAction();
        }
    }

    public void RegisterObject(IBackAction backAction)
    {
        if (!backActions.Contains(backAction))
        {
            backActions.Add(backAction);
        }
    }

    public void UnregisterObject(IBackAction backAction)
    {
        backActions.Remove(backAction);
    }

    public void InvokeBackAction()
    {
        // Every implementer is a MonoBehaviour, so the cast makes a destroyed one compare as null.
        backActions.RemoveAll(backAction => (UnityEngine.Object)backAction == null);
        if (backActions.Count > 0)
        {
            backActions[backActions.Count - 1].OnBackAction();
        }
    }
}
