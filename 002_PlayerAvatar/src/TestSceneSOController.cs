using UnityEngine;
using UnityEngine.UI;

public class TestSceneSOController : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{

		// Space restarts the looping background music for testing.
		if (Input.GetKeyDown(KeyCode.Space))		
		{			
			Singleton<AudioController>.instance.PlayBackgroundsMusicsInLoop();
		}
	}
}
