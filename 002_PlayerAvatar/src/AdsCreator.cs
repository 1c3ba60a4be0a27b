/*
 * Builds a full-screen advert by loading and instantiating the UI_FullScreenAd prefab, then
 * attaching a FullScreenAd component that receives the advert data.
 */
using UnityEngine;

public class AdsCreator
{
  public static void CreateAdFromJson(AdJson adJson)
  {
    if (adJson.ShowType == AdShowType.FullScreen)
      CreateFullScreenAd(adJson);
  }
  private static void CreateFullScreenAd(AdJson adJson)
  {
    var adObject = Object.Instantiate(
        Resources.Load<GameObject>("UI_FullScreenAd"));
    // Renaming removes the "(Clone)" suffix that Instantiate appends, so the object keeps the
    // prefab's name.
    adObject.name = "UI_FullScreenAd";
    var fullScreenAd = adObject.AddComponent<FullScreenAd>();
    fullScreenAd.SetAdJson(adJson);
  }
}
