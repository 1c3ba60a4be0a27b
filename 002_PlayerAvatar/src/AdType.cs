/// <summary>
/// Moments at which an ad can be shown, numbered from one.
/// </summary>
public enum AdType
{
    OnGameStart = 1, 
    OnLevelFinished = 2,
    SpecialAd = 3,
}
