using System.Net;
using System.Net.Sockets;
using System.Text;
using Evtavo.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Tests;

/// <summary>A small fnOS server on 127.0.0.1: answers each request with the reply for its path, and keeps what it got.</summary>
internal sealed class FnosStandIn : IDisposable
{
    private readonly HttpListener _listener = new();
    public readonly List<(string Method, string PathAndQuery, string Body)> Requests = new();
    public Func<string, (int Status, string Body)> Reply = _ => (200, "{}");
    public int Port { get; }

    public FnosStandIn()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        _ = Task.Run(LoopAsync);
    }

    // The client joins scheme, server and port with separators from the hidden string pool,
    // which are empty in this build, so the account carries them in its own fields.
    public Fnos_credentials Credentials => new()
    {
        scheme = "http://", server = "127.0.0.1:", port = Port, fnos_user_id = "u1", user_id = "acc1", token = "tok", verify_tls_cert = true,
    };

    private async Task LoopAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            lock (Requests) Requests.Add((ctx.Request.HttpMethod, ctx.Request.Url!.PathAndQuery, body));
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

[Collection(ProcessStateCollection.Name)]
public class FnosTests
{
    public FnosTests() => TestEnvironment.UseTestAgentHeader();

    [Fact]
    public async Task TheNextUpEpisodeOfASeriesIsReadFromTheServer()
    {
        using var server = new FnosStandIn();
        server.Reply = path => path == "/"
            ? (200, """{"Items":[{"Id":"e3","Name":"Three","SeasonId":"s2","IndexNumber":3,"ParentIndexNumber":2}],"TotalRecordCount":1}""")
            : (404, "");

        var nextUp = await NetDiskHelper.FnosNetDisk.GetNextUp(server.Credentials, "series1");

        var episode = Assert.Single(nextUp!.Items);
        Assert.Equal(("e3", "s2", 3, 2), (episode.Id, episode.SeasonId, episode.IndexNumber, episode.ParentIndexNumber));
        var request = Assert.Single(server.Requests);
        Assert.Contains("series_id=series1", request.PathAndQuery);
        Assert.Contains("fnos_user_id=u1", request.PathAndQuery);
    }

    [Fact]
    public async Task PlaybackInfoIsPostedAndTheStreamBecomesAFullAddressOnTheAccountsServer()
    {
        using var server = new FnosStandIn();
        // The item id follows the server address directly (the pooled path separator is empty).
        server.Reply = path => path == "/e1"
            ? (200, """{"PlaySessionId":"ps1","MediaSources":[{"Id":"ms1","DirectStreamUrl":"/videos/e1/stream.mkv?static=true"}]}""")
            : (404, "");
        var item = new EmbyRecord.Item { Id = "/e1" };
        var source = new EmbyRecord.MediaSource { Id = "ms1" };

        var url = await NetDiskHelper.FnosNetDisk.GetDirectStreamUrlAsync(server.Credentials, source, item);

        Assert.Equal($"http://127.0.0.1:{server.Port}/videos/e1/stream.mkv?static=true", url);
        var request = Assert.Single(server.Requests);
        Assert.Equal("POST", request.Method);
        var body = JObject.Parse(request.Body);
        Assert.False((bool)body["EnableTranscoding"]!);
        Assert.Equal(50000000u, (uint)body["DeviceProfile"]!["MaxStreamingBitrate"]!);
    }

    [Fact]
    public async Task AServerErrorGivesNoNextUpAndNoStreamAddress()
    {
        using var server = new FnosStandIn();
        server.Reply = _ => (500, """{"error":"boom"}""");

        Assert.Null(await NetDiskHelper.FnosNetDisk.GetNextUp(server.Credentials, "series1"));
        Assert.Equal(string.Empty, await NetDiskHelper.FnosNetDisk.GetDirectStreamUrlAsync(server.Credentials,
            new EmbyRecord.MediaSource { Id = "ms1" }, new EmbyRecord.Item { Id = "/e1" }));
        Assert.Equal(2, server.Requests.Count);
    }

    [Fact]
    public void ImageAddressesPreferTheItemThenItsSeriesAndSkipMissingIds()
    {
        var credentials = new Fnos_credentials { scheme = "http://", server = "127.0.0.1:", port = 1 };
        var episode = new EmbyRecord.Item { Id = "ep1", SeriesId = "ser1", ImageTags = new EmbyRecord.ImageTags { Primary = "p1" } };

        var (main, fallback) = NetDiskHelper.FnosNetDisk.GetFnosPicUrlWithFallback(credentials, episode);

        Assert.True(main.Contains("ep1") && main.Contains("Primary") && !main.Contains("ser1"), main);
        Assert.True(fallback.Contains("ser1") && fallback.Contains("Primary"), fallback);
        var backdrop = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(credentials, episode, EmbyRecord.ImageType.Backdrop);
        Assert.True(backdrop.Contains("ep1") && backdrop.Contains("Backdrop"), backdrop);
        Assert.Equal(string.Empty, NetDiskHelper.FnosNetDisk.GetFnosPicUrl(credentials, new EmbyRecord.Item()));
    }
}
