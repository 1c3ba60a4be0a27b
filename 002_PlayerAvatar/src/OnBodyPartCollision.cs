/*
 * Lets listeners subscribe to events that pass a Collision2D argument.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnBodyPartCollision : UnityEvent<Collision2D>
{
}
