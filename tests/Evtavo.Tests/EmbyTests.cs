using System.Net;
using System.Net.Sockets;
using System.Text;
using Evtavo.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Tests;

/// <summary>A small Emby server on 127.0.0.1: answers each request with the reply for its path, and keeps what it got.</summary>
internal sealed class EmbyStandIn : IDisposable
{
    private readonly HttpListener _listener = new();
    public readonly List<(string Method, string PathAndQuery, string Body, string Token)> Requests = new();
    public Func<string, (int Status, string Body)> Reply = _ => (200, "{}");
    public int Port { get; }

    public EmbyStandIn()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        _ = Task.Run(LoopAsync);
    }

    public Emby_credentials Credentials => new()
    {
        scheme = "http", server = "127.0.0.1", port = Port, emby_user_id = "u1", user_id = "acc1", token = "tok", verify_tls_cert = true,
    };

    private async Task LoopAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            var token = ctx.Request.Headers["X-Emby-Token"] ?? "";
            lock (Requests) Requests.Add((ctx.Request.HttpMethod, ctx.Request.Url!.PathAndQuery, body, token));
            var (status, reply) = Reply(ctx.Request.Url.AbsolutePath);
            var bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(bytes);
            ctx.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}

public class EmbyTests
{
    [Fact]
    public async Task EpisodesOfASeasonAreListedIntoEmbyRecord()
    {
        using var server = new EmbyStandIn();
        server.Reply = path => path == "/Shows/s1/Episodes"
            ? (200, """{"Items":[{"Id":"e1","Name":"Pilot","Type":"Episode","IndexNumber":1,"ParentIndexNumber":2,"RunTimeTicks":36000000000,"UserData":{"PlaybackPositionTicks":9000000000,"Played":false},"MediaSources":[{"Id":"ms1","ItemId":"e1","Container":"mkv"}]}],"TotalRecordCount":1}""")
            : (404, "");

        var episodes = await NetDiskHelper.EmbyNetDisk.GetTVSeriesEpisodesInfo(server.Credentials, "s1", "season2");

        var episode = Assert.Single(episodes.Items);
        Assert.Equal(1, episodes.TotalRecordCount);
        Assert.Equal(("e1", 1, 2, "mkv"), (episode.Id, episode.IndexNumber, episode.ParentIndexNumber, episode.MediaSources[0].Container));
        NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(episode, out var watched, out var total);
        Assert.Equal((900u, 3600u), (watched, total));
        var request = Assert.Single(server.Requests);
        Assert.Contains("SeasonId=season2", request.PathAndQuery);
        Assert.Equal("tok", request.Token);
    }

    [Fact]
    public async Task PlaybackInfoIsPostedAndTheDirectStreamBecomesAFullAddress()
    {
        using var server = new EmbyStandIn();
        server.Reply = path => path == "/Items/e1/PlaybackInfo"
            ? (200, """{"PlaySessionId":"ps1","MediaSources":[{"Id":"ms1","DirectStreamUrl":"/videos/e1/stream.mkv?Static=true"}]}""")
            : (404, "");
        var item = new EmbyRecord.Item { Id = "e1" };
        var source = new EmbyRecord.MediaSource { Id = "ms1" };

        var url = await NetDiskHelper.EmbyNetDisk.GetMediaSourceListAsync(server.Credentials, source, item);

        Assert.Equal($"http://127.0.0.1:{server.Port}/videos/e1/stream.mkv?Static=true", url);
        var request = Assert.Single(server.Requests);
        Assert.Equal("POST", request.Method);
        Assert.Contains("UserId=u1", request.PathAndQuery);
        Assert.Contains("MediaSourceId=ms1", request.PathAndQuery);
        Assert.Contains("api_key=tok", request.PathAndQuery);
        var body = JObject.Parse(request.Body);
        Assert.False((bool)body["EnableTranscoding"]!);
        Assert.Equal(50000000u, (uint)body["DeviceProfile"]!["MaxStreamingBitrate"]!);
    }

    [Fact]
    public async Task AServerErrorGivesNoSeasonsAndAnUnreachableServerNoUserConfig()
    {
        using var server = new EmbyStandIn();
        server.Reply = _ => (500, """{"error":"boom"}""");

        Assert.Null(await NetDiskHelper.EmbyNetDisk.GetTVSeriesSeasonsInfo(server.Credentials, "s1"));

        var gone = server.Credentials;
        server.Dispose();
        Assert.Null(await NetDiskHelper.EmbyNetDisk.GetEmbyUserConfigAsync(gone));
    }

    [Fact]
    public async Task ACachedAnswerIsReusedUntilARefreshIsForced()
    {
        using var server = new EmbyStandIn();
        var count = 0;
        server.Reply = _ => (200, $$"""{"n":{{++count}}}""");
        var url = $"http://127.0.0.1:{server.Port}/Users/u1/Items";
        Task<HttpResponseMessage> Send() => new HttpClient().GetAsync(url);

        var first = await NetDiskHelper.ValidateDriveWithFlagAsync(url, "k", Send, false);
        var again = await NetDiskHelper.ValidateDriveWithFlagAsync(url, "k", Send, false);
        var forced = await NetDiskHelper.ValidateDriveWithFlagAsync(url, "k", Send, true);

        Assert.Equal((true, """{"n":1}"""), first);
        Assert.Equal(first, again);
        Assert.Equal((true, """{"n":2}"""), forced);
        Assert.Equal(2, server.Requests.Count);
    }
}
