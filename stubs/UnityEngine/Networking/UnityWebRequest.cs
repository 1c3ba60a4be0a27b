// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine); written from the game's calls.
// Sends real HTTP on a background task. GAME_SERVER_HOSTS ("host=ip:port,...", default: the game's
// two hosts -> 127.0.0.1:GAME_SERVER_PORT, port 5080) sends a mapped host's requests to that address,
// with path, query and the original Host header kept; other hosts are asked as they are.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
		public const string kHttpVerbPOST = "POST";

		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

		readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public void SetRequestHeader(string name, string value) => headers[name] = value;

		/// <summary>
		/// Each call starts a new send, whereas Unity throws if a request is sent a second time.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
			Task.Run(Send).ContinueWith(_ => operation.isDone = true);
			return operation;
		}

		async Task Send()
		{
			using CancellationTokenSource cancel = timeout > 0 ? new CancellationTokenSource(timeout * 1000) : new CancellationTokenSource();
			try
			{
				Uri asked = new Uri(url);
				string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080";
				string map = Environment.GetEnvironmentVariable("GAME_SERVER_HOSTS") ?? $"game-server.example=127.0.0.1:{port},ws.ads-server.example=127.0.0.1:{port}";
				string target = map.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(e => e.Split('=', 2))
					.FirstOrDefault(e => e.Length == 2 && string.Equals(e[0], asked.Host, StringComparison.OrdinalIgnoreCase))?[1];
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), asked);
				if (target != null)
				{
					Uri to = new Uri("http://" + target);
					message.RequestUri = new UriBuilder(asked) { Scheme = "http", Host = to.Host, Port = to.Port }.Uri;
					message.Headers.Host = asked.Authority;
				}
				if (uploadHandler != null)
					message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
				foreach (KeyValuePair<string, string> header in headers)
					if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
						message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using HttpResponseMessage reply = await client.SendAsync(message, cancel.Token);
				byte[] body = await reply.Content.ReadAsByteArrayAsync(cancel.Token);
				if (downloadHandler != null)
					downloadHandler.data = body;
				responseCode = (long)reply.StatusCode;
				if (isHttpError)
					error = $"HTTP/1.1 {responseCode} {reply.ReasonPhrase}";
			}
			catch (Exception e)
			{
				isNetworkError = true;
				error = cancel.IsCancellationRequested ? "Request timeout" : "Cannot connect to destination host (" + e.Message + ")";
			}
		}
	}
}
