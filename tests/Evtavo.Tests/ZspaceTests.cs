using System.Net;
using System.Net.Sockets;
using System.Text;
using Evtavo.Helpers;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Tests;

/// <summary>
/// A small Zspace server on 127.0.0.1. It refuses a request whose Authorization header is not its
/// token, answers the rest through Reply and keeps what it got.
/// </summary>
internal sealed class ZspaceStandIn : IDisposable
{
    private readonly HttpListener _listener = new();
    public readonly List<(string Method, string PathAndQuery, string Cookie)> Requests = new();
    public Func<string, string, string> Reply = (_, _) => "{}";
    public const string Token = "tok";
    public int Port { get; }

    public ZspaceStandIn()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        _ = Task.Run(LoopAsync);
    }

    /// <summary>
    /// The account as the backend hands it on. The separators between scheme, server and port come
    /// from the hidden string pool (empty here), so this account's own fields carry them.
    /// </summary>
    public Zspace_credentials Account(string token = Token) => new()
    {
        scheme = "http://", server = $"127.0.0.1:{Port}/", port = 0, zspace_user_id = "zu1", user_id = "acc1", token = token, verify_tls_cert = true,
    };

    private async Task LoopAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var request = ctx.Request;
            lock (Requests) Requests.Add((request.HttpMethod, request.Url!.PathAndQuery, request.Headers["Cookie"] ?? ""));
            var authorized = request.Headers["Authorization"] == Token;
            var bytes = Encoding.UTF8.GetBytes(authorized ? Reply(request.HttpMethod, request.Url.PathAndQuery) : "");
            ctx.Response.StatusCode = authorized ? 200 : 401;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(bytes);
            ctx.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}

[Collection(ProcessStateCollection.Name)]
public class ZspaceTests
{
    public ZspaceTests() => TestEnvironment.UseTestAgentHeader();

    [Fact]
    public async Task SignInSendsTheAccountTokenAndUserAndReadsTheUserConfig()
    {
        using var server = new ZspaceStandIn();
        server.Reply = (_, _) => """{"EnableNextEpisodeAutoPlay":true}""";

        var config = await NetDiskHelper.ZspaceNetDisk.ZspaceLogin(server.Account());
        var refused = await NetDiskHelper.ZspaceNetDisk.ZspaceLogin(server.Account("stale"));

        Assert.True(config!.EnableNextEpisodeAutoPlay);
        Assert.Null(refused);
        Assert.Contains("zu1", server.Requests[0].Cookie);
    }

    [Fact]
    public async Task LibrariesAndTheDetailOfAnItemAreParsed()
    {
        using var server = new ZspaceStandIn();
        server.Reply = (_, path) => path.Contains("m1")
            ? """{"Id":"m1","Name":"Arrival","Type":"Movie","Overview":"Twelve shells.","MediaSources":[{"Id":"ms1","ItemId":"m1","Container":"mkv","Path":"/films/Arrival.mkv"}]}"""
            : """{"Items":[{"Id":"lib1","Name":"Films","CollectionType":"movies","ImageTags":{"Primary":"p1"}},{"Id":"lib2","Name":"Shows","CollectionType":"tvshows"}],"TotalRecordCount":2}""";

        var (libraries, status) = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryListWithStatus(server.Account());
        var detail = await NetDiskHelper.ZspaceNetDisk.GetMediaItemDetailInfo(server.Account(), "m1");

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(2, libraries!.TotalRecordCount);
        Assert.Equal(new[] { ("lib1", "Films", "movies"), ("lib2", "Shows", "tvshows") }, libraries.Items.Select(i => (i.Id, i.Name, i.CollectionType)));
        Assert.Equal("p1", libraries.Items[0].ImageTags.Primary);
        Assert.Equal(("Arrival", "Twelve shells."), (detail!.Name, detail.Overview));
        Assert.Equal(("ms1", "/films/Arrival.mkv"), (detail.MediaSources[0].Id, detail.MediaSources[0].Path));
    }

    [Fact]
    public async Task ResumeListAsksForTheRequestedPageOfTheUser()
    {
        using var server = new ZspaceStandIn();
        server.Reply = (_, _) => """{"Items":[{"Id":"e7","Name":"Pilot","Type":"Episode","UserData":{"PlaybackPositionTicks":600000000}}],"TotalRecordCount":1}""";

        var resume = await NetDiskHelper.ZspaceNetDisk.GetResumeItems(server.Account(), "acc1", 20, 10);

        var item = Assert.Single(resume!.Items);
        Assert.Equal(("e7", 600000000L), (item.Id, item.UserData.PlaybackPositionTicks));
        var (method, query, _) = Assert.Single(server.Requests);
        Assert.Equal("GET", method);
        Assert.Contains("/zspace/v1/Users/zu1/Items/Resume?", query);
        Assert.Contains("StartIndex=20", query);
        Assert.Contains("Limit=10", query);
    }

    [Fact]
    public async Task RefusedTokenGivesNoLibrariesAndTheUnauthorizedStatus()
    {
        using var server = new ZspaceStandIn();
        server.Reply = (_, _) => """{"Items":[{"Id":"lib1","Name":"Films"}],"TotalRecordCount":1}""";

        var (libraries, status) = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryListWithStatus(server.Account("stale"));

        Assert.Null(libraries);
        Assert.Equal(HttpStatusCode.Unauthorized, status);
    }
}
