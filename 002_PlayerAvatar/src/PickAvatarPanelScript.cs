using UnityEngine;
using UnityEngine.UI;

public class PickAvatarPanelScript : MonoBehaviour
{
  // Visible
  private Transform gridTransform;
  private ScrollRect scrollRect;

  /// <summary>
  /// Horizontal scroll speed above which ManageScrolling reacts.
  /// </summary>
  private float clippingThreshold = 100f;

  // Start is called before the first frame update
  void Start()
  {
    DefineConnections();

    InitializeAvatarsGrid();
  }

  // Update is called once per frame
  void Update()
  {
    ManageScrolling();
  }

  void ManageScrolling()
  {
    float velocityX = Mathf.Abs(scrollRect.velocity.x);
    if (velocityX > clippingThreshold)
    {

    }
  }

  void InitializeAvatarsGrid()
  {
    int count = 10;
    for (int i = 0; i < count; i++)
    {
      // Each call loads the prefab from Resources; a missing path makes the cast give null and
      // Instantiate throw.
      GameObject avatarElement = Instantiate((GameObject)Resources.Load("PickAvatarPanel/PickAvatarGridElement"));
      avatarElement.transform.SetParent(this.gridTransform);
    }
  }

  void DefineConnections()
  {
    // Assumes the first child is the viewport and its first child the grid content; child order
    // in the hierarchy matters.
    GameObject viewport = transform.GetChild(0).gameObject;
    this.gridTransform = viewport.transform.GetChild(0);
    this.scrollRect = this.GetComponent<ScrollRect>();
  }
}
