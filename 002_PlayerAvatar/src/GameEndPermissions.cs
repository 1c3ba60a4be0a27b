/*
 * Decides after a match whether to show the rate-app panel or an interstitial ad, never both, and
 * checks the rate panel first. Both use the same cadence: a counter minus its first-appear
 * threshold must be non-negative and a multiple of the frequency.
 */
using UnityEngine;

public class GameEndPermissions 
{
	/// <summary>
	/// Only after a win and only while the game has not been rated.
	/// </summary>
	protected static bool CanRateAppBeShow(bool afterWin)
    {
		if (afterWin && Singleton<UserPreferences>.instance.playerData.gameRated == false)
        {
            int gamesNumberBeforeShow = Singleton<UserPreferences>.instance.playerData.winGamesNumber - Singleton<Globals>.instance.rateAppPanelFirstAppearAfterLevel;

            // For example, first appear 3 and frequency 5 show at wins 3, 8 and 13. A frequency of
            // 0 would throw on the modulo.
            if (gamesNumberBeforeShow >= 0 && gamesNumberBeforeShow % Singleton<Globals>.instance.rateAppPanelShowFrequency == 0)
            {
                return true;
            }
		}

		return false;
	}

    protected static bool CanAdBeShow()
    {
        // Skipped for players who bought ad removal or have VIP.
        if (Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP == false && Singleton<UserPreferences>.instance.playerData.vip == false)
        {
            int gamesNumberBeforeShow = Singleton<UserPreferences>.instance.playerData.completedGamesNumber - Singleton<Globals>.instance.showAdsFirstAppearAfterLevel;

            // The same cadence as the rate panel, counted over all completed games, wins or
            // losses.
            if (gamesNumberBeforeShow >= 0 && gamesNumberBeforeShow % Singleton<Globals>.instance.showAdsFrequency == 0)
            {
                return true;
            }
        }

        return false;
    }

    public static void ShowSpecialPanel(bool afterWin)
    {
        if (CanRateAppBeShow(afterWin))
        {
            ShowRateAppPanel();
            return;
        }

        if (CanAdBeShow())
		{
			ShowAd();
			return;
		}
	}

	protected static void ShowRateAppPanel()
    {
		GameObject.Instantiate(Resources.Load<GameObject>("RateAppPanel"));
	}

	protected static void ShowAd()
    {
        if (Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP)
        {
            return;
        }

		Singleton<AdsController>.instance.ShowInterstitialAd();
	}	
}
