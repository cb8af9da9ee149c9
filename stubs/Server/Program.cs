// Stand-in for the game's patch server and the game's backend (plain stand-in with in-memory state).
// Usage: Server --patch DIR [--port N]; listens on http://127.0.0.1:N (default 8080). Requests arrive through
// the game's HTTP proxy setting in absolute form; Kestrel gives the path part as Request.Path.
using System.Text;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
string patchDir = Path.GetFullPath(builder.Configuration["patch"] ?? ".");
string url = "http://127.0.0.1:" + (builder.Configuration["port"] ?? "8080");
builder.WebHost.UseUrls(url);
var app = builder.Build();

var nickByUser = new Dictionary<string, string>();   // strUserID -> nickname
var wins = new List<(string Nick, int Wins)>();        // in the order stored (latest store last)
var gate = new object();

app.Run(async context =>
{
    var req = context.Request;
    if (HttpMethods.IsGet(req.Method))
    {
        Console.WriteLine($"{req.Method} {req.Path} patch");
        string name = Path.GetFileName(req.Path.Value ?? "");
        string file = Path.Combine(patchDir, name);
        if (name == "" || !File.Exists(file)) { context.Response.StatusCode = 404; return; }
        context.Response.ContentType = "application/octet-stream";
        await context.Response.SendFileAsync(file);
        return;
    }
    if (!HttpMethods.IsPost(req.Method)) { context.Response.StatusCode = 405; return; }

    string body = await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync();
    using var doc = JsonDocument.Parse(body);
    var root = doc.RootElement;
    string area = root.TryGetProperty("area", out var a) ? a.GetString() : "";
    Console.WriteLine($"{req.Method} {req.Path} {area}");
    var d = root.GetProperty("data");
    int header = d.GetProperty("header").GetInt32();
    string Str(string key) => d.TryGetProperty(key, out var v) ? v.GetString() ?? "" : "";

    object data;
    lock (gate)
    {
        List<(string Nick, int Wins)> Ranked() => wins.Select((w, i) => (w, i))
            .OrderByDescending(x => x.w.Wins).ThenBy(x => x.i).Select(x => x.w).ToList();
        int RankOf(string nick) => Ranked().FindIndex(w => w.Nick == nick);

        switch (header)
        {
            case 0: // auth
                data = new { header, token = Guid.NewGuid().ToString("N") };
                break;
            case 1: // getranklist
                data = new { header, list = Ranked().Select(w => new { nickName = w.Nick, score = w.Wins }).ToList() };
                break;
            case 2: // getnickname
                data = nickByUser.TryGetValue(Str("strUserID"), out var known)
                    ? new { header, db_result = 0, nickName = known }
                    : new { header, db_result = 1, nickName = "" };
                break;
            case 3: // setnickname
            {
                // as the client reads the answer: 1 a name another user holds ("pick another"),
                // 2 this user already has a name (the client takes it), 0 stored
                string user = Str("strUserID"), nick = Str("strNickname");
                if (nickByUser.TryGetValue(user, out var own))
                    data = new { header, db_result = 2, nickName = own };
                else if (nickByUser.ContainsValue(nick))
                    data = new { header, db_result = 1, nickName = nick };
                else
                {
                    nickByUser[user] = nick;
                    data = new { header, db_result = 0, nickName = nick };
                }
                break;
            }
            case 4: // getrank
            {
                string nick = Str("strNickname");
                int i = wins.FindIndex(w => w.Nick == nick);
                data = i < 0 ? new { header, rank = -1, score = -1 } : new { header, rank = RankOf(nick), score = wins[i].Wins };
                break;
            }
            case 5: // setrank: score is the nickname's cumulative win count
            {
                string nick = Str("strNickname");
                wins.RemoveAll(w => w.Nick == nick);
                wins.Add((nick, d.GetProperty("score").GetInt32()));
                data = new { header, updateRank = RankOf(nick) };
                break;
            }
            default:
                data = new { header };
                break;
        }
    }
    context.Response.ContentType = "application/json";
    await context.Response.WriteAsync(JsonSerializer.Serialize(new { result = 0, msg = "success", data }));
});

app.Start();
Console.WriteLine($"server listening on {url}, patch folder {patchDir}");
app.WaitForShutdown();
