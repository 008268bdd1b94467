/*
 * Holds one Fnos poster row: its title, the Fnos credential and item id it was created with, and
 * the poster size. The constructor sets a starting size of 122 by 228 and registers with
 * VerticalPosterWidthCoordinator. DetermineItemSize runs the base CalcLayout with a 168-high
 * poster config. It reports the width to that coordinator only when CalcLayout returns true.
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
public partial class FnosItemListSectionViewModel : HomeSectionViewModel, IVerticalPosterSection
{
    private string _title;
    /// <summary>
    /// Only Title notifies bindings, through SetProperty. The FnosCredential, ItemId and
    /// LastCalculatedWidth setters only store the value.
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

    // ItemId
    private string _itemId;
    public string ItemId
    {
        get => _itemId;
        set => _itemId = value;
    }
    
    // 上次计算的宽度（用于比较是否发生变化）
    private double _lastCalculatedWidth;
    
    // 高度计算常量（只有宽度影响高度计算）
    private static readonly SectionLayoutConfig Config = new(
        HomePageResources.FnosGridViewPadding,
        HomePageResources.DefaultItemHorizonMargin,
        122,   // BaseItemWidth（实际宽度）
        168,   // BaseItemHeight（海报固定168）
        2);

    public double LastCalculatedWidth
    {
        get => _lastCalculatedWidth;
        set => _lastCalculatedWidth = value;
    }

    public FnosItemListSectionViewModel(string title, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string itemId, int allCountText) : base(allCountText)
    {
        Title = title;
        FnosCredential = credential;
        ItemId = itemId;
        // Setting the backing fields bypasses the setters. The 228 matches the width hook's result
        // for 122 (182 + 46).
        _ItemSizeWidth = 122;
        _ItemSizeHeight = 228;
        
        // 注册到统一宽度协调器
        VerticalPosterWidthCoordinator.Register(this);
    }
    
    /// <summary>
    /// The poster keeps a 182:122 ratio plus a fixed 46. Width 150 gives about 223.8 + 46 ≈ 269.8.
    /// </summary>
    protected override void OnItemSizeWidthChanged(double newWidth)
    {
        // 只有宽度影响高度：高度 = 宽度 * 182/122 + 228 - 182
        ItemSizeHeight = (newWidth * 182.0 / 122.0) + 228 - 182;
    }

    /// <summary>
    /// 接收协调器广播的统一宽度，只应用宽度，不重新计算
    /// </summary>
    public void ApplyUnifiedWidth(double width)
    {
        // A width within 0.5 of the current one, for example 122.4 against 122, is ignored.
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
            VerticalPosterWidthCoordinator.ReportCalculatedWidth(this, ItemSizeWidth);
        }
    }
}
