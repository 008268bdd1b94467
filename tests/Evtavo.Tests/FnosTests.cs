/*
 * Tests the fnOS helpers of NetDiskHelper against a LoopbackServer: next-up episodes, direct
 * stream addresses from a posted PlaybackInfo, and image addresses. The FnosStandIn account holds
 * the scheme with its slashes and the host with its colon, and item ids carry a leading slash, so
 * the addresses the helpers join land on the LoopbackServer. A 500 answer turns into null or an
 * empty string rather than an exception.
 */
using Evtavo.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Tests;

/// <summary>The account of a small fnOS server played by a LoopbackServer.</summary>
internal static class FnosStandIn
{
    // The client joins scheme, server and port with separators from the hidden string pool,
    // which are empty in this build, so the account carries them in its own fields.
    public static Fnos_credentials Fnos(this LoopbackServer server) => new()
    {
        scheme = "http://", server = "127.0.0.1:", port = server.Port, fnos_user_id = "u1", user_id = "acc1", token = "tok", verify_tls_cert = true,
    };
}

[Collection(ProcessStateCollection.Name)]
public class FnosTests
{
    public FnosTests() => TestEnvironment.UseTestAgentHeader();

    [Fact]
    public async Task TheNextUpEpisodeOfASeriesIsReadFromTheServer()
    {
        using var server = new LoopbackServer();
        // Next-up is read from the root path, with the series and user ids in the query; any other
        // path gets 404.
        server.Reply = (request, _) => request.Url!.AbsolutePath == "/"
            ? (200, """{"Items":[{"Id":"e3","Name":"Three","SeasonId":"s2","IndexNumber":3,"ParentIndexNumber":2}],"TotalRecordCount":1}""")
            : (404, "");

        // GetNextUp can return null, as the error test shows; here a 200 answer gives one episode.
        var nextUp = await NetDiskHelper.FnosNetDisk.GetNextUp(server.Fnos(), "series1");

        var episode = Assert.Single(nextUp!.Items);
        Assert.Equal(("e3", "s2", 3, 2), (episode.Id, episode.SeasonId, episode.IndexNumber, episode.ParentIndexNumber));
        var request = Assert.Single(server.Requests);
        Assert.Contains("series_id=series1", request.PathAndQuery);
        Assert.Contains("fnos_user_id=u1", request.PathAndQuery);
    }

    [Fact]
    public async Task PlaybackInfoIsPostedAndTheStreamBecomesAFullAddressOnTheAccountsServer()
    {
        using var server = new LoopbackServer();
        // The item id follows the server address directly (the pooled path separator is empty).
        server.Reply = (request, _) => request.Url!.AbsolutePath == "/e1"
            ? (200, """{"PlaySessionId":"ps1","MediaSources":[{"Id":"ms1","DirectStreamUrl":"/videos/e1/stream.mkv?static=true"}]}""")
            : (404, "");
        // The leading slash in the id makes the POST go to /e1, the only path this Reply answers.
        var item = new EmbyRecord.Item { Id = "/e1" };
        var source = new EmbyRecord.MediaSource { Id = "ms1" };

        // The helper posts PlaybackInfo for the item and returns the DirectStreamUrl joined onto
        // the account's scheme, server and port, with its query kept.
        var url = await NetDiskHelper.FnosNetDisk.GetDirectStreamUrlAsync(server.Fnos(), source, item);

        Assert.Equal($"http://127.0.0.1:{server.Port}/videos/e1/stream.mkv?static=true", url);
        var request = Assert.Single(server.Requests);
        Assert.Equal("POST", request.Method);
        var body = JObject.Parse(request.Body);
        // The body is the same direct-play request the Emby helper sends: transcoding off and a
        // bitrate cap of 50000000.
        Assert.False((bool)body["EnableTranscoding"]!);
        Assert.Equal(50000000u, (uint)body["DeviceProfile"]!["MaxStreamingBitrate"]!);
    }

    [Fact]
    public async Task AServerErrorGivesNoNextUpAndNoStreamAddress()
    {
        using var server = new LoopbackServer();
        server.Reply = (_, _) => (500, """{"error":"boom"}""");

        Assert.Null(await NetDiskHelper.FnosNetDisk.GetNextUp(server.Fnos(), "series1"));
        // Both calls still reach the server, as the count of two shows. The stream address falls
        // back to an empty string, not null.
        Assert.Equal(string.Empty, await NetDiskHelper.FnosNetDisk.GetDirectStreamUrlAsync(server.Fnos(),
            new EmbyRecord.MediaSource { Id = "ms1" }, new EmbyRecord.Item { Id = "/e1" }));
        Assert.Equal(2, server.Requests.Count);
    }

    [Fact]
    public void ImageAddressesPreferTheItemThenItsSeriesAndSkipMissingIds()
    {
        // Port 1 is never served; these calls only build strings.
        var credentials = new Fnos_credentials { scheme = "http://", server = "127.0.0.1:", port = 1 };
        var episode = new EmbyRecord.Item { Id = "ep1", SeriesId = "ser1", ImageTags = new EmbyRecord.ImageTags { Primary = "p1" } };

        // main points at the episode's own Primary image, and fallback points at the Primary image
        // of its series ser1.
        var (main, fallback) = NetDiskHelper.FnosNetDisk.GetFnosPicUrlWithFallback(credentials, episode);

        Assert.True(main.Contains("ep1") && main.Contains("Primary") && !main.Contains("ser1"), main);
        Assert.True(fallback.Contains("ser1") && fallback.Contains("Primary"), fallback);
        // The image type chooses the kind named in the address, and the item's own id is still
        // used.
        var backdrop = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(credentials, episode, EmbyRecord.ImageType.Backdrop);
        Assert.True(backdrop.Contains("ep1") && backdrop.Contains("Backdrop"), backdrop);
        // An item with no id gives an empty address rather than one with a missing id.
        Assert.Equal(string.Empty, NetDiskHelper.FnosNetDisk.GetFnosPicUrl(credentials, new EmbyRecord.Item()));
    }
}
