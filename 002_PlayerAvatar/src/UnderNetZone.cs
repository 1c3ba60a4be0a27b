/*
 * Logs a debug message whenever a 2D collider enters this object's trigger; it does nothing else.
 */
using UnityEngine;

public class UnderNetZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("PIŁKA POD SIATKĄ");
    }
}
