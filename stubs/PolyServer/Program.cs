// Stand-in for the maker's server, reached as an HTTP proxy on 127.0.0.1 through the http_proxy
// setting: it serves the other-games list and icons from a folder and prints each analytics post,
// unpacked (rot13, then base64), as one line with its path.
// Usage: PolyServer PORT FOLDER
using System.Text;

string folder = Path.GetFullPath(args[1]);
var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
var app = builder.Build();
app.Urls.Add("http://127.0.0.1:" + args[0]);

app.MapGet("/polyapps", () => Results.File(Path.Combine(folder, "polyapps.json"), "application/json"));
app.MapGet("/imgs/{name}", (string name) =>
{
	string path = Path.Combine(folder, "imgs", name);
	return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
});
app.MapPost("/pga/{record}", async (string record, HttpRequest request) =>
{
	var form = await request.ReadFormAsync();
	Console.WriteLine("/pga/" + record + " " + Encoding.UTF8.GetString(Convert.FromBase64String(Rot13(form["d"].ToString()))));
	return Results.Ok();
});
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("listening on 127.0.0.1:" + args[0]));
app.Run();

static string Rot13(string s)
{
	return new string(s.Select(c =>
	{
		char first = char.IsAsciiLetterUpper(c) ? 'A' : 'a';
		return char.IsAsciiLetter(c) ? (char)(first + (c - first + 13) % 26) : c;
	}).ToArray());
}
