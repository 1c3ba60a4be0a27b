// Starts the game server stand-in (stubs/GameServer) on a free port of 127.0.0.1 for the tests
// that talk to the server, points the game's server hosts at it, and stops it afterwards.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public sealed class GameServer : IDisposable
{
	private Process process;
	private readonly List<string> requests = new List<string>();
	public int Port { get; private set; }

	public GameServer()
	{
		Start();
	}

	public void Start()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
		string config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
		string dll = Path.Combine(root, "stubs/GameServer/bin", config, "net10.0/GameServer.dll");
		if (Port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + Port) { RedirectStandardOutput = true, UseShellExecute = false };
		process = Process.Start(info);
		process.OutputDataReceived += (s, e) => { lock (requests) requests.Add(e.Data); };
		process.BeginOutputReadLine();
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", Port.ToString());
		var until = DateTime.Now.AddSeconds(20);
		while (DateTime.Now < until)
		{
			try { using (new TcpClient("127.0.0.1", Port)) return; }
			catch (SocketException) { Thread.Sleep(100); }
		}
		throw new TimeoutException("game server stand-in did not start");
	}

	public void Stop()
	{
		if (process != null && !process.HasExited) { process.Kill(); process.WaitForExit(); }
		process = null;
	}

	/// <summary>The user requests' types (UserRequests.php?t=...) the server was sent since it started or forgot them, in order.</summary>
	public string[] UserRequests()
	{
		lock (requests) return requests.Where(r => r != null && r.Contains("/UserRequests.php?t=")).Select(r => r.Substring(r.IndexOf("?t=") + 3)).ToArray();
	}

	public void ForgetRequests()
	{
		lock (requests) requests.Clear();
	}

	/// <summary>Runs frames until the condition holds; server replies come in real time.</summary>
	public static void FramesUntil(Func<bool> condition, double seconds = 15)
	{
		var until = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			Assert.True(DateTime.Now < until, "condition not reached in " + seconds + " s");
			StandIn.Host.Frame();
			Thread.Sleep(1);
		}
	}

	public void Dispose()
	{
		Stop();
	}
}
