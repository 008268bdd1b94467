using Evtavo.Helpers;
using Evtavo.ViewModels;
using Xunit;

namespace Evtavo.Tests;

public class HomeTests
{
    private static FilmImageFileInfo Film(int i) => new($"film {i}", "", $"{i}", "2024", "8.0", new NtHelperRecord.Base_File_Info());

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
        Assert.Equal(16, section.ImagesDisplay.Count);
        Assert.Equal(983.0 / 8, section.ItemSizeWidth, 6);
        Assert.Equal(983.0 / 8 * 182 / 122 + 46, section.ItemSizeHeight, 6);
        Assert.Same(section.Images[15], section.ImagesDisplay[15]);

        // Narrower: 3 columns, and the display list is cut from its end.
        section.DetermineItemSize(500);
        Assert.Equal(6, section.ImagesDisplay.Count);
        Assert.Equal(483.0 / 3, section.ItemSizeWidth, 6);

        // A very narrow page keeps one column.
        section.DetermineItemSize(50);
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
        section.DetermineItemSize(1000.3);
        Assert.Equal(3, section.ImagesDisplay.Count);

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
        Assert.Equal(2, two.ImagesDisplay.Count);
    }

    [Fact]
    public void CategorySection_HasNoRowLimit()
    {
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
        VerticalPosterWidthCoordinator.Clear();
        var wide = Videos(2);
        var narrow = Videos(20);
        wide.DetermineItemSize(1000);
        narrow.DetermineItemSize(1000);

        VerticalPosterWidthCoordinator.RecalculateAndApply();

        Assert.Equal(983.0 / 8, wide.ItemSizeWidth, 6);
        Assert.Equal(983.0 / 8, VerticalPosterWidthCoordinator.CurrentUnifiedWidth, 6);
    }
}
