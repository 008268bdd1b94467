/*
 * ZspaceStandIn makes a LoopbackServer act as a Zspace server and builds an account that points at
 * it. The server accepts only the expected Authorization token and answers every other request
 * with 401 and an empty body. Each test starts its own server and calls one
 * NetDiskHelper.ZspaceNetDisk method with that account. It then checks the parsed result and the
 * requests the server recorded.
 */
using System.Net;
using Evtavo.Helpers;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Tests;

/// <summary>A small Zspace server played by a LoopbackServer, and its account.</summary>
internal static class ZspaceStandIn
{
    /// <summary>
    /// The server accepts only this value; the refusal tests pass "stale" to Account to get a 401.
    /// </summary>
    public const string Token = "tok";

    /// <summary>Refuses a request whose Authorization header is not the token; answers the rest from its path and query.</summary>
    public static void Answer(this LoopbackServer server, Func<string, string> reply) => server.Reply = (request, _) =>
        request.Headers["Authorization"] == Token ? (200, reply(request.Url!.PathAndQuery)) : (401, "");

    /// <summary>
    /// The account as the backend hands it on. The separators between scheme, server and port come
    /// from the hidden string pool (empty here), so this account's own fields carry them.
    /// </summary>
    public static Zspace_credentials Account(this LoopbackServer server, string token = Token) => new()
    {
        scheme = "http://", server = $"127.0.0.1:{server.Port}/", port = 0, zspace_user_id = "zu1", user_id = "acc1", token = token, verify_tls_cert = true,
    };
}

/// <summary>
/// The constructor writes into the process-wide string pool, so these tests run in the collection
/// that never runs in parallel.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public class ZspaceTests
{
    /// <summary>
    /// Without a named header slot, EvtavoHttpClient would add its User-Agent under the header name
    /// "" and throw.
    /// </summary>
    public ZspaceTests() => TestEnvironment.UseTestAgentHeader();

    [Fact]
    public async Task SignInSendsTheAccountTokenAndUserAndReadsTheUserConfig()
    {
        using var server = new LoopbackServer();
        // Every path gets the same config body, so only the token decides between 200 and 401.
        server.Answer(_ => """{"EnableNextEpisodeAutoPlay":true}""");

        var config = await NetDiskHelper.ZspaceNetDisk.ZspaceLogin(server.Account());
        var refused = await NetDiskHelper.ZspaceNetDisk.ZspaceLogin(server.Account("stale"));

        Assert.True(config!.EnableNextEpisodeAutoPlay);
        Assert.Null(refused);
        // The two sign-ins are awaited in order, so Requests[0] is from the accepted one; the
        // Zspace user id zu1 must travel in its Cookie header.
        Assert.Contains("zu1", server.Requests[0].Headers["Cookie"]);
    }

    [Fact]
    public async Task LibrariesAndTheDetailOfAnItemAreParsed()
    {
        using var server = new LoopbackServer();
        server.Answer(path => path.Contains("m1")
            ? """{"Id":"m1","Name":"Arrival","Type":"Movie","Overview":"Twelve shells.","MediaSources":[{"Id":"ms1","ItemId":"m1","Container":"mkv","Path":"/films/Arrival.mkv"}]}"""
            : """{"Items":[{"Id":"lib1","Name":"Films","CollectionType":"movies","ImageTags":{"Primary":"p1"}},{"Id":"lib2","Name":"Shows","CollectionType":"tvshows"}],"TotalRecordCount":2}""");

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
        using var server = new LoopbackServer();
        server.Answer(_ => """{"Items":[{"Id":"e7","Name":"Pilot","Type":"Episode","UserData":{"PlaybackPositionTicks":600000000}}],"TotalRecordCount":1}""");

        // The user id passed here is acc1, but the path must carry the account's Zspace user id
        // zu1. Start index 20 and limit 10 must show up in the query.
        var resume = await NetDiskHelper.ZspaceNetDisk.GetResumeItems(server.Account(), "acc1", 20, 10);

        var item = Assert.Single(resume!.Items);
        Assert.Equal(("e7", 600000000L), (item.Id, item.UserData.PlaybackPositionTicks));
        // Assert.Single also shows that the resume call made exactly one request.
        var (method, query, _, _) = Assert.Single(server.Requests);
        Assert.Equal("GET", method);
        Assert.Contains("/zspace/v1/Users/zu1/Items/Resume?", query);
        Assert.Contains("StartIndex=20", query);
        Assert.Contains("Limit=10", query);
    }

    [Fact]
    public async Task RefusedTokenGivesNoLibrariesAndTheUnauthorizedStatus()
    {
        using var server = new LoopbackServer();
        server.Answer(_ => """{"Items":[{"Id":"lib1","Name":"Films"}],"TotalRecordCount":1}""");

        // With the stale token the library body is never sent; the call must give a null list
        // together with the status rather than throw.
        var (libraries, status) = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryListWithStatus(server.Account("stale"));

        Assert.Null(libraries);
        Assert.Equal(HttpStatusCode.Unauthorized, status);
    }
}
