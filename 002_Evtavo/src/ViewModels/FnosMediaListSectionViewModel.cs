/*
 * Holds one Fnos landscape-media row: its title, the Fnos credential and the card size. The
 * constructor sets a starting size of 260 by 170 and registers with
 * HorizontalMediaWidthCoordinator. DetermineItemSize runs the base CalcLayout with a 260-wide
 * config and reports the width to that coordinator only when CalcLayout returns true.
 * ApplyUnifiedWidth applies a width from outside, and the width hook derives the height.
 */
using System;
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
/// Fnos 电影/电视列表区块
/// </summary>
[WinRT.GeneratedBindableCustomProperty]
public partial class FnosMediaListSectionViewModel : HomeSectionViewModel, IHorizontalMediaSection
{
    private string _title;
    /// <summary>
    /// Title notifies bindings through SetProperty. FnosCredential and LastCalculatedWidth only
    /// store the value.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    // Fnos 凭证
    private NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials _fnosCredential;
    public NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials FnosCredential
    {
        get => _fnosCredential;
        set => _fnosCredential = value;
    }
    
    // 上次计算的宽度（用于比较是否发生变化）
    private double _lastCalculatedWidth;
    
    // 高度计算常量（只有宽度影响高度计算）
    private static readonly SectionLayoutConfig Config = new(
        HomePageResources.FnosMediaGridViewPadding,
        HomePageResources.DefaultItemHorizonMargin,
        260,   // BaseItemWidth（实际宽度）
        352,   // BaseItemHeight
        2);

    public double LastCalculatedWidth
    {
        get => _lastCalculatedWidth;
        set => _lastCalculatedWidth = value;
    }

    public FnosMediaListSectionViewModel(string title, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, int allCountText) : base(allCountText)
    {
        Title = title;
        FnosCredential = credential;
        // The backing fields are written directly, so no setter or width hook runs here.
        _ItemSizeWidth = 260;
        _ItemSizeHeight = 170;
        
        // 注册到统一宽度协调器
        HorizontalMediaWidthCoordinator.Register(this);
    }
    
    /// <summary>
    /// The image part keeps 142/260 of the width, and a fixed 46 is added. Width 260 gives 142 + 46
    /// = 188.
    /// </summary>
    protected override void OnItemSizeWidthChanged(double newWidth)
    {
        // 只有宽度影响高度：高度 = 宽度 * 142/260 + 28 + 18
        ItemSizeHeight = newWidth * 142.0 / 260.0 + 28 + 18;
    }

    /// <summary>
    /// 接收协调器广播的统一宽度，只应用宽度，不重新计算
    /// </summary>
    public void ApplyUnifiedWidth(double width)
    {
        // Differences of 0.5 or less are ignored, so a near-identical shared width leaves
        // ItemSizeWidth untouched.
        if (Math.Abs(ItemSizeWidth - width) > 0.5)
        {
            ItemSizeWidth = width;
        }
    }

    public override void DetermineItemSize(double actualWidth)
    {
        // 使用统一的公式计算 + 协调器处理
        if (CalcLayout(actualWidth, Config))
        {
            HorizontalMediaWidthCoordinator.ReportCalculatedWidth(this, ItemSizeWidth);
        }
    }
}
