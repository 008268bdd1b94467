/*
 * Runs the code-behind of a media detail page with two horizontally paged strips: actor avatars
 * and season episodes. The size-changed handlers derive item width and page size from the viewport
 * width, clamp the start index and scroll to it. They then debounce a call to the
 * manipulation-completed handlers, which snap the view to the nearest item and refresh the arrow
 * flags on the view model. The episode strip is windowed: seasonEpisodes holds a growing slice of
 * allSeasonEpisodes, and start indexes are global and turned into list positions through the first
 * loaded item's episodeStartIndex. Item positions are measured from realized list containers by
 * GetItemOffset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;

namespace Evtavo.Views;

/// <summary>
/// Jellyfin 媒体详情页面
/// </summary>
/// <remarks>
/// 主要功能：
/// - 相关演员：横向滚动的演员头像列表，支持左右滑动和点击切换
/// - 剧集管理：季节选择器和剧集列表，支持右键菜单
/// </remarks>
public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// Resolved from the app's service container before InitializeComponent, so bindings to
    /// ViewModel find it already set.
    /// </summary>
    private readonly JellyfinVideoDetailViewModel viewModel;

    public JellyfinVideoDetailViewModel ViewModel
    {
        get => viewModel;
    }

    // 图片文件信息
    private JellyfinImageFileInfo? currentImageFileInfo;
    
    private IReadOnlyDictionary<string, string>? imageTagMap;
    
    // 视频详情（包含演员信息）
    private EmbyRecord.EmbyVideoDetailInfo? videoDetailInfo;
    
    // 季节剧集信息
    private EmbyRecord.EmbyTVSeriesSeasonInfo? tvSeriesSeasonInfo;

    // ==================== 演员列表相关字段 ====================
    private readonly ObservableCollection<JellyfinRelatedActorInfo> relatedActors = [];    // 当前显示的演员列表
    /// <summary>
    /// Index into relatedActors of the leftmost actor shown; the paging buttons, the snap and the
    /// size handler all read and write it.
    /// </summary>
    private int actorStartIndex = 0;  // 当前演员列表的起始索引
    private double actorItemWidth = 0d;  // 演员列表项宽度
    private int actorPageSize = 0;   // 每页显示的演员数量
    private int actorItemCount = 0;   // 演员总数
    private readonly DispatcherQueueTimer actorDebounceTimer;  // 演员列表大小变化防抖计时器
    private int currentSeasonIndex;
    /// <summary>
    /// Gap and minimum width feed the page-size formula in OnActorAvatarGridSizeChanged; the gap is
    /// also added to the item width in GetActorIndexAtOffset.
    /// </summary>
    private readonly int actorItemGap = 16;        // 演员头像网格的间距
    private readonly int actorItemMinWidth = 76;   // 演员头像最小宽度
    private readonly int actorItemMaxWidth = 99;   // 演员头像最大宽度
    private const double actorGridPadding = 4d;

    // ==================== 剧集列表相关字段 ====================
    private readonly ObservableCollection<JellyfinSeasonEpisodeInfo> seasonEpisodes = [];     // 当前显示的剧集列表
    /// <summary>
    /// Global index into allSeasonEpisodes, not into seasonEpisodes; subtract
    /// GetFirstSeasonEpisodeIndex to get a position in episodeListBox.
    /// </summary>
    private int seasonEpisodeStartIndex = 0;  // 当前剧集列表的起始索引
    private double seasonEpisodeItemWidth = 0d;  // 剧集列表项宽度
    /// <summary>
    /// Each entry is built on first access of Value, which only LoadSeasonEpisodes does, so
    /// episodes outside the loaded window are never created.
    /// </summary>
    private readonly IList<Lazy<JellyfinSeasonEpisodeInfo>> allSeasonEpisodes = [];  // 剧集懒加载列表
    private IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> seasonEpisodeInfoItems = [];  // 当前季节的剧集信息
    private int seasonEpisodePageSize = 0;   // 每页显示的剧集数量
    private int seasonEpisodeCount = 0;   // 剧集总数
    private readonly DispatcherQueueTimer episodeDebounceTimer;  // 剧集列表大小变化防抖计时器
    private int currentEpisodeIndex;
    private readonly int seasonEpisodeItemGap = 16;        // 剧集列表的间距
    private readonly int seasonEpisodeItemMinWidth = 168;  // 剧集项最小宽度
    private readonly int seasonEpisodeItemMaxWidth = 230;  // 剧集项最大宽度
    /// <summary>
    /// The same item objects are re-added to the flyout on every opening by
    /// OnSeasonContextMenuOpening.
    /// </summary>
    private IList<ToggleMenuFlyoutItem> seasonMenuItems = [];  // 季节选择菜单项
    private JellyfinSeasonEpisodeInfo? currentSeasonEpisode;

    // ==================== 运行时状态 ====================
    private object? navigationParameter = null;  // 当前刷新信息
    /// <summary>
    /// Kept so OnNavigatedFrom can unsubscribe the exact delegate from the view model.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler? refreshPageHandler;  // 刷新页面事件处理器
    private JellyfinVideoDetailViewModel.UpdateEpisodeTimeProgressEventHandler?
        updateProgressHandler;  // 剧集进度更新事件处理器

    /// <summary>
    /// Thin accessors over the paging fields; the paging code reads and writes state only through
    /// them.
    /// </summary>
    private ObservableCollection<JellyfinRelatedActorInfo> GetRelatedActors() => relatedActors;

    private ObservableCollection<JellyfinSeasonEpisodeInfo> GetSeasonEpisodes() => seasonEpisodes;

    private IList<Lazy<JellyfinSeasonEpisodeInfo>> GetAllSeasonEpisodes() => allSeasonEpisodes;

    private IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> TvEpisodeInfos
    {
        get => seasonEpisodeInfoItems;
        set => seasonEpisodeInfoItems = value;
    }

    private void SetActorStartIndex(int value) => actorStartIndex = value;

    private int GetActorStartIndex() => actorStartIndex;

    private void SetActorItemWidth(double value) => actorItemWidth = value;

    private double GetActorItemWidth() => actorItemWidth;

    private void SetActorPageSize(int value) => actorPageSize = value;

    private int GetActorPageSize() => actorPageSize;

    private void SetActorItemCount(int value) => actorItemCount = value;

    private int GetActorItemCount() => actorItemCount;

    private void SetSeasonEpisodeStartIndex(int value) => seasonEpisodeStartIndex = value;

    private int GetSeasonEpisodeStartIndex() => seasonEpisodeStartIndex;

    private void SetSeasonEpisodeItemWidth(double value) => seasonEpisodeItemWidth = value;

    private double GetSeasonEpisodeItemWidth() => seasonEpisodeItemWidth;

    private void SetSeasonEpisodePageSize(int value) => seasonEpisodePageSize = value;

    private int GetSeasonEpisodePageSize() => seasonEpisodePageSize;

    private void SetSeasonEpisodeCount(int value) => seasonEpisodeCount = value;

    private int GetSeasonEpisodeCount() => seasonEpisodeCount;

    private int GetCurrentSeasonIndex() => currentSeasonIndex;

    private void SetCurrentSeasonIndex(int value) => currentSeasonIndex = value;

    private int GetCurrentEpisodeIndex() => currentEpisodeIndex;

    private void SetCurrentEpisodeIndex(int value) => currentEpisodeIndex = value;
    
    /// <summary>构造函数</summary>
    public JellyfinVideoDetailPage()
    {
        viewModel = App.GetService<JellyfinVideoDetailViewModel>();
        // The timers are created after InitializeComponent from the page's DispatcherQueue, so
        // debounced callbacks run on the UI thread.
        InitializeComponent();

        // 初始化计时器（用于防抖）
        actorDebounceTimer = DispatcherQueue.CreateTimer();
        episodeDebounceTimer = DispatcherQueue.CreateTimer();
        
        // 添加命令资源
        episodeListBox.Resources.Add(
            nameof(this.EpisodeListBoxPlayButtonClickCommand), this.EpisodeListBoxPlayButtonClickCommand);
        // The commands are stored under their property names in the list's resource dictionary, so
        // a lookup by those keys inside the episode list resolves to the page's commands.
        episodeListBox.Resources.Add(
            nameof(this.EpisodeListBoxRightClickCommand), this.EpisodeListBoxRightClickCommand);
    }

    /// <summary>演员列表手势拖动时，按拖动距离滚动演员列表</summary>
    private void OnActorScrollManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        // Drag distance is multiplied by 5 and subtracted, so content follows the finger at five
        // times the gesture distance; the snap to an item happens later, on manipulation
        // completed.
        this.actorScrollViewer.ChangeView(
            this.actorScrollViewer.HorizontalOffset - e.Delta.Translation.X * 5,
            null,
            null
        );
    }
    
    /// <summary>剧集列表手势拖动时，按拖动距离滚动剧集列表</summary>
    private void OnSeasonEpisodeScrollManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        this.episodeScrollViewer.ChangeView(
            this.episodeScrollViewer.HorizontalOffset - e.Delta.Translation.X * 5,
            null,
            null
        );
    }

    /// <summary>
    /// 根据滚动偏移量计算当前起始演员的索引
    /// </summary>
    /// <param name="horizontalOffset">水平滚动偏移量</param>
    private int GetActorIndexAtOffset(double horizontalOffset)
    {
        // Zero or negative offsets map to the first actor.
        if (horizontalOffset <= 0)
        {
            return 0;
        }

        // Starts at the last index so an offset past every item's start picks the last actor; on
        // an empty list this is -1, which the final clamp turns into 0.
        int maxStartIndex = actorListBox.Items.Count - 1;
        for (int i = 1; i < actorListBox.Items.Count; i++)
        {
            double itemStartOffset = i * (GetActorItemWidth() + actorItemGap);
            if (itemStartOffset > horizontalOffset)
            {
                // Picks item i once the offset passes the middle of item i-1. With width 80 and
                // gap 16, item 2 starts at 192 and the threshold is 192-16-40=136, so offset 150
                // gives 2 and offset 120 gives 1.
                maxStartIndex = horizontalOffset > itemStartOffset - actorItemGap - GetActorItemWidth() / 2
                    ? i
                    : i - 1;
                break;
            }
        }

        return maxStartIndex <= 0 ? 0 : maxStartIndex;
    }

    /// <summary>演员列表手势拖动结束时，确定演员列表项显示范围</summary>
    private void OnActorScrollManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // 根据当前拖动位置计算列表左边缘项的索引
        SetActorStartIndex(GetActorIndexAtOffset(actorScrollViewer.HorizontalOffset));
        
        // 滚动到精确位置（确保第一个元素完全显示）
        var horizontalOffset = GetActorStartIndex() == 0
            ? 0
            : GetItemOffset(actorListBox, GetActorStartIndex());
        
        // Uses the measured container offset rather than the arithmetic one, so the leftmost actor
        // lines up exactly with the viewport edge.
        actorScrollViewer.ChangeView(horizontalOffset, null, null);
        
        // 更新左右箭头状态
        UpdateActorNavigationState();
    }

    /// <summary>
    /// 根据滚动偏移量计算当前起始剧集的索引
    /// </summary>
    /// <param name="horizontalOffset">水平滚动偏移量</param>
    private int GetSeasonEpisodeIndexAtOffset(double horizontalOffset)
    {
        if (horizontalOffset <= 0)
        {
            return 0;
        }
        
        int maxStartIndex = episodeListBox.Items.Count - 1;
        for (int i = 1; i < episodeListBox.Items.Count; i++)
        {
            double itemStartOffset = i * (GetSeasonEpisodeItemWidth() + seasonEpisodeItemGap);
            if (itemStartOffset > horizontalOffset)
            {
                // Same half-item rule as GetActorIndexAtOffset, with the episode width and gap.
                maxStartIndex = horizontalOffset > itemStartOffset - seasonEpisodeItemGap - GetSeasonEpisodeItemWidth() / 2
                    ? i
                    : i - 1;
                break;
            }
        }

        return maxStartIndex <= 0 ? 0 : maxStartIndex;
    }

    /// <summary>
    /// 查找离指定偏移量最近的容器索引
    /// </summary>
    private int FindNearestItemIndex(ListBox listBox, double offset, int startIndex)
    {
        // startIndex is a position in listBox, not a global episode index; the search walks from
        // it to the nearest item edge in the scroll direction.
        if (offset <= 0)
        {
            return 0;
        }
        
        var prevOffset = GetItemOffset(listBox, startIndex);
        int index = startIndex;
        // Walks right until an item starts beyond the offset, then keeps whichever of it and the
        // previous item is closer. With offsets 0, 184, 368, start 0 and offset 250: 368-250=118
        // exceeds 250-184=66, so index 1 is returned.
        if (offset > prevOffset) // 向右滚动
        {
            index++;
            while (index < listBox.Items.Count)
            {
                var currOffset = GetItemOffset(listBox, index);
                if (currOffset > offset)
                {
                    if (currOffset - offset > offset - prevOffset)
                    {
                        index--;
                    }
                    
                    break;
                }

                prevOffset = currOffset;
                index++;
            }

            // When the walk runs past the end, the last item is returned.
            index = index >= listBox.Items.Count ? (index - 1) : index;
            return index;
        }
        else // 向左滚动
        {
            // On the first pass currOffset equals prevOffset, which is at least offset here, so
            // the loop always steps left before it can stop.
            while (index >= 0)
            {
                var currOffset = GetItemOffset(listBox, index);
                if (currOffset < offset)
                {
                    // Steps back to the right neighbour when the right edge is closer to the
                    // offset than the left one.
                    if (offset - currOffset > prevOffset - offset)
                    {
                        index++;
                    }
                    
                    break;
                }

                prevOffset = currOffset;
                index--;
            }
        }
        
        // Walking left past index 0 ends at -1, so it is clamped to the first item.
        index = index < 0 ? 0 : index;
        return index;
    }

    /// <summary>当前已显示剧集中第一项的全局索引</summary>
    private int GetFirstSeasonEpisodeIndex()
    {
        // With nothing loaded, 0 is returned, so a global index is used directly as a list
        // position.
        if (GetSeasonEpisodes().Count <= 0)
        {
            return 0;
        }

        // Each loaded episode carries its global position, so this turns list positions into
        // global indexes and back.
        return GetSeasonEpisodes()[0].episodeStartIndex;
    }

    /// <summary>指定全局索引的剧集在当前列表中的水平偏移量</summary>
    private double GetSeasonEpisodeOffset(int index)
    {
        // Converts a global index into a list position before measuring, because front inserts in
        // LoadSeasonEpisodes shift every list position.
        return GetItemOffset(episodeListBox, index - GetFirstSeasonEpisodeIndex());
    }

    /// <summary>对剧集进行遍历，找到剧集列表要显示的范围</summary>
    private void LoadSeasonEpisodes(int start, int count)
    {
        int totalCount = this.allSeasonEpisodes.Count;
        if (totalCount == 0) return;

        // 计算范围
        int rangeStart = Math.Max(0, start);
        // The range is clipped to the episode count. With 20 episodes, start 5 and count 8, the
        // range is 5 to 12 inclusive.
        int rangeEnd = Math.Min(totalCount, start + count);
        // A start at or past the end, or a non-positive count, loads nothing.
        if (rangeStart >= rangeEnd) return;

        // 检查交集
        if (this.seasonEpisodes.Count == 0)
        {
            for (var i = rangeStart; i < rangeEnd; i++)
            {
                this.seasonEpisodes.Add(this.allSeasonEpisodes[i].Value);
            }
        }
        else
        {
            // The loaded slice is assumed contiguous, so only its first and last global indexes
            // are needed to extend it. If it holds 7 to 10 and the range is 5 to 12, then 6 and 5
            // are inserted at the front and 11 and 12 appended.
            var firstIndex = this.seasonEpisodes[0].episodeStartIndex;
            var lastIndex = this.seasonEpisodes[^1].episodeStartIndex;
            
            // Inserted in descending order at position 0, so the slice stays in ascending global
            // order.
            for (var i = firstIndex - 1; i >= rangeStart; i--)
            {
                this.seasonEpisodes.Insert(
                    0, this.allSeasonEpisodes[i].Value);
            }

            for (var i = lastIndex + 1; i < rangeEnd; i++)
            {
                this.seasonEpisodes.Add(this.allSeasonEpisodes[i].Value);
            }
        }
        
        // Items loaded before the last size change may carry an older width, so every loaded item
        // is brought in line with the current width, not just the newly added ones.
        foreach (var item in this.seasonEpisodes)
        {
            if (item.SeasonEpisodeGridWidth != GetSeasonEpisodeItemWidth())
            {
                item.SeasonEpisodeGridWidth = GetSeasonEpisodeItemWidth();
            }
        }
    }

    /// <summary>剧集列表手势拖动结束时，确定剧集列表项显示范围</summary>
    private void OnSeasonEpisodeScrollManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // 根据当前拖动位置计算列表左边缘项的索引
        int index = FindNearestItemIndex(episodeListBox, episodeScrollViewer.HorizontalOffset, GetSeasonEpisodeStartIndex() - GetFirstSeasonEpisodeIndex());
        // The nearest list position is found relative to the old start's list position, then
        // converted back to a global index.
        SetSeasonEpisodeStartIndex(index + GetFirstSeasonEpisodeIndex());

        // 调整项显示范围
        LoadSeasonEpisodes(GetSeasonEpisodeStartIndex(), 2 * GetSeasonEpisodePageSize());

        // 滚动到精确位置（确保第一个元素完全显示）
        var targetOffset = GetSeasonEpisodeOffset(GetSeasonEpisodeStartIndex());
        // Measured after loading, because inserts at the front change which list position the
        // start index maps to.
        this.episodeScrollViewer.ChangeView(targetOffset, null, null);

        // 更新左右箭头状态
        UpdateSeasonEpisodeNavigationState();
    }

    /// <summary>页面从当前页面导航走时触发，用于清理资源</summary>
    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // 取消注册刷新页面事件
        if (refreshPageHandler is not null)
        {
            // Unsubscribing stops the view model from calling back into a page that has been left;
            // clearing the field keeps a later navigation from removing it twice.
            ViewModel.RefreshPageHandler -= refreshPageHandler;
            refreshPageHandler = null;
        }
        
        // 取消注册更新剧集进度事件
        if (updateProgressHandler is not null)
        {
            ViewModel.UpdateEpisodeTimeProgressHandler -= updateProgressHandler;
            updateProgressHandler = null;
        }
        
        base.OnNavigatedFrom(e);
    }

    /// <summary>页面加载事件</summary>
    private async void OnPageLoaded(object sender, RoutedEventArgs e)
    {
        // 首次加载数据
        await LoadDetailAsync();
    }

    /// <summary>重试按钮点击事件</summary>
    public void OnRetryGetVideoDetailInfo(object sender)
    {
        // 重试时需要传递 navigationParameter 以避免数据丢失
        ShellPage.ShellNavigateToPage(sender,
            typeof(Evtavo.ViewModels.JellyfinVideoDetailViewModel).FullName,
            navigationParameter, false);
    }

    /// <summary>演员列表上一页按钮点击事件</summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnActorPrevClick(object sender, RoutedEventArgs e)
    {
        // Moves back one page, clamping at the first actor.
        if (GetActorStartIndex() - GetActorPageSize() <= 0)
        {
            SetActorStartIndex(0);
        }
        else
        {
            SetActorStartIndex(
                GetActorStartIndex() - GetActorPageSize());
        }
        
        var horizontalOffset = GetActorStartIndex() == 0
            ? 0
            : GetItemOffset(actorListBox, GetActorStartIndex());

        actorScrollViewer.ChangeView(
            horizontalOffset,
            null,
            null
        );
        
        UpdateActorNavigationState();
    }

    /// <summary>演员列表下一页按钮点击事件</summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnActorNextClick(object sender, RoutedEventArgs e)
    {
        // If a full page after the next would run past the end, jumps to the last full page. With
        // 12 actors and a page of 5, start 0 goes to 5, and start 5 goes to 12-5=7, showing actors
        // 7 to 11.
        if (GetActorStartIndex() + GetActorPageSize() * 2 >= GetActorItemCount())
        {
            SetActorStartIndex(GetActorItemCount() - GetActorPageSize());
        }
        else
        {
            SetActorStartIndex(
                GetActorStartIndex() + GetActorPageSize());
        }

        var horizontalOffset = GetActorStartIndex() == 0
            ? 0
            : GetItemOffset(actorListBox, GetActorStartIndex());

        actorScrollViewer.ChangeView(
            horizontalOffset,
            null,
            null
        );
        
        UpdateActorNavigationState();
    }

    /// <summary>
    /// 获取指定索引的容器相对第一个容器的水平偏移量
    /// </summary>
    private double GetItemOffset(ListBox listBox, int index)
    {
        double offset = 0d;
        // An empty list, a negative index or an item past the end returns 0.
        if (listBox.Items.Count == 0 || index < 0 || index >= listBox.Items.Count)
        {
            return offset;
        }

        var firstPoint = new Point(0, 0);
        if (listBox.ContainerFromItem(listBox.Items[0]) is ListBoxItem firstContainer)
        {
            // Both points are mapped into the root content's coordinates, so their difference
            // cancels wherever the list sits on the page.
            firstPoint = firstContainer.TransformToVisual(firstContainer.XamlRoot.Content).TransformPoint(new Point(0, 0));
        }

        if (listBox.ContainerFromItem(listBox.Items[index]) is ListBoxItem targetContainer)
        {
            var targetPoint = targetContainer.TransformToVisual(targetContainer.XamlRoot.Content).TransformPoint(new Point(0, 0));
            offset = targetPoint.X - firstPoint.X;
        }

        return offset;
    }

    /// <summary>
    /// 左右两边箭头按钮状态更新
    /// </summary>
    private void UpdateActorNavigationState()
    {
        // Left is enabled away from the first actor; right is enabled while the current page ends
        // before the last actor.
        ViewModel.IsCanLeftSwichActorAvatarList = GetActorStartIndex() != 0;
        ViewModel.IsCanRightSwichActorAvatarList = 
            GetActorStartIndex() + GetActorPageSize() < 
            this.relatedActors.Count;
        
        // 保持主要显示控制标志与左右箭头独立
        ViewModel.IsShowLeftRightSwichActorAvatarList = ViewModel.IsCanLeftSwichActorAvatarList || ViewModel.IsCanRightSwichActorAvatarList;
    }
    
    /// <summary>
    /// 左右两边箭头按钮状态更新
    /// </summary>
    private void UpdateSeasonEpisodeNavigationState()
    {
        // Compared with allSeasonEpisodes, not the loaded slice, so the right arrow reflects the
        // whole season.
        ViewModel.IsCanLeftSwichSeasonEpisodeList = GetSeasonEpisodeStartIndex() != 0;
        ViewModel.IsCanRightSwichSeasonEpisodeList = 
            GetSeasonEpisodeStartIndex() + GetSeasonEpisodePageSize() < 
            this.allSeasonEpisodes.Count;
        
        // 保持主要显示控制标志与左右箭头独立
        ViewModel.IsShowLeftRightSwichSeasonEpisodeList = ViewModel.IsCanLeftSwichSeasonEpisodeList || ViewModel.IsCanRightSwichSeasonEpisodeList;
    }

    /// <summary>季节选择菜单打开时，填充季节菜单项并勾选当前季节</summary>
    public void OnSeasonContextMenuOpening(object sender, object e)
    {
        var menuFlyout = sender as MenuFlyout;
        // Cleared first because the same item objects are added back on every opening.
        menuFlyout!.Items.Clear();
        foreach (var menuItem in seasonMenuItems)
        {
            menuItem.IsChecked = false;
            // Only the item whose text matches the current season text is checked; all the others
            // are unchecked first.
            if (menuItem.Text == ViewModel.CurrentSeasonText)
            {
                menuItem.IsChecked = true;
            }

            menuFlyout.Items.Add(menuItem);
        }
    }
    
    /// <summary>选择器容器大小发生变化</summary>
    public void OnActorAvatarGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        try
        {
            // Set before the early returns, so the view model gets the page width even when there
            // are no actors.
            ViewModel.PageActualWidth = ActualWidth;
            var totalCount = relatedActors.Count;
            if (totalCount == 0) return;

            // 获取容器实际尺寸
            var containerWidth = this.actorScrollViewer?.ViewportWidth ?? 0;
            if (containerWidth <= 0) return;

            const double mFrameWidth = 4;
            // 计算单项尺寸及间距
            double spacing = this.actorItemGap;
            double itemWidth = this.actorItemMinWidth;

            // 计算容器能容纳的项数
            int numContainers = (int)((containerWidth + spacing) / (itemWidth + spacing));
            // numContainers is floor((viewport + gap) / (min width + gap)). A 500-pixel viewport
            // gives floor(516 / 92) = 5.
            if (numContainers <= 0) return;

            // 更新每个项的尺寸
            double availableWidth = containerWidth - mFrameWidth - ((numContainers - 1) * spacing);
            // The fixed 4-pixel frame and the four gaps between five items are removed first: (500
            // - 4 - 64) / 5 = 86.4 pixels per actor.
            double calculatedWidth = availableWidth / numContainers;
            
            // 动态刷新演员列表项可用宽度
            SetActorItemCount(totalCount);
            SetActorItemWidth(calculatedWidth);
            foreach (var item in relatedActors)
            {
                item.ActorAvatarGridWidth = calculatedWidth;
            }
            
            if (totalCount <= numContainers)
            {
                // 全部项可见
                SetActorPageSize(totalCount);
                SetActorStartIndex(0);
            }
            else
            {
                // 仅显示部分项
                SetActorPageSize(numContainers);
                // 如果起始位置太靠后，调整起始索引
                int maxStartIndex = totalCount - numContainers;
                // Keeps the last page full after a widening, so no empty space shows on the right.
                if (GetActorStartIndex() > maxStartIndex)
                {
                    SetActorStartIndex(maxStartIndex);
                }

                // 滚动到选定演员位置
                double scrollOffset = GetActorStartIndex() * (calculatedWidth + spacing);
                // The scroll offset is computed from the new width without measuring containers;
                // the debounced snap then corrects it from real container positions.
                actorScrollViewer!.ScrollToHorizontalOffset(scrollOffset);
                
                // While resizing continues, each size change restarts the 150 ms timer, so the
                // snap runs once on the trailing edge; the handler ignores its sender and
                // arguments, so nulls are passed.
                DispatcherQueueTimerExtensions.Debounce(
                    this.actorDebounceTimer,
                    () =>
                    {
                        OnActorScrollManipulationCompleted(null!, null!);
                    },
                    TimeSpan.FromMilliseconds(150),
                    false);
            }

            UpdateActorNavigationState();
        }
        catch(Exception e)
        {
            // Resize errors are logged and swallowed so layout changes do not bring the page down.
            Evtavo.Services.LogService.Log(
                $"演员列表大小变化出错: {e.Message}",
                nameof(JellyfinVideoDetailPage) + "-演员列表", Environment.MachineName, 1020);
        }
    }
    
    /// <summary>选择器容器大小发生变化</summary>
    public void OnEpisodeGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        try
        {
            ViewModel.PageActualWidth = ActualWidth;
            var totalCount = allSeasonEpisodes.Count;
            if (totalCount == 0) return;

            // 获取容器实际尺寸
            var containerWidth = this.episodeScrollViewer?.ViewportWidth ?? 0;
            if (containerWidth <= 0) return;

            // 计算单项尺寸及间距
            double spacing = this.seasonEpisodeItemGap;
            double itemWidth = this.seasonEpisodeItemMinWidth;

            // 计算容器能容纳的项数
            int numContainers = (int)(containerWidth / (itemWidth + spacing));
            
            if (numContainers <= 0) return;

            // 更新每个项的尺寸
            double availableWidth = containerWidth - (numContainers * spacing);
            // (800 - 4*16) / 4 = 184 pixels per episode.
            double calculatedWidth = availableWidth / numContainers;
            
            // 动态刷新剧集列表项可用宽度
            SetSeasonEpisodeCount(totalCount);
            SetSeasonEpisodeItemWidth(calculatedWidth);

            if (totalCount <= numContainers)
            {
                // 全部项可见
                SetSeasonEpisodePageSize(totalCount);
                SetSeasonEpisodeStartIndex(0);
                // Everything fits, so the whole season is loaded.
                LoadSeasonEpisodes(GetSeasonEpisodeStartIndex(), totalCount);
            }
            else
            {
                // 仅显示部分项+预渲染
                SetSeasonEpisodePageSize(numContainers);
                int maxStartIndex = totalCount - numContainers;
                if (GetSeasonEpisodeStartIndex() > maxStartIndex)
                {
                    SetSeasonEpisodeStartIndex(maxStartIndex);
                }
                
                // Keeps the stored start non-negative before it becomes a range start and a list
                // lookup.
                if (GetSeasonEpisodeStartIndex() < 0) { SetSeasonEpisodeStartIndex(0); }

                // The page after the visible one is loaded as well, then the start item is
                // measured and scrolled to.
                LoadSeasonEpisodes(GetSeasonEpisodeStartIndex(), 2 * GetSeasonEpisodePageSize());
                // 滚动到选定位置
                var targetOffset = GetSeasonEpisodeOffset(GetSeasonEpisodeStartIndex());
                episodeScrollViewer!.ScrollToHorizontalOffset(targetOffset);
                
                // 防抖计时器
                DispatcherQueueTimerExtensions.Debounce(
                    this.episodeDebounceTimer,
                    () =>
                    {
                        // Same trailing debounce as the actor list, snapping to the nearest loaded
                        // episode once resizing stops.
                        OnSeasonEpisodeScrollManipulationCompleted(null!, null!);
                    },
                    TimeSpan.FromMilliseconds(150),
                    false);
            }
            
            UpdateSeasonEpisodeNavigationState();
        }
        catch(Exception e)
        {
            Evtavo.Services.LogService.Log(
                $"剧集列表大小变化出错: {e.Message}",
                nameof(JellyfinVideoDetailPage) + "-剧集列表", Environment.MachineName, 1085);
        }
    }
}
