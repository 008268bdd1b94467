/*
 * Tests the Emby and Jellyfin helpers of NetDiskHelper against a LoopbackServer, which answers
 * each request from its Reply function and records the requests it received. Each test builds
 * credentials on the server's port through the EmbyStandIn extensions, calls one helper, then
 * checks the parsed result and the recorded request: path, query, X-Emby-Token header and JSON
 * body. Playback tests pass an EmbyRelatedInfo inside a PlayRelatedInfo, and the helper writes the
 * session and media source ids back onto that object. The class is in the ProcessStateCollection,
 * so its tests run in turn with the others that touch process-wide state.
 */
using Evtavo.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Tests;

/// <summary>The accounts of a small Emby/Jellyfin server played by a LoopbackServer.</summary>
internal static class EmbyStandIn
{
    public static Emby_credentials Emby(this LoopbackServer server) => new()
    {
        scheme = "http", server = "127.0.0.1", port = server.Port, emby_user_id = "u1", user_id = "acc1", token = "tok", verify_tls_cert = true,
    };

    /// <summary>
    /// This is the same account in the Jellyfin credential type. The Jellyfin tests still expect
    /// the token in the X-Emby-Token header.
    /// </summary>
    public static Jellyfin_credentials Jellyfin(this LoopbackServer server) => new()
    {
        scheme = "http", server = "127.0.0.1", port = server.Port, jellyfin_user_id = "u1", user_id = "acc1", token = "tok", verify_tls_cert = true,
    };
}

[Collection(ProcessStateCollection.Name)]
public class EmbyTests
{
    public EmbyTests() => TestEnvironment.UseTestAgentHeader();

    /// <summary>
    /// Builds the play description that the playback helper takes: a film titled Pilot with e1 in
    /// its id fields. It carries the server item in whichever of the Emby or Jellyfin slots is
    /// given, and leaves the other arguments empty or zero.
    /// </summary>
    private static PlayRelatedInfo Playing(EmbyRelatedInfo? emby, JellyfinRelatedInfo? jellyfin) =>
        new(EmMediaType.EmMediaType_FILM, new NtHelperRecord.Base_File_Info(), null, "Pilot", "", "e1", "e1", 0, 0, true, emby, jellyfin);

    [Fact]
    public async Task EpisodesOfASeasonAreListedIntoEmbyRecord()
    {
        using var server = new LoopbackServer();
        // Only the episodes path of series s1 answers and every other path gets 404, so the item
        // asserted below can only come from that path.
        server.Reply = (request, _) => request.Url!.AbsolutePath == "/Shows/s1/Episodes"
            ? (200, """{"Items":[{"Id":"e1","Name":"Pilot","Type":"Episode","IndexNumber":1,"ParentIndexNumber":2,"RunTimeTicks":36000000000,"UserData":{"PlaybackPositionTicks":9000000000,"Played":false},"MediaSources":[{"Id":"ms1","ItemId":"e1","Container":"mkv"}]}],"TotalRecordCount":1}""")
            : (404, "");

        // The season id is not part of the path; the test checks below that it is sent in the
        // query as SeasonId.
        var episodes = await NetDiskHelper.EmbyNetDisk.GetTVSeriesEpisodesInfo(server.Emby(), "s1", "season2");

        var episode = Assert.Single(episodes.Items);
        Assert.Equal(1, episodes.TotalRecordCount);
        Assert.Equal(("e1", 1, 2, "mkv"), (episode.Id, episode.IndexNumber, episode.ParentIndexNumber, episode.MediaSources[0].Container));
        // Durations come from ticks of 100 ns: 9000000000 / 10000000 = 900 s watched and
        // 36000000000 / 10000000 = 3600 s total.
        NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(episode, out var watched, out var total);
        Assert.Equal((900u, 3600u), (watched, total));
        var request = Assert.Single(server.Requests);
        Assert.Contains("SeasonId=season2", request.PathAndQuery);
        Assert.Equal("tok", request.Headers["X-Emby-Token"]);
    }

    [Fact]
    public async Task JellyfinLibrariesAreListedAndTheKindsThatDontOpenAreToldApart()
    {
        using var server = new LoopbackServer();
        // Every path gets the same three libraries: one movies collection, one music collection
        // and one with no CollectionType, so the test can see how each kind is classified.
        server.Reply = (_, _) => (200, """{"Items":[{"Id":"l1","Name":"Films","CollectionType":"movies"},{"Id":"l2","Name":"Songs","CollectionType":"music"},{"Id":"l3","Name":"Mixed"}],"TotalRecordCount":3}""");

        var libraries = await NetDiskHelper.JellyfinNetDisk.GetMediaLibraryList(server.Jellyfin());

        Assert.Equal(new[] { "l1", "l2", "l3" }, libraries.Items.Select(l => l.Id));
        // The two checks differ. With this data, IsUnsupportTypeInMediaItemList flags only the
        // music library and IsUnsupportTypeInItemList flags only the movies library; the library
        // without a CollectionType is flagged by neither.
        Assert.Equal(new[] { false, true, false }, libraries.Items.Select(NetDiskHelper.JellyfinNetDisk.IsUnsupportTypeInMediaItemList));
        Assert.Equal(new[] { true, false, false }, libraries.Items.Select(NetDiskHelper.JellyfinNetDisk.IsUnsupportTypeInItemList));
        Assert.Equal("tok", Assert.Single(server.Requests).Headers["X-Emby-Token"]);
    }

    [Fact]
    public async Task PlayingAnEmbyItemPostsPlaybackInfoProbesTheDirectStreamAndKeepsTheSession()
    {
        using var server = new LoopbackServer();
        // Matches on method and path together: PlaybackInfo answers only a POST, and the direct
        // stream answers only a GET, with 206 Partial Content.
        server.Reply = (request, _) => (request.HttpMethod, request.Url!.AbsolutePath) switch
        {
            ("POST", "/Items/e1/PlaybackInfo") => (200, """{"PlaySessionId":"ps1","MediaSources":[{"Id":"ms1","DirectStreamUrl":"/videos/e1/stream.mkv?Static=true"}]}"""),
            ("GET", "/videos/e1/stream.mkv") => (206, "x"),
            _ => (404, ""),
        };
        // The item carries one external srt subtitle at stream index 3. The helper turns it into a
        // subtitle address built from the item id, media source id, stream index and codec, with
        // the token as api_key.
        var item = new EmbyRecord.Item
        {
            Id = "e1",
            MediaSources = [new EmbyRecord.MediaSource { Id = "ms1", Container = "mkv", MediaStreams = [new EmbyRecord.MediaStream { Index = 3, Type = "Subtitle", IsExternal = true, Codec = "srt", Title = "zh" }] }],
        };
        var related = new EmbyRelatedInfo(server.Emby(), item, "user");

        // GetResolutionsAsync posts PlaybackInfo and turns the relative DirectStreamUrl into an
        // address on the account's server. It then fetches that address with a GET, and the next
        // test shows that a refused fetch leaves no result.
        var (ok, _, resolutions) = await new NetDiskHelper.EmbyNetDisk().GetResolutionsAsync(Playing(related, null));

        Assert.True(ok);
        var resolution = Assert.Single(resolutions);
        // The relative DirectStreamUrl is prefixed with the account's scheme, host and port, and
        // its query is kept as given.
        Assert.Equal($"http://127.0.0.1:{server.Port}/videos/e1/stream.mkv?Static=true", resolution.mediaUri!.OriginalString);
        Assert.Equal($"http://127.0.0.1:{server.Port}/Videos/e1/ms1/Subtitles/3/Stream.srt?api_key=tok", Assert.Single(resolution.subtitlesList!).uri.OriginalString);
        // The session id from the answer and the chosen media source id are written back onto the
        // EmbyRelatedInfo that was passed in.
        Assert.Equal(("ps1", "ms1"), (related.PlaySessionId, related.MediaSourceId));
        var playbackInfo = server.Requests.First(r => r.Method == "POST");
        Assert.Contains("UserId=u1", playbackInfo.PathAndQuery);
        Assert.Contains("MediaSourceId=ms1", playbackInfo.PathAndQuery);
        var body = JObject.Parse(playbackInfo.Body);
        // The body asks for direct play: transcoding off and a maximum streaming bitrate of
        // 50000000 in the device profile.
        Assert.False((bool)body["EnableTranscoding"]!);
        Assert.Equal(50000000u, (uint)body["DeviceProfile"]!["MaxStreamingBitrate"]!);
    }

    [Fact]
    public async Task AnEmbyItemWhoseStreamsAreAllRefusedGivesNothingToPlay()
    {
        using var server = new LoopbackServer();
        // PlaybackInfo succeeds, but every GET, including the fetch of the stream, is refused with
        // 401.
        server.Reply = (request, _) => request.HttpMethod == "POST" ? (200, """{"PlaySessionId":"ps1","MediaSources":[{"Id":"ms1","DirectStreamUrl":"/videos/e1/stream.mkv"}]}""") : (401, "");
        var item = new EmbyRecord.Item { Id = "e1", MediaSources = [new EmbyRecord.MediaSource { Id = "ms1", Container = "mkv" }] };
        var related = new EmbyRelatedInfo(server.Emby(), item, "user");

        var (ok, _, resolutions) = await new NetDiskHelper.EmbyNetDisk().GetResolutionsAsync(Playing(related, null));

        // A refused stream leaves nothing: ok is false, the resolution list is null, and the
        // session id is empty rather than ps1 from the answer.
        Assert.False(ok);
        Assert.Null(resolutions);
        Assert.Equal("", related.PlaySessionId);
    }

    [Fact]
    public async Task JellyfinProgressIsPostedWithTheItemSessionAndPosition()
    {
        using var server = new LoopbackServer();

        // No Reply is set here, so only the request that was sent is checked. 600000000 ticks is
        // 60 s out of 36000000000, which is one hour.
        await NetDiskHelper.JellyfinNetDisk.UpdatePlayingProgress(server.Jellyfin(), 600_000_000, 36_000_000_000, "ps1", "ms1", "e1");

        var request = Assert.Single(server.Requests);
        // The path has no query; the item, session and positions all travel in the JSON body.
        Assert.Equal(("POST", "/Sessions/Playing/Progress", "tok"), (request.Method, request.PathAndQuery, request.Headers["X-Emby-Token"]));
        var body = JObject.Parse(request.Body);
        Assert.Equal(("e1", "ms1", "ps1", "TimeUpdate"), ((string)body["ItemId"]!, (string)body["MediaSourceId"]!, (string)body["PlaySessionId"]!, (string)body["EventName"]!));
        // Positions are sent in ticks exactly as passed in, not converted to seconds.
        Assert.Equal((600_000_000L, 36_000_000_000L), ((long)body["PositionTicks"]!, (long)body["RunTimeTicks"]!));
    }

    [Fact]
    public async Task JellyfinSearchIsParsedAndAnEmptyAnswerBecomesAnEmptyResult()
    {
        using var server = new LoopbackServer();
        server.Reply = (_, _) => (200, """{"Items":[{"Id":"m1","Name":"Film","Type":"Movie","ProductionYear":2020}],"TotalRecordCount":1}""");

        // The search term holds a space and an ampersand to check escaping. a b&c appears as
        // a+b%26c, so the ampersand cannot split the query.
        var found = await NetDiskHelper.JellyfinNetDisk.SearchJellyfinVideo(server.Jellyfin(), "a b&c", 0, 20);

        Assert.Equal(("m1", "Film", 1), (found.Items[0].Id, found.Items[0].Name, found.TotalRecordCount));
        var query = Assert.Single(server.Requests).PathAndQuery;
        Assert.StartsWith("/Items?SearchTerm=a+b%26c&StartIndex=0&Limit=20", query);

        // Reply is swapped between calls on the same server. An answer with an empty Items array
        // comes back as a result whose Items is null, not an empty list.
        server.Reply = (_, _) => (200, """{"Items":[],"TotalRecordCount":0}""");
        var none = await NetDiskHelper.JellyfinNetDisk.SearchJellyfinVideo(server.Jellyfin(), "x", 0, 20);
        Assert.Null(none.Items);
    }

    [Fact]
    public async Task AServerErrorGivesNoSeasonsAndAnUnreachableServerNoUserConfig()
    {
        using var server = new LoopbackServer();
        // Every request gets 500 with a small JSON body. The seasons helper returns null for it
        // without throwing.
        server.Reply = (_, _) => (500, """{"error":"boom"}""");

        Assert.Null(await NetDiskHelper.EmbyNetDisk.GetTVSeriesSeasonsInfo(server.Emby(), "s1"));

        // The credentials keep the port after the server is disposed, so the user config call goes
        // to a port nothing listens on and must come back null rather than throw.
        var gone = server.Emby();
        server.Dispose();
        Assert.Null(await NetDiskHelper.EmbyNetDisk.GetEmbyUserConfigAsync(gone));
    }

    [Fact]
    public void AChangeOfACardReachesItsBindings()
    {
        // The card is built from a title, an empty string, a credential holding only a token and
        // an empty item. No server is needed because only change events are checked.
        var card = new EmbyMediaImageFileInfo("Film", "", new Emby_credentials { token = "tok" }, new EmbyRecord.Item());
        var changed = new List<string?>();
        ((System.ComponentModel.INotifyPropertyChanged)card).PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        card.ItemSizeHeight = 240;

        // Setting the height raises exactly one event, named after that property, and no other
        // property announces a change with it.
        Assert.Equal(["ItemSizeHeight"], changed);
    }

    [Fact]
    public async Task AJellyfinDetailIsReusedUntilARefreshIsForced()
    {
        using var server = new LoopbackServer();
        var count = 0;
        // Each reply carries the next count in its name, so n1 and n2 tell which reply a result
        // came from.
        server.Reply = (_, _) => (200, $$"""{"Id":"e1","Name":"n{{++count}}"}""");
        var credential = server.Jellyfin();

        var first = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(credential, "e1");
        // The second call with the same credential and id returns the kept n1 without a request.
        // Passing true on the third call forces a new request, which gives n2.
        var again = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(credential, "e1");
        var forced = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(credential, "e1", true);

        Assert.Equal(("n1", "n1", "n2"), (first.Name, again.Name, forced.Name));
        // There are two requests, not three, because the middle call was served from the kept
        // copy.
        Assert.Equal(2, server.Requests.Count);
        Assert.All(server.Requests, r => Assert.Equal("tok", r.Headers["X-Emby-Token"]));
    }
}
