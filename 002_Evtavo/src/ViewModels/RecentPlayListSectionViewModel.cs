/*
 * Sizes the recently played row and decides how many of Images are shown. DetermineItemSize counts
 * columns itself instead of calling CalcLayout. It stores the capacity in the static
 * MaxImagesDisplayCount and trims or fills ImagesDisplay from the front of Images. It then sets
 * the item width, passes the capacity to OnRecentItemOnlyShowNumChanged, and pushes heights onto
 * each shown RecentPlayImageFileInfo.
 */
using System;
using Evtavo.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Core.Contracts.Services;
using System.Diagnostics.CodeAnalysis;
using Windows.Storage;
using System.Linq;
using Evtavo.Contracts.ViewModels;
using Evtavo.Contracts.Services;
using Evtavo.ViewModels;


namespace Evtavo.ViewModels;

[WinRT.GeneratedBindableCustomProperty]
public partial class RecentPlayListSectionViewModel : HomeSectionViewModel
{
    /// <summary>
    /// Receives columns times MaxRows, the capacity before it is limited to Images.Count. It may be
    /// left null.
    /// </summary>
    public Action<int> OnRecentItemOnlyShowNumChanged { get; set; }
    
    // 最大展示数量（动态计算）
    public static int MaxImagesDisplayCount { get; set; }

    // 最近播放：高度计算常量（只有宽度影响高度计算）
    private static readonly SectionLayoutConfig Config = new(
        HomePageResources.RecentPlayGridViewPadding,
        HomePageResources.DefaultItemHorizonMargin,
        260,   // BaseItemWidth（实际宽度）
        352,   // BaseItemHeight
        2);

    public RecentPlayListSectionViewModel(int allCountText) : base(allCountText)
    {
        _ItemSizeWidth = 260;
        _ItemSizeHeight = 170;
    }

    /// <summary>
    /// Adds to CountText; a negative count lowers it.
    /// </summary>
    public void AddRecentPlayCount(int count)
    {
        CountText += count;
    }

    /// <summary>
    /// Width 260 gives 142 + 28 = 170, the constructor's starting height.
    /// </summary>
    protected override void OnItemSizeWidthChanged(double newWidth)
    {
        // 只有宽度影响高度：高度 = 宽度 * 142/260 + 28
        ItemSizeHeight = newWidth * 142.0 / 260.0 + 28;
    }

    public override void DetermineItemSize(double actualWidth)
    {
        // 窗口宽度没变化时直接返回
        if (Math.Abs(_PageActualWidth - actualWidth) < 0.5) return;
        _PageActualWidth = actualWidth;

        var hMargin = Config.ItemHorizonMargin.Left + Config.ItemHorizonMargin.Right;
        var availableWidth = actualWidth - 17 - Config.GridViewPadding.Left - Config.GridViewPadding.Right;
        var minItemWithMargin = Config.ItemMinWidth + hMargin;
        // Math.Max runs before the cast, so a width too narrow for one item still gives 1 column.
        // For example, 1000 available at 268 per item gives 3 columns.
        var columns = (int)Math.Max(availableWidth / minItemWithMargin, 1);

        // 计算最大展示数量
        MaxImagesDisplayCount = columns * Config.MaxRows;

        // With fewer images than columns, columns drops to the image count, and availableWidth
        // becomes one column more than needed. Two images at 268 give 804, so with margins of 8,
        // finalWidth is (804 - 16) / 2 = 394, then limited to ItemMaxWidth when that is positive.
        if (columns > Images.Count && Images.Count > 0)
        {
            columns = Images.Count;
            availableWidth = minItemWithMargin * (columns + 1);
        }

        var finalWidth = (availableWidth - columns * hMargin) / columns;
        if (Images.Count <= 2 && Config.ItemMaxWidth > 0)
        {
            finalWidth = Math.Min(finalWidth, Config.ItemMaxWidth);
        }

        // 同步控制展示项数量
        var targetCount = Math.Min(columns * Config.MaxRows, Images.Count);
        // With no images, targetCount is 0 and this loop empties ImagesDisplay. Removal always
        // takes from the end.
        while (ImagesDisplay.Count > targetCount && ImagesDisplay.Count > 0)
        {
            ImagesDisplay.RemoveAt(ImagesDisplay.Count - 1);
        }
        while (ImagesDisplay.Count < targetCount)
        {
            // Appending takes Images at the current displayed count, so ImagesDisplay stays the
            // leading slice of Images as long as it started as one.
            var nextIndex = ImagesDisplay.Count;
            if (nextIndex < 0 || nextIndex >= Images.Count)
                break;
            ImagesDisplay.Add(Images[nextIndex]);
        }

        ItemSizeWidth = finalWidth;

        // 告知监听者进行数量调整
        OnRecentItemOnlyShowNumChanged?.Invoke(columns * Config.MaxRows);

        // 更新高度
        foreach (ImageFileInfo image in ImagesDisplay)
        {
            if (image is RecentPlayImageFileInfo recent)
            {
                // This loop reads ItemSizeHeight after the width is set above. Items flagged
                // IsExtendHeight get 18 more, and other ImageFileInfo types are skipped.
                recent.ItemSizeHeight = ItemSizeHeight + (recent.IsExtendHeight ? 18 : 0);
            }
        }
    }
}
