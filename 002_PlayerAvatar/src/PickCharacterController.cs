using UnityEngine;

public class PickCharacterController : MonoBehaviour
{
  /// <summary>
  /// Connections are set up on Start, so other scripts should not rely on them during Awake.
  /// </summary>
  void Start()
  {
    DefineConnections();
  }

  // Update is called once per frame
  void Update()
  {

  }

  void DefineConnections()
  {
  }
}
