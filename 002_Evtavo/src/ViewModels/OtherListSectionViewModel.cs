/*
 * Sizes the function-area row. Items start at 414 by 98, and DetermineItemSize hands the page
 * width and this class's Config, with its own margin resource, to the base CalcLayout and ignores
 * the result.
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
/// 其他/功能区 ViewModel
/// </summary>
[WinRT.GeneratedBindableCustomProperty]
public partial class OtherListSectionViewModel : HomeSectionViewModel
{
    // 其他区域：尺寸常量（水平列表，高度固定98）
    private static readonly SectionLayoutConfig Config = new(
        HomePageResources.OthersGridViewPadding,
        HomePageResources.DefaultOthersItemHorizonMargin,
        414,   // BaseItemWidth
        0,     // BaseItemHeight（不使用）
        3);

    public OtherListSectionViewModel(int allCountText) : base(allCountText)
    {
        // No width hook is overridden in this class, so it never changes the 98 height itself.
        _ItemSizeWidth = 414;
        _ItemSizeHeight = 98;
    }

    public override void DetermineItemSize(double actualWidth)
    {
        // 使用统一的公式计算
        CalcLayout(actualWidth, Config);
    }
}
