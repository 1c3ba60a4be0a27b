// Stand-in for the game's server (game-server.example) and the ads server (ws.ads-server.example),
// written from the requests the game sends and the replies it decodes. Answers come from what was
// sent, the clock and the users kept in memory (and in the --state JSON file when one is given).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
IConfiguration cfg = builder.Configuration;
string port = cfg["port"] ?? cfg["GAME_SERVER_PORT"] ?? "5080";
string stateFile = cfg["state"];
string adName = cfg["ad-name"] ?? "HouseAd";
string adUrl = cfg["ad-url"] ?? "http://ws.ads-server.example/AdsData/Open.php";
JsonObject users = stateFile != null && File.Exists(stateFile) ? JsonNode.Parse(File.ReadAllText(stateFile)).AsObject() : new JsonObject();
// One blank 16x16 PNG for every ad image: the game reads only its size.
byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAAAAAA6mKC9AAAAD0lEQVR42mP4jwYYRrYAAID5/wGR6yAaAAAAAElFTkSuQmCC");

WebApplication app = builder.Build();
app.Urls.Add($"http://127.0.0.1:{port}");
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"GameServer listening on http://127.0.0.1:{port}"));
app.Lifetime.ApplicationStopped.Register(() => Console.WriteLine("GameServer stopped"));
app.Use(async (ctx, next) =>
{
	Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Host}{ctx.Request.Path}{ctx.Request.QueryString}");
	await next();
});

// UserRequests.php?t=1 Register, 2 Login, 4 SaveUserPreferences, 19 GetServerTime; any other t is unknown.
app.MapPost("/UserRequests.php", async (HttpRequest req) =>
{
	JsonObject body = await ReadBody(req);
	string id = body?["user_id"]?.ToString();
	lock (users)
	{
		JsonObject user = id == null ? null : users[id]?.AsObject();
		switch (req.Query["t"].ToString())
		{
			case "1":
				bool bad = string.IsNullOrEmpty(id), taken = !bad && user != null;
				if (!bad && !taken)
					Store(id, "", "", 0);
				return Json(new { is_bad = bad, is_taken = taken });
			case "2":
				if (user == null)
					return Json(new { result = -2 });
				return Json(new { facebook_id = "", name = id, gender = 0, profile = 0, date = (string)user["date"], device_id = "", preferences = (string)user["preferences"], version = (int)user["version"] });
			case "4":
				string prefs = body?["preferences"]?.ToString();
				if (user == null || prefs == null)
					return Json(new { result = user == null ? -2 : -1 });
				Store(id, body["date"]?.ToString() ?? "", prefs, (int)user["version"] + 1);
				return Json(new { result = 1 });
			case "19":
				return Json(new { server_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
			default:
				return Json(new { result = -1 });
		}
	}
});

// One house ad for the asking application; its images point back at the host the request was sent to.
app.MapMethods("/AdsData/GetAdData.php", ["GET", "POST"], (HttpRequest req) =>
{
	string name = $"{adName}_{req.Query["ApplicationID"]}_{req.Query["AdTypeRequest"]}", img = $"{req.Scheme}://{req.Host}/AdsData/img/{name}";
	return Json(new { AdImagePath = img + ".png", AdName = name, ShowType = 1, AddictionalText = "", AdditionalIntValue = req.Query["ValueOfRequest"].ToString(), AdUrl = adUrl, ButtonPressed = img + "_pressed.png", ButtonReleased = img + "_released.png" });
});
app.MapGet("/AdsData/img/{file}.png", () => Results.Bytes(png, "image/png"));
app.MapFallback("{*path}", (HttpRequest req) => req.Method == "POST" ? Json(new { result = -1 }) : Results.NotFound());
app.Run();

void Store(string id, string date, string preferences, int version)
{
	users[id] = new JsonObject { ["date"] = date, ["preferences"] = preferences, ["version"] = version };
	if (stateFile != null)
		File.WriteAllText(stateFile, users.ToJsonString());
}

// The game sends JSON; an empty body arrives as one zero byte.
static async Task<JsonObject> ReadBody(HttpRequest req)
{
	string text = (await new StreamReader(req.Body).ReadToEndAsync()).Trim('\0', ' ', '\r', '\n', '\t');
	try { return JsonNode.Parse(text) as JsonObject; } catch (JsonException) { return null; }
}

// Field names as written (the game's JsonUtility is case sensitive).
static IResult Json(object o) => Results.Text(JsonSerializer.Serialize(o), "application/json");
