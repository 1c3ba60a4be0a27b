// The game against its server stand-in: the request queue, the server clock, the start's login and
// register, and the remote save, with the error paths they rest on (server down, error result, retry).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest, IClassFixture<GameServer>, INetworkReciver, ITimeElapsed
{
	private readonly GameServer server;
	private readonly List<HttpResponse> replies = new List<HttpResponse>();
	private readonly List<double> ticks = new List<double>();

	public ServerTests(GameServer server)
	{
		this.server = server;
		server.ForgetRequests();
	}

	void INetworkReciver.OnMessageReceived(HttpResponse response) => replies.Add(response);
	void ITimeElapsed.TimeElapsed(double seconds) => ticks.Add(seconds);

	private static HttpRequest Request(HttpRequestType type, INetworkReciver sender, string userId = "")
	{
		return new HttpRequest { requestType = type, sender = sender, data = JsonUtility.ToJson(new NetworkRegister { user_id = userId }) };
	}

	[Fact]
	public void QueueSendsOneAtATimeInOrderAndRepliesOnlyToSenders()
	{
		HttpNetworkManager network = HttpNetworkManager.instance;
		network.HttpRequest(Request(HttpRequestType.Register, this, "QUEUE PLAYER"));
		network.HttpRequest(Request(HttpRequestType.Login, null, "QUEUE PLAYER"));
		network.HttpRequest(Request(HttpRequestType.Register, this, "QUEUE PLAYER"));
		Assert.Equal(3, network.GetRequestsNumber());

		GameServer.FramesUntil(() => network.GetRequestsNumber() == 0);

		Assert.Equal(new[] { "{\"is_bad\":false,\"is_taken\":false}", "{\"is_bad\":false,\"is_taken\":true}" }, replies.Select(r => r.data));
		Assert.All(replies, r => Assert.Equal(HttpRequestType.Register, r.requestType));
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void ServerClockTicksTimersAndCorrectsTheDriftOnTheNextReply()
	{
		GlobalTimer.instance.RegisterTimer(this);
		GameServer.FramesUntil(() => ticks.Count > 0);
		Stopwatch serverTime = Stopwatch.StartNew();
		Assert.Equal(1f / 60f, ticks[0], 5);

		// The game clock runs 30 s ahead of the server's; the first real pause stops it (the start's
		// resume was the call ignored), and on resume the timer asks again.
		StandIn.Host.Run(30f);
		StandIn.Host.Pause(true);
		int ticked = ticks.Count;
		Frames(3);
		Assert.Equal(ticked, ticks.Count);
		StandIn.Host.Pause(false);
		GameServer.FramesUntil(() => ticks.Any(t => t < -25));

		Assert.InRange(ticks.Sum() - serverTime.Elapsed.TotalSeconds, -1.5, 1.5);
	}

	/// <summary>The login, register and save requests the server was sent (the clock asks for the time on its own).</summary>
	private string[] Asked() => server.UserRequests().Where(t => t != "19").ToArray();

	/// <summary>Waits until the server has been sent the given number of them and the game has their answers.</summary>
	private void Answered(int requests)
	{
		GameServer.FramesUntil(() => Asked().Length == requests && HttpNetworkManager.instance.GetRequestsNumber() == 0);
	}

	[Fact]
	public void StartRegistersANewPlayerLogsInAndTheServerKeepsTheRemoteSaveForTheNextLogin()
	{
		LoadScene("LoadingScene");
		Answered(3);
		Assert.Equal(new[] { "2", "1", "2" }, Asked());
		Assert.True(Singleton<Globals>.instance.serverLoggedIn);

		// Once logged in, a save also sends the preferences, once per interval.
		UserPreferences preferences = Singleton<UserPreferences>.instance;
		Player.money = 900;
		preferences.Save();
		Player.money = 950;
		preferences.Save();
		Answered(4);
		Assert.Equal("4", Asked().Last());

		// A login with older local data gets the server's back and saves it.
		Player.money = 0;
		Player.saveDate = DateTime.Now.AddHours(-1).ToString();
		Find<ServerCommunication>().LoginUser();
		Answered(5);
		Assert.Equal(900, Player.money);
		Assert.Equal(900, Saved().money);

		// The next start logs the known player in without registering.
		StandIn.Host.Reset();
		server.ForgetRequests();
		LoadScene("LoadingScene");
		Answered(1);
		Frames(2);
		Assert.Equal(new[] { "2" }, Asked());
		Assert.True(Singleton<Globals>.instance.serverLoggedIn);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void ServerDownTheGameStillStartsWithTheNetworkErrorAndTheClockAsksAgainUntilItIsBack()
	{
		server.Stop();
		try
		{
			GlobalTimer.instance.RegisterTimer(this);
			LoadScene("LoadingScene");
			HttpNetworkManager.instance.HttpRequest(Request(HttpRequestType.GetServerTime, this));
			GameServer.FramesUntil(() => ActiveScene == "SelectAvatarAndNicknameScene" && HttpNetworkManager.instance.GetRequestsNumber() == 0);

			// Online with the server gone is a server problem; offline it is the network.
			Assert.Equal(HttpResponseResult.NetworkError, replies.Single().result);
			Assert.Equal(HttpResponseResult.HttpError, replies[0].GetErrorType());
			Application.internetReachability = NetworkReachability.NotReachable;
			Assert.Equal(HttpResponseResult.NetworkError, replies[0].GetErrorType());
			Assert.Empty(ticks);
			Assert.Empty(StandIn.Host.Exceptions);
		}
		finally
		{
			server.Start();
		}
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameServer.FramesUntil(() => ticks.Count > 0);
	}

	[Fact]
	public void ErrorResultReadsAsAServerError()
	{
		HttpNetworkManager.instance.HttpRequest(Request(HttpRequestType.SetNewUserName, this, "ANY PLAYER"));

		GameServer.FramesUntil(() => replies.Count == 1);

		Assert.Equal(HttpResponseResult.Ok, replies[0].result);
		Assert.True(replies[0].IsError());
		Assert.Equal(-1, replies[0].GetDataError().result);
		Assert.Equal(HttpResponseResult.HttpError, replies[0].GetErrorType());
	}

	[Fact]
	public void AFailedAttemptIsTriedOnceMore()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
		try
		{
			// First request: dropped, then answered; second request: dropped twice.
			Task served = Task.Run(() => { foreach (bool answer in new[] { false, true, false, false }) Serve(listener, answer); });
			HttpNetworkManager.instance.HttpRequest(Request(HttpRequestType.GetServerTime, this));
			HttpNetworkManager.instance.HttpRequest(Request(HttpRequestType.GetServerTime, this));

			GameServer.FramesUntil(() => replies.Count == 2 && served.IsCompleted);

			Assert.True(served.IsCompletedSuccessfully);
			Assert.False(listener.Pending());
			Assert.Equal(new[] { HttpResponseResult.Ok, HttpResponseResult.NetworkError }, replies.Select(r => r.result));
			Assert.Equal("{}", replies[0].data);
		}
		finally
		{
			listener.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
		}
	}

	/// <summary>Reads one whole request, then answers "{}" or closes without a reply.</summary>
	private static void Serve(TcpListener listener, bool answer)
	{
		using (TcpClient client = listener.AcceptTcpClient())
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			int length = 0;
			for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
			reader.ReadBlock(new char[length], 0, length);
			if (answer)
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\n{}"));
		}
	}
}
