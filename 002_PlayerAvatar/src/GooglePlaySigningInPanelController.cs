using UnityEngine;

public class GooglePlaySigningInPanelController : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Removes the whole panel object, not just this component.
  /// </summary>
  public void DestroySigningInPanel()
  {
    Destroy(this.gameObject);
  }
}
