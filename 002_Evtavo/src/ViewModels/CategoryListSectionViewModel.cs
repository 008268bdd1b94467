/*
 * Lays out the horizontal category strip. Items start at 150 by 75, and DetermineItemSize hands
 * the page width and this class's Config to the base CalcLayout and ignores its result. The width
 * hook derives the height from the width. Unlike the poster and media sections, it registers with
 * no width coordinator.
 */
using Evtavo.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Core.Contracts.Services;
using System.Diagnostics.CodeAnalysis;
using Windows.Storage;
using Evtavo.Contracts.ViewModels;
using Evtavo.Contracts.Services;
using Evtavo.ViewModels;


namespace Evtavo.ViewModels;

/// <summary>
/// 强类型分类列表区块
/// </summary>
[WinRT.GeneratedBindableCustomProperty]
public partial class CategoryListSectionViewModel : HomeSectionViewModel
{
    // 分类：尺寸常量（水平列表，高度75）
    private static readonly SectionLayoutConfig Config = new(
        HomePageResources.CategoryGridViewPadding,
        HomePageResources.DefaultItemHorizonMargin,
        150,     // BaseItemWidth
        0,       // BaseItemHeight（不使用）
        int.MaxValue);
    
    public CategoryListSectionViewModel(int allCountText) : base(allCountText)
    {
        _ItemSizeWidth = 150;
        _ItemSizeHeight = 75;
    }
    
    /// <summary>
    /// The height is half the width: 150 gives 75, the constructor's starting height, and 200 gives
    /// 100.
    /// </summary>
    protected override void OnItemSizeWidthChanged(double newWidth)
    {
        // 只有宽度影响高度：高度 = 宽度 * 75/150
        ItemSizeHeight = newWidth * 75 / 150;
    }

    public override void DetermineItemSize(double actualWidth)
    {
        // 使用统一的公式计算
        CalcLayout(actualWidth, Config);
    }
}
