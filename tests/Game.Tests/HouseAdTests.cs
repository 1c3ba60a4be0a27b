// The house full-screen ad: the first scene's NetworkAdsManager fetches it from the ads server
// stand-in, it shows on the main menu, and once clicked it is kept in seenads.dat so it is not
// shown again.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HouseAdTests : GameTest, IClassFixture<GameServer>
{
	public HouseAdTests(GameServer server)
	{
	}

	[Fact]
	public void UnseenAdShowsOnMainMenuAndOnceClickedIsNotShownAgain()
	{
		StartupTests.StartAtMainMenu();
		GameServer.FramesUntil(() => Find<FullScreenAd>() != null);
		var ad = Find<FullScreenAd>().gameObject;
		GameServer.FramesUntil(() => ad.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AdApear"));
		Assert.True(ad.GetComponent<Canvas>().enabled);
		Assert.Equal(2000, ad.GetComponent<Canvas>().sortingOrder);
		Assert.NotNull(ad.transform.FindDeepChild("FullScreenAdImage").GetComponent<Image>().sprite);
		StandIn.Host.Run(0.6f);

		Click(ad, "FullScreenAdImage");
		Assert.Equal("http://ws.ads-server.example/AdsData/Open.php", Assert.Single(Application.openedUrls));
		StandIn.Host.Run(0.6f);
		Assert.True(ad == null);
		string seen = File.ReadAllText(Path.Combine(Application.persistentDataPath, "seenads.dat"));
		Assert.Contains("\"HouseAd_72_1\"", seen);

		StandIn.Host.Reset();
		StartupTests.StartAtMainMenu();
		var until = DateTime.Now.AddSeconds(2);
		while (DateTime.Now < until)
		{
			StandIn.Host.Frame();
			Thread.Sleep(1);
		}
		Assert.Null(Find<FullScreenAd>());
		Assert.Empty(StandIn.Host.Exceptions);
	}
}
