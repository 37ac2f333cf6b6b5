// Stand-in for the game's web server: answers, on 127.0.0.1, every endpoint that src/ posts to and
// prints each request with its form fields. The history and item logs, requestPresentItem,
// insertEventUserScore and insertUserPurchase answer ok; loadDateTime answers the clock (or the
// settings' "now"); LoadCurrentEvent, loadAdStatus and the more-apps url.txt come from the settings
// file; icon.png is a blank image.
// Start: dotnet run --project stubs/GameServer -- PORT [SETTINGS_FILE]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class GameServer
{
	// A 1x1 transparent PNG.
	static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		string settings = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "settings.json");
		Start(port, settings, Console.Out);
		Console.WriteLine("game server on http://127.0.0.1:" + port + "/ (settings " + settings + ")");
		// Runs until the process is stopped.
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		return 0;
	}

	/// <summary>Serves on 127.0.0.1:port in the background; log receives one line a request.</summary>
	public static HttpListener Start(int port, string settingsFile, TextWriter log)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				try { Answer(context, settingsFile, log); }
				catch (Exception e) { log.WriteLine("server error: " + e.Message); context.Response.StatusCode = 500; context.Response.Close(); }
			}
		});
		return listener;
	}

	static void Answer(HttpListenerContext context, string settingsFile, TextWriter log)
	{
		string path = context.Request.Url.AbsolutePath;
		string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		lock (log) log.WriteLine("server: " + context.Request.HttpMethod + " " + path + (form.Length > 0 ? " " + WebUtility.UrlDecode(form) : ""));
		JsonElement settings = JsonDocument.Parse(File.ReadAllText(settingsFile)).RootElement;
		string name = path.Substring(path.LastIndexOf('/') + 1);
		byte[] body;
		string type = "application/json";
		switch (name)
		{
			case "loadDateTime":
				DateTime now = settings.TryGetProperty("now", out JsonElement fixedNow) && fixedNow.ValueKind == JsonValueKind.String ? DateTime.Parse(fixedNow.GetString()) : DateTime.Now;
				body = Json(new System.Collections.Generic.Dictionary<string, string> {
					{ "dt_y", now.Year.ToString() }, { "dt_M", now.Month.ToString() }, { "dt_d", now.Day.ToString() },
					{ "dt_h", now.Hour.ToString() }, { "dt_m", now.Minute.ToString() }, { "dt_s", now.Second.ToString() } });
				break;
			case "LoadCurrentEvent": body = Encoding.UTF8.GetBytes(settings.GetProperty("currentEvent").GetRawText()); break;
			case "loadAdStatus": body = Encoding.UTF8.GetBytes(settings.GetProperty("adStatus").GetRawText()); break;
			case "url.txt": body = Encoding.UTF8.GetBytes(settings.GetProperty("moreAppsUrl").GetString()); type = "text/plain"; break;
			case "icon.png": body = BlankPng; type = "image/png"; break;
			case "insertUserAction":
			case "insertUserItems":
			case "insertUserPurchase":
			case "requestPresentItem":
			case "insertEventUserScore":
				body = Json(new { result = "ok" });
				break;
			default:
				context.Response.StatusCode = 404;
				body = Json(new { result = "unknown" });
				break;
		}
		context.Response.ContentType = type;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static byte[] Json(object value) { return JsonSerializer.SerializeToUtf8Bytes(value); }
}
