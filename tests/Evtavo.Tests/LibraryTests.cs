/*
 * Checks how titles and headers are built for local series, movies and other items and for Emby
 * episodes and seasons, and how library pages fetch album pages and Emby season lists from
 * backends answered by a LoopbackServer. The title tests call static MediaTitleBuilder methods
 * directly with fixed inputs. The backend tests set a reply function before the first request and
 * record what each request asked for, so the assertions can read the queries in arrival order.
 */
using Evtavo.Helpers;
using Xunit;

namespace Evtavo.Tests;

public class LibraryTests
{
    [Fact]
    public void LocalSeriesTitles_UseServerTitlesElseBuildFromSeriesAndEpisode()
    {
        var episode = new NtHelperRecord.TVSeries_Detail_RES.Episodes { index = 3, name = "Pilot" };
        // With no server titles set, the player title joins the series name and the episode label,
        // while the session title is the bare series name and the subtitle is the label alone.
        var built = MediaTitleBuilder.BuildLocalSeriesTitles("Show", episode);
        Assert.Equal("Show 第 3 集 - Pilot", built.PlayerTitle);
        Assert.Equal("Show", built.SessionTitle);
        Assert.Equal("第 3 集 - Pilot", built.SessionSubtitle);

        // Once all three server titles are set, they are used exactly as given and nothing is
        // built.
        episode.player_title = "P";
        episode.session_title = "S";
        episode.session_subtitle = "Sub";
        var given = MediaTitleBuilder.BuildLocalSeriesTitles("Show", episode);
        Assert.Equal(("P", "S", "Sub"), (given.PlayerTitle, given.SessionTitle, given.SessionSubtitle));

        // A null series name and a null episode give empty player and session titles but a null
        // subtitle, so callers must handle a missing subtitle.
        var none = MediaTitleBuilder.BuildLocalSeriesTitles(null, null);
        Assert.Equal(("", "", null), (none.PlayerTitle, none.SessionTitle, none.SessionSubtitle));
    }

    [Fact]
    public void LocalMovieTitles_PreferPlayerTitleAndHaveNoSubtitle()
    {
        var titles = MediaTitleBuilder.BuildLocalMovieTitles(new NtHelperRecord.Movies_Detail_RES.Data { name = "Name", player_title = "Player" });
        Assert.Equal(("Player", "Player", null), (titles.PlayerTitle, titles.SessionTitle, titles.SessionSubtitle));
        Assert.Equal("Name", MediaTitleBuilder.BuildLocalMovieTitles(new NtHelperRecord.Movies_Detail_RES.Data { name = "Name" }).PlayerTitle);
        Assert.Equal("", MediaTitleBuilder.BuildLocalMovieTitles(null).PlayerTitle);
    }

    [Fact]
    public void EmbyEpisodeTitles_ShowSeasonOnlyForSeveralSeasons()
    {
        var item = new EmbyRecord.Item { SeriesName = "Show", ParentIndexNumber = 2, IndexNumber = 5, Name = "Ep" };
        // The last argument is the season count: with 3 seasons the season label comes before the
        // episode label, and with 1 it is left out.
        var many = MediaTitleBuilder.BuildEmbyEpisodeTitles(item, 3);
        Assert.Equal("Show 第 2 季 第 5 集 Ep", many.PlayerTitle);
        Assert.Equal("Show", many.SessionTitle);
        Assert.Equal("第 2 季 第 5 集 Ep", many.SessionSubtitle);

        var one = MediaTitleBuilder.BuildEmbyEpisodeTitles(item, 1);
        Assert.Equal("Show 第 5 集 Ep", one.PlayerTitle);

        // With season and episode numbers of 0 and no name, only the series name is left and there
        // is no subtitle.
        var bare = MediaTitleBuilder.BuildEmbyEpisodeTitles("Show", 0, 0, null, 1);
        Assert.Equal("Show", bare.PlayerTitle);
        Assert.Null(bare.SessionSubtitle);
    }

    [Fact]
    public void Headers_SpaceMixedScriptAndJoinSeasonForSeveralSeasons()
    {
        // A digit right after CJK text gets a space, so "流浪地球2" becomes "流浪地球 2". A null name
        // gives an empty header.
        Assert.Equal("流浪地球 2", MediaTitleBuilder.BuildLocalMovieHeader("流浪地球2"));
        Assert.Equal("", MediaTitleBuilder.BuildLocalOtherHeader(null));
        // With two seasons, the series name and the spaced season name are joined by a middle dot.
        // With one season only the series name is kept, and a null series name leaves just the
        // season name.
        Assert.Equal("Show·第 1 季", MediaTitleBuilder.BuildEmbySeasonHeader("Show", "第1季", 2));
        Assert.Equal("Show", MediaTitleBuilder.BuildEmbySeasonHeader("Show", "第1季", 1));
        Assert.Equal("第 1 季", MediaTitleBuilder.BuildEmbySeasonHeader(null, "第1季", 2));
    }
}

/// <summary>
/// The album pages ask NtHelper for a page of their album; the engine stand-in carries the call to
/// the backend named by EVTAVO_BACKEND_HOST, played here by a LoopbackServer.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public class LibraryBackendTests
{
    [Fact]
    public async Task AlbumPageAsksWithTheAlbumsStoredSortRule()
    {
        using var backend = new LoopbackServer().AsBackend();
        var pageQueries = new List<System.Collections.Specialized.NameValueCollection>();
        // The album-list path returns the stored sort rule for album a1. Every other request is
        // taken as a page query, and its query string is recorded under a lock so concurrent
        // replies can't corrupt the list.
        backend.Reply = (request, _) =>
        {
            if (request.Url!.AbsolutePath == NtHelperConstants.Path_albums_list)
                return (200, "{\"code\":0,\"data\":{\"user_list\":[{\"album_id\":\"a1\",\"sort_type\":\"vote\",\"is_ascending\":true}]}}");
            lock (pageQueries) pageQueries.Add(request.QueryString);
            return (200, "{\"code\":0,\"data\":{\"count\":3,\"list\":[{\"type\":2,\"title\":\"F\"},{\"type\":3,\"title\":\"S\"}]}}");
        };

        // a1 has the stored rule vote ascending. The unknown album is missing from the list, so
        // its query falls back to added_time descending, as the second recorded query shows.
        var (cached, page2) = await NtHelper.Query_AlbumsCached("t", "a1", "t", 2, 50);
        var other = await NtHelper.Query_AlbumsCached("t", "unknown", "t", 2, 50);

        // On a first request there is no cached page, so the cached half is null and the data
        // comes from the remote page.
        Assert.Null(cached);
        Assert.Equal(new[] { 2, 3 }, page2.data.list.Select(i => i.type));
        Assert.Equal(("2", "50", "vote", "true"), (pageQueries[0]["page"], pageQueries[0]["page_size"], pageQueries[0]["sort_type"], pageQueries[0]["is_ascending"]));
        Assert.Equal(("added_time", "false"), (pageQueries[1]["sort_type"], pageQueries[1]["is_ascending"]));
        Assert.Equal(3, other.remoteResult.data.count);
    }

    [Fact]
    public async Task AnEmbySeasonWhoseEpisodesFailIsLeftOutOfTheSeasonList()
    {
        TestEnvironment.UseTestAgentHeader();
        using var server = new LoopbackServer();
        // Only season sb has an episode route. The episode request for sa falls through to the 500
        // reply.
        server.Reply = (request, _) => request.Url!.AbsolutePath switch
        {
            "/Shows/ser1/Seasons" => (200, """{"Items":[{"Id":"sa","Name":"S1","SeriesId":"ser1","IndexNumber":1},{"Id":"sb","Name":"S2","SeriesId":"ser1","IndexNumber":2}]}"""),
            "/Shows/ser1/Episodes" when request.QueryString["SeasonId"] == "sb" => (200, """{"Items":[{"Id":"e2","IndexNumber":1,"ParentIndexNumber":2}]}"""),
            _ => (500, ""),
        };

        // The season whose episode request failed is dropped from the season list too, so both
        // results hold only sb.
        var (seasons, episodes) = await Evtavo.Views.EmbyVideoDetailPage.GetEmbyTvSeriesRelatedInfo(server.Emby(), "ser1");

        Assert.Equal("sb", Assert.Single(seasons.Items).Id);
        Assert.Equal("e2", Assert.Single(Assert.Single(episodes).Items).Id);
    }
}
