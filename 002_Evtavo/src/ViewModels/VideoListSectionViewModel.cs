/*
 * Holds the video poster row: its title, a command for the whole section and the poster size. The
 * constructor sets a starting size of 122 by 228 and registers with
 * VerticalPosterWidthCoordinator. DetermineItemSize runs the base CalcLayout with a 168-high
 * poster config and reports the width to that coordinator only when CalcLayout returns true.
 * ApplyUnifiedWidth applies a width from outside, and the width hook derives the height.
 */
using System;
using Evtavo.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Core.Contracts.Services;
using System.Diagnostics.CodeAnalysis;
using Windows.Storage;
using System.Windows.Input;
using Evtavo.Contracts.ViewModels;
using Evtavo.Contracts.Services;
using Evtavo.ViewModels;


namespace Evtavo.ViewModels;

/// <summary>
/// 强类型视频区块 ViewModel
/// </summary>
[WinRT.GeneratedBindableCustomProperty]
public partial class VideoListSectionViewModel : HomeSectionViewModel, IVerticalPosterSection
{
    private string _title;
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }
    
    // 整个 section 的导航命令（用户点击标题时触发）
    private ICommand _navigateCommand;
    /// <summary>
    /// Notifies through SetProperty, so a command assigned after binding still reaches the view.
    /// </summary>
    public ICommand NavigateCommand
    {
        get => _navigateCommand;
        set => SetProperty(ref _navigateCommand, value);
    }

    // 上次计算的宽度（用于比较是否发生变化）
    private double _lastCalculatedWidth;
    
    // 高度计算常量（只有宽度影响高度计算）
    private static readonly SectionLayoutConfig Config = new(
        HomePageResources.VideoGridViewPadding,
        HomePageResources.DefaultItemHorizonMargin,
        122,   // BaseItemWidth（实际宽度）
        168,   // BaseItemHeight（海报固定168）
        2);

    public double LastCalculatedWidth
    {
        get => _lastCalculatedWidth;
        set => _lastCalculatedWidth = value;
    }

    public VideoListSectionViewModel(string title, int allCountText) : base(allCountText)
    {
        Title = title;
        // The backing fields are written directly, bypassing the setters. The 228 equals the width
        // hook's result for 122.
        _ItemSizeWidth = 122;
        _ItemSizeHeight = 228;
        
        // 注册到统一宽度协调器
        VerticalPosterWidthCoordinator.Register(this);
    }

    /// <summary>
    /// Width 150 gives about 223.8 + 46 ≈ 269.8.
    /// </summary>
    protected override void OnItemSizeWidthChanged(double newWidth)
    {
        // 只有宽度影响高度：高度 = 宽度 * 182/122 + 228 - 182
        ItemSizeHeight = newWidth * 182.0 / 122.0 + 228 - 182;
    }

    /// <summary>
    /// 接收协调器广播的统一宽度，只应用宽度，不重新计算
    /// </summary>
    public void ApplyUnifiedWidth(double width)
    {
        // A width within 0.5 of the current one is ignored.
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
