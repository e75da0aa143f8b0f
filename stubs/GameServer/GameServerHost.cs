// Stand-in for the game's server (the real one is not in the repository): hosts the API and the resource files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

/// <summary>
/// Requests arrive in proxy form (HTTP_PROXY points here), so only the path counts, never the Host.
/// API: GET or POST /api/{name}, parameters in the query and/or a form body, "uid" among them.
/// Answer: {"status":"success","data":...} or {"status":"error","error":{"code":n,"stack":[...]}}.
/// Any other GET path is a resource: a blank 1x1 PNG for images, empty bytes otherwise.
/// </summary>
public sealed class GameServerHost : IDisposable
{
	static readonly byte[] BlankPng = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNgYGD4DwABBAEAHnOcQAAAAABJRU5ErkJggg==");

	public World World { get; private set; }
	public WebApplication App { get; private set; }
	/// <summary>The bound address, e.g. http://127.0.0.1:5123 (what HTTP_PROXY is set to).</summary>
	public string Url { get; private set; }

	/// <summary>Starts in-process on 127.0.0.1:port (0 picks a free port) with a fresh world.</summary>
	public static GameServerHost Start(int port = 0)
	{
		var host = new GameServerHost { World = World.Load() };
		host.App = Build(new[] { "--urls", "http://127.0.0.1:" + port }, () => host.World);
		host.App.StartAsync().GetAwaiter().GetResult();
		host.Url = host.App.Urls.First();
		return host;
	}

	/// <summary>A fresh world from the seed (each test starts from one).</summary>
	public void Reset() { World = World.Load(); }

	public void Dispose()
	{
		App.StopAsync().GetAwaiter().GetResult();
		((IDisposable)App).Dispose();
	}

	/// <summary>Command line: --urls http://127.0.0.1:PORT (or the ASPNETCORE_URLS variable).</summary>
	public static void Main(string[] args)
	{
		var world = World.Load();
		var app = Build(args, () => world);
		app.Run();
	}

	static WebApplication Build(string[] args, Func<World> world)
	{
		var builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		var app = builder.Build();
		app.Map("/api/{name}", async (HttpContext ctx, string name) =>
		{
			var pars = new Dictionary<string, string>();
			foreach (var q in ctx.Request.Query) pars[q.Key] = q.Value.ToString();
			if (ctx.Request.HasFormContentType)
				foreach (var f in await ctx.Request.ReadFormAsync()) pars[f.Key] = f.Value.ToString();
			JsonObject answer;
			try
			{
				answer = new JsonObject { ["status"] = "success", ["data"] = world().Handle(name, pars) };
			}
			catch (ApiError e)
			{
				answer = new JsonObject { ["status"] = "error", ["error"] = new JsonObject { ["code"] = e.Code, ["stack"] = new JsonArray(name + ": " + e.Message) } };
			}
			return Results.Text(answer.ToJsonString(), "application/json; charset=utf-8");
		});
		app.MapFallback("{**path}", (HttpContext ctx) =>
		{
			string ext = Path.GetExtension(ctx.Request.Path.Value ?? "").ToLowerInvariant();
			bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
			return Results.Bytes(image ? BlankPng : Array.Empty<byte>(), image ? "image/png" : "application/octet-stream");
		});
		return app;
	}
}

public class ApiError : Exception
{
	public int Code;
	public ApiError(int code, string message) : base(message) { Code = code; }
}
