// The game against its server stand-in: the request queue, the server clock, login and register,
// and the remote save, with the error paths they rest on (server down, error result, retry).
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

public class ServerTests : GameTest, IClassFixture<GameServer>, INetworkReciver, IServerResponse, ITimeElapsed
{
	private readonly GameServer server;
	private readonly List<HttpResponse> replies = new List<HttpResponse>();
	private readonly List<LOGIN_RESPONSE> logins = new List<LOGIN_RESPONSE>();
	private readonly List<REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE> registers = new List<REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE>();
	private readonly List<double> ticks = new List<double>();

	public ServerTests(GameServer server)
	{
		this.server = server;
	}

	void INetworkReciver.OnMessageReceived(HttpResponse response) => replies.Add(response);
	void IServerResponse.OnLoginResponse(LOGIN_RESPONSE response) => logins.Add(response);
	void IServerResponse.OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE response) => registers.Add(response);
	void IServerResponse.OnUsernameChangeResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE response) { }
	void ITimeElapsed.TimeElapsed(double seconds) => ticks.Add(seconds);

	private ServerCommunication Communication()
	{
		ServerCommunication communication = new GameObject("ServerCommunication").AddComponent<ServerCommunication>();
		communication.serverResponse = this;
		return communication;
	}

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

		// The game clock runs 30 s ahead of the server's; on resume the timer asks again.
		StandIn.Host.Run(30f);
		StandIn.Host.Pause(true);
		StandIn.Host.Pause(false);
		GameServer.FramesUntil(() => ticks.Any(t => t < -25));

		Assert.InRange(ticks.Sum() - serverTime.Elapsed.TotalSeconds, -1.5, 1.5);
	}

	[Fact]
	public void RegisterReportsNewTakenAndBadNames()
	{
		ServerCommunication communication = Communication();
		foreach (string name in new[] { "NEW PLAYER", "NEW PLAYER", "B@D NAME" })
		{
			Player.userId = name;
			communication.RegisterUser();
		}

		GameServer.FramesUntil(() => registers.Count == 3);

		Assert.Equal(new[] { REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.SUCCESS, REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.NICKNAME_TAKEN, REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.BAD_WORDS }, registers);
	}

	[Fact]
	public void LoginOfAKnownUserWithNewerPreferencesReplacesAndSavesTheLocalData()
	{
		UserPreferences preferences = Singleton<UserPreferences>.instance;
		ServerCommunication communication = Communication();
		Player.userId = "NOBODY KNOWN";
		communication.LoginUser();
		// Another device of this player saved newer preferences on the server.
		Player.userId = "KNOWN PLAYER";
		communication.RegisterUser();
		Player.money = 4321;
		preferences.Save();
		preferences.SaveRemotePreferencessData();
		Player.money = 10;
		Player.saveDate = DateTime.Now.AddHours(-1).ToString();
		communication.LoginUser();

		GameServer.FramesUntil(() => logins.Count == 2);

		Assert.Equal(new[] { LOGIN_RESPONSE.USER_NOT_EXISTS, LOGIN_RESPONSE.SUCCESS }, logins);
		Assert.Equal(4321, Player.money);
		Player.money = 0;
		preferences.Load();
		Assert.Equal(4321, Player.money);
	}

	[Fact]
	public void AfterLoginSaveAlsoSendsThePreferencesOncePerIntervalAndALaterLoginGetsThemBack()
	{
		UserPreferences preferences = Singleton<UserPreferences>.instance;
		HttpNetworkManager network = HttpNetworkManager.instance;
		ServerCommunication communication = Communication();
		Player.userId = "REMOTE SAVER";
		preferences.Save();
		Assert.Equal(0, network.GetRequestsNumber());
		// Registered, never saved: the server's empty preferences are nothing newer.
		communication.RegisterUser();
		communication.LoginUser();
		GameServer.FramesUntil(() => logins.Count == 1);

		Player.money = 900;
		preferences.Save();
		Player.money = 950;
		preferences.Save();
		Assert.Equal(1, network.GetRequestsNumber());
		GameServer.FramesUntil(() => network.GetRequestsNumber() == 0);
		Player.money = 0;
		Player.saveDate = DateTime.Now.AddHours(-1).ToString();
		communication.LoginUser();

		GameServer.FramesUntil(() => logins.Count == 2);
		Assert.Equal(new[] { LOGIN_RESPONSE.SUCCESS, LOGIN_RESPONSE.SUCCESS }, logins);
		Assert.Equal(900, Player.money);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void ServerDownGivesTheNetworkErrorAndTheClockAsksAgainUntilItIsBack()
	{
		server.Stop();
		try
		{
			ServerCommunication communication = Communication();
			GlobalTimer.instance.RegisterTimer(this);
			HttpNetworkManager.instance.HttpRequest(Request(HttpRequestType.GetServerTime, this));
			// Online with the server gone is a server problem; offline it is the network.
			communication.LoginUser();
			GameServer.FramesUntil(() => logins.Count == 1);
			Application.internetReachability = NetworkReachability.NotReachable;
			communication.RegisterUser();
			GameServer.FramesUntil(() => registers.Count == 1 && HttpNetworkManager.instance.GetRequestsNumber() == 0);

			Assert.Equal(HttpResponseResult.NetworkError, replies.Single().result);
			Assert.Equal(LOGIN_RESPONSE.HTTP_ERROR, logins[0]);
			Assert.Equal(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.NETWORK_ERROR, registers[0]);
			Assert.Empty(ticks);
		}
		finally
		{
			server.Start();
		}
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
