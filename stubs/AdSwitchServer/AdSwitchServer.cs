// Stand-in for the ad-switch server, which can't be had here: listens on 127.0.0.1 at the port given
// on its command line and answers each POST with the switches kept in switches.json beside it, chosen
// by the form's gameid and platid ("gameid/platid"; status "0" for a game it does not know), wrapped
// as a JSON string literal the way the game decodes it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public static class AdSwitchServer
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        Start(port, Path.Combine(AppContext.BaseDirectory, "switches.json"));
        Console.WriteLine("Ad-switch server stand-in on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string switchesFile)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Answer(listener.GetContext(), switchesFile); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { break; }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string switchesFile)
    {
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
        form.TryGetValue("gameid", out var gameId);
        form.TryGetValue("platid", out var platId);
        var switches = JsonDocument.Parse(File.ReadAllText(switchesFile)).RootElement;
        string reply = switches.TryGetProperty(gameId + "/" + platId, out var game) ? JsonSerializer.Serialize(game) : "{\"status\":\"0\"}";
        Console.WriteLine("Ad-switch server: " + body + " -> " + reply);
        byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
