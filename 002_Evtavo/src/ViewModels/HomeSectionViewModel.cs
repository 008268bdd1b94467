using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Helpers;

namespace Evtavo.ViewModels;

/// <summary>
/// Base of the home page sections: all items of a section (Images), the part of them that fits
/// the page (ImagesDisplay), and the tile size worked out from the page width.
/// </summary>
public partial class HomeSectionViewModel : ObservableObject
{
    protected double _ItemSizeWidth;
    protected double _ItemSizeHeight;

    /// <summary>
    /// The page width of the last layout, -1 before the first one.
    /// </summary>
    protected double _PageActualWidth = -1;

    private int countText;

    public HomeSectionViewModel(int allCountText)
    {
        countText = allCountText;
    }

    public ObservableCollection<ImageFileInfo> Images { get; } = new();

    public ObservableCollection<ImageFileInfo> ImagesDisplay { get; } = new();

    /// <summary>
    /// The number of items the section holds on the server.
    /// </summary>
    public int CountText
    {
        get => countText;
        set => SetProperty(ref countText, value);
    }

    public double ItemSizeWidth
    {
        get => _ItemSizeWidth;
        set
        {
            if (SetProperty(ref _ItemSizeWidth, value))
            {
                OnItemSizeWidthChanged(value);
            }
        }
    }

    public double ItemSizeHeight
    {
        get => _ItemSizeHeight;
        set => SetProperty(ref _ItemSizeHeight, value);
    }

    /// <summary>
    /// Sections whose tile height follows the width override this.
    /// </summary>
    protected virtual void OnItemSizeWidthChanged(double newWidth)
    {
    }

    public virtual void DetermineItemSize(double actualWidth)
    {
    }

    /// <summary>
    /// Lays the section out again at this width even if the width did not change, for example
    /// after items were added.
    /// </summary>
    public void ForceRefreshCardWidth(double actualWidth)
    {
        _PageActualWidth = -1;
        DetermineItemSize(actualWidth);
    }

    /// <summary>
    /// Fits as many columns of at least ItemMinWidth (plus margins) as the page width allows, at
    /// least one, shares the width out among them, and shows the first columns x MaxRows items.
    /// With fewer items than columns, the width is shared as if there were one column more, and
    /// one or two items are capped at ItemMaxWidth. Returns false, doing nothing, when the width
    /// is within half a pixel of the last layout's.
    /// </summary>
    protected bool CalcLayout(double actualWidth, SectionLayoutConfig config)
    {
        if (Math.Abs(_PageActualWidth - actualWidth) < 0.5)
        {
            return false;
        }
        _PageActualWidth = actualWidth;

        var hMargin = config.ItemHorizonMargin.Left + config.ItemHorizonMargin.Right;
        // 17 is left for the page's vertical scroll bar, as in the recent-play section.
        var availableWidth = actualWidth - 17 - config.GridViewPadding.Left - config.GridViewPadding.Right;
        var minItemWithMargin = config.ItemMinWidth + hMargin;
        var columns = (int)Math.Max(availableWidth / minItemWithMargin, 1);
        var targetCount = (int)Math.Min((long)columns * config.MaxRows, Images.Count);

        if (columns > Images.Count && Images.Count > 0)
        {
            columns = Images.Count;
            availableWidth = minItemWithMargin * (columns + 1);
        }

        var finalWidth = (availableWidth - columns * hMargin) / columns;
        if (Images.Count <= 2 && config.ItemMaxWidth > 0)
        {
            finalWidth = Math.Min(finalWidth, config.ItemMaxWidth);
        }

        while (ImagesDisplay.Count > targetCount)
        {
            ImagesDisplay.RemoveAt(ImagesDisplay.Count - 1);
        }
        while (ImagesDisplay.Count < targetCount)
        {
            ImagesDisplay.Add(Images[ImagesDisplay.Count]);
        }

        ItemSizeWidth = finalWidth;
        return true;
    }
}
