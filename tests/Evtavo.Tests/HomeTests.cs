/*
 * Tests the layout of the home page sections and the progress reporting of HomeViewModel. The
 * section tests fill a VideoListSectionViewModel or CategoryListSectionViewModel with cards, call
 * DetermineItemSize with a page width, and check the card size and how many cards ImagesDisplay
 * shows. VerticalPosterWidthCoordinator keeps the widths reported by poster sections across the
 * process, so those tests clear it first. HomeViewModelTests point the backend at a LoopbackServer
 * and either read the JSON a progress report posts or check the resume position taken from the
 * recent play row.
 */
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evtavo.Tests;

public class HomeTests
{
    /// <summary>
    /// A film card whose title and id come from i, with a blank file record; only its identity
    /// matters to the layout checks.
    /// </summary>
    private static FilmImageFileInfo Film(int i) => new($"film {i}", "", $"{i}", "2024", "8.0", new NtHelperRecord.Base_File_Info());

    /// <summary>
    /// Images is filled with count film cards in order, so Images[i] is film i.
    /// </summary>
    private static VideoListSectionViewModel Videos(int count)
    {
        var section = new VideoListSectionViewModel("Films", count);
        for (var i = 0; i < count; i++)
        {
            section.Images.Add(Film(i));
        }
        return section;
    }

    [Fact]
    public void VideoSection_FitsColumnsOfTwoRowsToTheWidth()
    {
        VerticalPosterWidthCoordinator.Clear();
        var section = Videos(20);

        // (1000 - 17) / 122 gives 8 columns of 983 / 8, two rows of them shown.
        section.DetermineItemSize(1000);
        // Two rows of 8 columns show 16 of the 20 cards, taken in Images order.
        Assert.Equal(16, section.ImagesDisplay.Count);
        Assert.Equal(983.0 / 8, section.ItemSizeWidth, 6);
        // The height keeps the 122 by 182 poster ratio for the width and adds 46 below the poster.
        Assert.Equal(983.0 / 8 * 182 / 122 + 46, section.ItemSizeHeight, 6);
        Assert.Same(section.Images[15], section.ImagesDisplay[15]);

        // Narrower: 3 columns, and the display list is cut from its end.
        section.DetermineItemSize(500);
        // (500 - 17) / 122 gives 3 columns, and two rows of them make 6 cards.
        Assert.Equal(6, section.ImagesDisplay.Count);
        Assert.Equal(483.0 / 3, section.ItemSizeWidth, 6);

        // A very narrow page keeps one column.
        section.DetermineItemSize(50);
        // (50 - 17) / 122 is 0, which is raised to 1 column, so two rows show 2 cards.
        Assert.Equal(2, section.ImagesDisplay.Count);
    }

    [Fact]
    public void Section_LaysOutAgainOnlyWhenTheWidthChangesOrIsForced()
    {
        VerticalPosterWidthCoordinator.Clear();
        var section = Videos(3);
        section.DetermineItemSize(1000);
        Assert.Equal(3, section.ImagesDisplay.Count);

        section.Images.Add(Film(3));
        // A change of 0.3 counts as no change, so the new fourth card is not shown.
        section.DetermineItemSize(1000.3);
        Assert.Equal(3, section.ImagesDisplay.Count);

        // Forcing lays the cards out at the same width, and the fourth card appears.
        section.ForceRefreshCardWidth(1000.3);
        Assert.Equal(4, section.ImagesDisplay.Count);
    }

    [Fact]
    public void FewItems_AreSpreadAsIfOneColumnMore_AndOneOrTwoAreCapped()
    {
        VerticalPosterWidthCoordinator.Clear();
        // Four items: 4 columns in the width of 5 minimum tiles, 122 * 5 / 4.
        var four = Videos(4);
        four.DetermineItemSize(1000);
        Assert.Equal(152.5, four.ItemSizeWidth, 6);

        // Two items would get 122 * 3 / 2 = 183 and are capped at 168.
        var two = Videos(2);
        two.DetermineItemSize(1000);
        Assert.Equal(168, two.ItemSizeWidth, 6);
        // Both cards are shown; capping the width does not change the count.
        Assert.Equal(2, two.ImagesDisplay.Count);
    }

    [Fact]
    public void CategorySection_HasNoRowLimit()
    {
        // Category cards fill six columns, each 983 / 6 wide and half as tall as wide. All 40 are
        // shown because this section has no two-row limit.
        var section = new CategoryListSectionViewModel(40);
        for (var i = 0; i < 40; i++)
        {
            section.Images.Add(new CategoryFileInfo($"c{i}", "", "", $"{i}", "", 0, "", new NtHelperRecord.Base_File_Info(), null));
        }

        section.DetermineItemSize(1000);
        Assert.Equal(40, section.ImagesDisplay.Count);
        Assert.Equal(983.0 / 6, section.ItemSizeWidth, 6);
        Assert.Equal(983.0 / 12, section.ItemSizeHeight, 6);
    }

    [Fact]
    public void PosterSections_TakeTheNarrowestReportedWidth()
    {
        // Widths reported by sections in earlier tests would otherwise take part in the minimum.
        VerticalPosterWidthCoordinator.Clear();
        var wide = Videos(2);
        var narrow = Videos(20);
        wide.DetermineItemSize(1000);
        narrow.DetermineItemSize(1000);

        // The narrowest reported width, 983 / 8 from the 20-card section, is applied to both
        // sections, so the two-card section drops from its capped 168.
        VerticalPosterWidthCoordinator.RecalculateAndApply();

        Assert.Equal(983.0 / 8, wide.ItemSizeWidth, 6);
        Assert.Equal(983.0 / 8, VerticalPosterWidthCoordinator.CurrentUnifiedWidth, 6);
    }
}

/// <summary>
/// HomeViewModel's progress reports and resume positions. The backend is a LoopbackServer that the
/// engine stand-in reaches through EVTAVO_BACKEND_HOST.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public class HomeViewModelTests
{
    /// <summary>
    /// Every backend request gets code 0, so reports are checked only by what they send.
    /// </summary>
    private static LoopbackServer ServeBackend() => new LoopbackServer { Reply = (_, _) => (200, "{\"code\":0}") }.AsBackend();

    /// <summary>
    /// A TV episode of 2400 s, file-1, with tmdb 77, collection col-1, season 1 and episode 2. emby
    /// stays null unless a server item is given.
    /// </summary>
    private static PlayRelatedInfo Played(EmbyRelatedInfo? emby = null) =>
        new(EmMediaType.EmMediaType_TVEPISODE, new NtHelperRecord.Base_File_Info { id = "file-1", total_duration = 2400 }, null,
            "Show S1E2", "77", "col-1", "media-1", 1, 2, false, emby);

    [Fact]
    public async Task ProgressOfALibraryTitleIsSavedAsAWatchRecord()
    {
        using var backend = ServeBackend();

        // Nothing else of the view model is used here; 90 of 2400 s is sent as the watched and
        // total duration.
        await new HomeViewModel(null!).UpdateProgressToServer(Played(), 90, 2400);

        var sent = JObject.Parse(Assert.Single(backend.Requests).Body);
        Assert.Equal("file-1", (string)sent["file_id"]!);
        Assert.Equal(90, (int)sent["watched_duration"]!);
        Assert.Equal(2400, (int)sent["total_duration"]!);
        // media_type is sent as the enum's integer value.
        Assert.Equal((int)EmMediaType.EmMediaType_TVEPISODE, (int)sent["media_type"]!);
        Assert.Equal(("77", "col-1", 1, 2), ((string)sent["tmdb_id"]!, (string)sent["collection_id"]!, (int)sent["season_index"]!, (int)sent["episode_index"]!));
    }

    [Fact]
    public async Task ServerItemWithoutIdIsNotReportedAnywhere()
    {
        using var backend = ServeBackend();
        // An item with no Id on empty credentials is reported neither to the backend nor to a
        // media server.
        var emby = new EmbyRelatedInfo(new NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials(), new EmbyRecord.Item(), "user");

        await new HomeViewModel(null!).UpdateProgressToServer(Played(emby), 90, 2400);
        // Waiting 200 ms gives any report that is not awaited time to arrive, so the empty check
        // cannot pass just by running early.
        await Task.Delay(200);

        Assert.Empty(backend.Requests);
    }

    [Fact]
    public void ResumePositionComesFromTheRecentPlayRow()
    {
        var viewModel = new HomeViewModel(null!);
        // With no recent play section set, the start time is zero.
        Assert.Equal(TimeSpan.Zero, viewModel.GetRecentPlayVideoStartTime("file-1"));

        viewModel.RecentPlayListSectionViewModel = new RecentPlayListSectionViewModel(1);
        viewModel.RecentPlayListSectionViewModel.Images.Add(new RecentPlayImageFileInfo("Show", null, "77",
            new NtHelperRecord.Base_File_Info { id = "file-1", watched_duration = 95, total_duration = 2400 }, "media-1", EmMediaType.EmMediaType_TVEPISODE, 0));

        // The resume position is the watched_duration of the row whose file id matches, here 95 s;
        // an unknown file id gives zero.
        Assert.Equal(TimeSpan.FromSeconds(95), viewModel.GetRecentPlayVideoStartTime("file-1"));
        Assert.Equal(TimeSpan.Zero, viewModel.GetRecentPlayVideoStartTime("file-2"));
    }
}
