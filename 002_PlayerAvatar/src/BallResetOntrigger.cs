/*
 * When an object carrying BallSpawnerTest enters this 2D trigger, that object's SpawnBall is
 * called.
 */
using UnityEngine;

public class BallResetOntrigger : MonoBehaviour
{
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.GetComponent<BallSpawnerTest>() != null)
		{
			other.gameObject.GetComponent<BallSpawnerTest>().SpawnBall();
         }
	}
}
