/*
 * Raises OnTriggerEnter each time any 2D collider enters this object's trigger, without checking
 * which collider it is.
 */
using UnityEngine;

public class ZoneTrigger : MonoBehaviour
{
    public Observable.Subject OnTriggerEnter = new Observable.Subject();

    private void OnTriggerEnter2D(Collider2D other)
    {
        OnTriggerEnter.Rise();
    }
}
