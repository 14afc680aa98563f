// Stand-in for the ad configuration server that GDK_Initializer and EMSettings post to: serves
// their four paths from a JSON file of project records (projects.json beside the build, or
// --data FILE), looked up by signature, bundle id and platform. It takes requests sent to it as
// a proxy, which is how the game's --proxy setting reaches it.
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class AdConfigServer
{
	public static void Main(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(args);
		string data = builder.Configuration["data"] ?? Path.Combine(System.AppContext.BaseDirectory, "projects.json");
		Build(builder, data).Run();
	}

	/// <summary>
	/// Starts the server on the given URL, reading the records from the data file.
	/// </summary>
	public static WebApplication Start(string url, string dataFile)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.WebHost.UseUrls(url);
		builder.Logging.ClearProviders();
		WebApplication app = Build(builder, dataFile);
		app.Start();
		return app;
	}

	private static WebApplication Build(WebApplicationBuilder builder, string dataFile)
	{
		WebApplication app = builder.Build();
		app.MapPost("/products/easypromoter/files/{file}", async (string file, HttpRequest request) => Reply(file, await request.ReadFormAsync(), dataFile));
		return app;
	}

	/// <summary>
	/// The record's part that the path asks for, or the plain-text reply the game checks for.
	/// </summary>
	private static IResult Reply(string file, IFormCollection form, string dataFile)
	{
		JsonArray records = JsonNode.Parse(File.ReadAllText(dataFile)).AsArray();
		JsonNode record = records.FirstOrDefault(p =>
			(string)p["signature"] == form["signature"] && (string)p["bundleId"] == form["bundleId"] && (string)p["platform"] == form["platform"]);
		if (record == null)
		{
			return Results.Text("Invalid Project Record");
		}
		switch (file)
		{
			case "gameAdVarStatus.php":
				return Results.Text(record["status"].ToJsonString());
			case "fetchSelectiveSequenceAdStatus.php":
				return Results.Text(record["scenes"]?.ToJsonString() ?? "No Data Synced");
			case "getNetworkData.php":
				return Results.Text(record["network"]?.ToJsonString() ?? "No Data");
			case "syncNetworkData.php":
				// The posted sequences become the record's network entries.
				record["network"] = JsonNode.Parse(form["network"]);
				File.WriteAllText(dataFile, records.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
				return Results.Text("Network Data Synced");
		}
		return Results.NotFound();
	}
}
