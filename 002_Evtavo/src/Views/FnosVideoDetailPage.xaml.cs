/*
 * Lays out two horizontally scrolling strips, one of cast avatars and one of season episodes,
 * sizing every card so a whole number of cards fills the viewport and snapping the scroll position
 * to a card edge. The size-changed handlers work out how many cards fit in a row and how wide each
 * card is, and clamp the leading index; they then scroll and schedule a debounced re-alignment
 * using measured container positions. Episodes are held as Lazy entries in lazyEpisodeItems, and
 * LoadEpisodes grows the bound episodeItems window around a global index. Because of that window,
 * global indexes are turned into local ones through the first loaded item's episodeStartIndex.
 * Actor arrow clicks and drag completion move the leading index and then refresh the view model's
 * arrow flags.
 */
using CommunityToolkit.WinUI;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Sentry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using DispatcherQueueTimer = Microsoft.UI.Dispatching.DispatcherQueueTimer;
using StringPool = Resources.StringPool;

namespace Evtavo.Views;

public sealed partial class FnosVideoDetailPage : Page
{
    public FnosVideoDetailPage()
    {
        // Resolved before InitializeComponent so that ViewModel is already non-null while the XAML
        // tree is built.
        detailViewModel = App.GetService<FnosVideoDetailViewModel>();
        InitializeComponent();

        // Both timers come from the page's own DispatcherQueue, so their debounced callbacks run
        // on the UI thread; each size-changed handler has its own timer, so actor and episode
        // resizes do not cancel each other.
        actorResizeTimer = DispatcherQueue.CreateTimer();
        episodeResizeTimer = DispatcherQueue.CreateTimer();

        // 在 XAML 加载后注入命令
        ((FrameworkElement)episodeListBox).Resources.Add(StringPool.mz(),
            EpisodeListBoxPlayButtonClickCommand);
        ((FrameworkElement)episodeListBox).Resources.Add(StringPool.NA(),
            EpisodeListBoxRightClickCommand);
    }

    private readonly FnosVideoDetailViewModel detailViewModel;

    public FnosVideoDetailViewModel ViewModel => detailViewModel;

    #region 页面数据相关变量

    private FnosImageFileInfo imageFileInfo;
    private IReadOnlyDictionary<string, string> localizedStrings;
    private EmbyVideoDetailInfo videoDetailInfo;
    private EmbyTVSeriesSeasonInfo seasonInfo;
    private FnosSeasonEpisodeInfo currentSeason;
    /// <summary>
    /// Kept so OnRetryGetVideoDetailInfo can navigate again with the same parameter.
    /// </summary>
    private object navigationParameter;
    /// <summary>
    /// The exact delegate instances are stored because unsubscribing in OnNavigatedFrom needs the
    /// same instance that was added.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler refreshPageHandler;
    private FnosVideoDetailViewModel.UpdateEpisodeTimeProgressEventHandler episodeProgressHandler;

    #endregion

    #region ActorAvatarListBox相关变量

    // 滚动条滑块外侧间距（预留给滚动条的空间）
    private const double listPadding = 4d;

    // 演职人员头像列表
    private readonly ObservableCollection<FnosRelatedActorInfo> actorItems = [];

    // 演职人员头像列表每列间距为16
    private readonly int actorItemGap = 16;
    // 演职人员头像固定大小
    private readonly int actorItemBaseWidth = 76;
    private readonly int actorItemPadding = 99;
    // 演职人员头像列表偏移索引
    private int actorIndex;
    // 演职人员头像实际宽度
    private double actorItemWidth;
    // 一行可以显示演职人员头像数量
    private int actorPageSize;
    // 演职人员总数
    private int actorCount;
    private int currentSeasonIndex;

    // 使用简单的计时器实现防抖
    private readonly DispatcherQueueTimer actorResizeTimer;

    #endregion

    #region SeasonEpisodeListBox相关变量

    // 季集列表每列间距为16
    private readonly int episodeItemGap = 16;
    // 季集固定大小
    private readonly int episodeItemBaseWidth = 168;
    private readonly int episodeCardHeight = 230;
    // 季集列表偏移索引（全局）
    private int episodeIndex;
    // 季集实际宽度
    private double episodeItemWidth;
    // 一行可以显示季集数量
    private int episodePageSize;
    // 季集总数
    private int episodeCount;
    private int currentEpisodeIndex;

    // 所有集对象化结果集合
    private readonly IList<System.Lazy<FnosSeasonEpisodeInfo>> lazyEpisodeItems = new List<System.Lazy<FnosSeasonEpisodeInfo>>();
    // 动态加载的局部集合
    private readonly ObservableCollection<FnosSeasonEpisodeInfo> episodeItems = [];
    // 集数信息集合
    private IList<EmbyTVSeriesEpisodeInfo> episodeInfoList = new List<EmbyTVSeriesEpisodeInfo>();
    // 使用简单的计时器实现防抖
    private readonly DispatcherQueueTimer episodeResizeTimer;

    #endregion

    #region StackPanel菜单项相关变量

    /// <summary>
    /// The same item instances are re-added every time the season flyout opens; only their checked
    /// state changes.
    /// </summary>
    private IList<ToggleMenuFlyoutItem> seasonMenuItems = new List<ToggleMenuFlyoutItem>();
    #endregion

    #region 访问器

    /// <summary>
    /// These accessors are plain pass-throughs with no clamping or validation, so callers must keep
    /// indexes within range themselves.
    /// </summary>
    private ObservableCollection<FnosRelatedActorInfo> GetActorItems()
    {
        return actorItems;
    }

    private ObservableCollection<FnosSeasonEpisodeInfo> GetEpisodeItems()
    {
        return episodeItems;
    }

    private IList<System.Lazy<FnosSeasonEpisodeInfo>> GetLazyEpisodes()
    {
        return lazyEpisodeItems;
    }

    /// <summary>
    /// The setter swaps the whole list reference and does not copy it.
    /// </summary>
    private IList<EmbyTVSeriesEpisodeInfo> SeasonEpisodeInfos
    {
        get => episodeInfoList;
        set => episodeInfoList = value;
    }

    private void SetActorIndex(int value) => actorIndex = value;

    private int GetActorIndex() => actorIndex;

    private void SetActorItemWidth(double value) => actorItemWidth = value;

    private double GetActorItemWidth() => actorItemWidth;

    private void SetActorPageSize(int value) => actorPageSize = value;

    private int GetActorPageSize() => actorPageSize;

    private void SetActorCount(int value) => actorCount = value;

    private int GetActorCount() => actorCount;

    private void SetEpisodeIndex(int value) => episodeIndex = value;

    private int GetEpisodeIndex() => episodeIndex;

    private void SetEpisodeItemWidth(double value) => episodeItemWidth = value;

    private double GetEpisodeItemWidth() => episodeItemWidth;

    private void SetEpisodePageSize(int value) => episodePageSize = value;

    private int GetEpisodePageSize() => episodePageSize;

    private void SetEpisodeCount(int value) => episodeCount = value;

    private int GetEpisodeCount() => episodeCount;

    private int GetCurrentSeasonIndex() => currentSeasonIndex;

    private void SetCurrentSeasonIndex(int value) => currentSeasonIndex = value;

    private int GetCurrentEpisodeIndex() => currentEpisodeIndex;

    private void SetCurrentEpisodeIndex(int value) => currentEpisodeIndex = value;

    #endregion

    #region 演职人员头像列表相关逻辑

    /// <summary>
    /// 演职人员头像视图水平滚动
    /// </summary>
    /// <param name="sender">视图对象</param>
    /// <param name="e">水平事件</param>
    private void OnActorScrollManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        // A drag's translation is multiplied by 5 and subtracted, so content follows the finger:
        // dragging 10 px to the right lowers the offset by 50 and reveals earlier avatars.
        actorScrollViewer.ChangeView(actorScrollViewer.HorizontalOffset - (e.Delta.Translation.X * 5), null, null);
    }

    /// <summary>
    /// 季集列表滚动事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnEpisodeScrollManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        // Same amplified drag mapping as the actor strip, applied to the episode scroller.
        episodeScrollViewer.ChangeView(episodeScrollViewer.HorizontalOffset - (e.Delta.Translation.X * 5), null, null);
    }

    /// <summary>
    /// 基于当前用户滚动位置获取用户当前演职人员偏移量
    /// </summary>
    /// <param name="targetOffsetX">用户看到的演职人员列表偏移量</param>
    /// <returns>当前可以偏移显示的演职人员偏移量</returns>
    private int GetActorIndexAtOffset(double targetOffsetX)
    {
        // Cards are assumed to start at i * (width + gap); a zero or negative offset is the start
        // of the strip.
        if (targetOffsetX <= 0) return 0; // 最左边

        // 找到当前横向实际偏移-视图显示坐标所代表的index
        int finalLeftOffsetIndex = actorListBox.Items.Count - 1;// 默认是最后时index；
        // Starts at 1 because offset 0 was handled above; the first boundary past the offset picks
        // card i or i-1 depending on whether the offset passed the midpoint of card i-1 (boundary
        // - gap - width/2). Example with width 100 and gap 16: offset 170 passes midpoint 166,
        // giving 2; offset 150 gives 1.
        for (int i = 1; i < actorListBox.Items.Count; i++)
        {
            double thresholdPosition = i * (GetActorItemWidth() + actorItemGap);
            if (thresholdPosition > targetOffsetX)
            {
                finalLeftOffsetIndex = targetOffsetX > (thresholdPosition - actorItemGap - (GetActorItemWidth() / 2)) ? i : i - 1;
                break;
            }
        }

        // An empty list leaves the default at -1, which is clamped to 0 here.
        return finalLeftOffsetIndex <= 0 ? 0 : finalLeftOffsetIndex;
    }

    /// <summary>
    /// 演职人员头像滚动结束后对齐到最近的头像
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnActorScrollManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        SetActorIndex(GetActorIndexAtOffset(actorScrollViewer.HorizontalOffset));
        var targetLeftX = GetActorIndex() == 0 ? 0 : GetItemOffset(actorListBox, GetActorIndex());
        actorScrollViewer.ChangeView(targetLeftX, null, null);
        UpdateActorNavigationState();
    }

    /// <summary>
    /// 季集列表当前偏移索引
    /// </summary>
    /// <param name="targetOffsetX"></param>
    /// <returns></returns>
    private int GetEpisodeIndexAtOffset(double targetOffsetX)
    {
        // Same midpoint rule with episode sizes; the index it returns is relative to the loaded
        // window, not global.
        if (targetOffsetX <= 0) return 0; // 最左边

        // 找到当前横向实际偏移-视图显示坐标所代表的index
        int finalLeftOffsetIndex = episodeListBox.Items.Count - 1;// 默认是最后时index；
        for (int i = 1; i < episodeListBox.Items.Count; i++)
        {
            double thresholdPosition = i * (GetEpisodeItemWidth() + episodeItemGap);
            if (thresholdPosition > targetOffsetX)
            {
                finalLeftOffsetIndex = targetOffsetX > (thresholdPosition - episodeItemGap - (GetEpisodeItemWidth() / 2)) ? i : i - 1;
                break;
            }
        }

        return finalLeftOffsetIndex <= 0 ? 0 : finalLeftOffsetIndex;
    }

    /// <summary>
    /// 从指定索引开始查找离偏移量最近的列表项
    /// </summary>
    /// <param name="list">列表</param>
    /// <param name="targetOffsetX">目标偏移量</param>
    /// <param name="startIndex">起始局部索引</param>
    /// <returns>最近的局部索引</returns>
    private int FindNearestItemIndex(ListBox list, double targetOffsetX, int startIndex)
    {
        // Works from measured container positions rather than arithmetic, walking right or left
        // from startIndex to the first item that crosses the target and keeping whichever of the
        // two neighbours is closer.
        if (targetOffsetX <= 0) return 0;

        double previousX = GetItemOffset(list, startIndex);
        int index = startIndex;
        if (targetOffsetX > previousX)
        {
            // 向右查找
            index++;
            for (; index < list.Items.Count; index++)
            {
                double currentX = GetItemOffset(list, index);
                if (currentX > targetOffsetX)
                {
                    // Example with positions 0, 184, 368 and target 300: item 2 is 68 away and
                    // item 1 is 116 away, so index 2 is kept.
                    if (currentX - targetOffsetX > targetOffsetX - previousX)
                    {
                        index--;
                    }
                    break;
                }
                previousX = currentX;
            }
            // If no item passed the target, the loop stops at Count, so step back to the last
            // item.
            return index >= list.Items.Count ? index - 1 : index;
        }

        // 向左查找
        while (index >= 0)
        {
            // The left walk stops at the first item lying before the target, then steps back right
            // if the previously visited item was nearer.
            double currentX = GetItemOffset(list, index);
            if (currentX < targetOffsetX)
            {
                if (targetOffsetX - currentX > previousX - targetOffsetX)
                {
                    index++;
                }
                break;
            }
            previousX = currentX;
            index--;
        }
        // Walking past item 0 leaves -1, which is clamped to 0.
        return index < 0 ? 0 : index;
    }

    // 起始全局索引
    private int GetEpisodeStartIndex()
    {
        // With nothing loaded this returns 0, so global and local indexes coincide until the first
        // load.
        if (GetEpisodeItems().Count <= 0) return 0;
        // The first loaded item's episodeStartIndex is treated as the global index of local
        // position 0; LoadEpisodes relies on the same field.
        return GetEpisodeItems()[0].episodeStartIndex;
    }

    /// <summary>
    /// Example: the window starts at global 10, so global 13 maps to local 3 and that container's
    /// measured X is returned.
    /// </summary>
    private double GetEpisodeOffset(int colOffset)
    {
        // 传入的是全局偏移索引，转换为局部索引
        return GetItemOffset(episodeListBox, colOffset - GetEpisodeStartIndex());
    }

    /// <summary>
    /// 将指定全局范围内的集加载到局部集合中
    /// </summary>
    /// <param name="start">起始全局索引</param>
    /// <param name="count">加载数量</param>
    private void LoadEpisodes(int start, int count)
    {
        // The requested range is clamped to [0, total); for example, with total 20, start 15 and
        // count 10, episodes 15 to 19 are loaded.
        var totalEpisodeCount = GetLazyEpisodes().Count;
        if (totalEpisodeCount == 0) return;

        var loadStartIndex = Math.Max(0, start);
        var loadEndIndex = Math.Min(totalEpisodeCount, start + count);
        if (loadStartIndex >= loadEndIndex) return;

        // An empty window is filled straight from the range; reading Value forces creation of each
        // Lazy entry.
        if (GetEpisodeItems().Count == 0)
        {
            for (var i = loadStartIndex; i < loadEndIndex; i++)
            {
                GetEpisodeItems().Add(GetLazyEpisodes()[i].Value);
            }
        }
        else
        {
            // Otherwise the window is only extended, never trimmed, so it stays contiguous and can
            // only grow.
            var firstIndex = GetEpisodeItems()[0].episodeStartIndex;
            var lastIndex = GetEpisodeItems()[GetEpisodeItems().Count - 1].episodeStartIndex;
            // 向左补齐
            for (var i = firstIndex - 1; i >= loadStartIndex; i--)
            {
                // Inserting at 0 while counting down keeps the window in ascending global order.
                GetEpisodeItems().Insert(0, GetLazyEpisodes()[i].Value);
            }
            // 向右补齐
            for (var i = lastIndex + 1; i < loadEndIndex; i++)
            {
                // Appending starts right after the current last item, so a range far to the right
                // also fills the gap in between.
                GetEpisodeItems().Add(GetLazyEpisodes()[i].Value);
            }
        }

        // Every loaded card gets the current width, including older cards sized before a resize;
        // equal values are skipped to avoid needless assignments.
        foreach (var episodeInfo in GetEpisodeItems())
        {
            if (episodeInfo.SeasonEpisodeGridWidth != GetEpisodeItemWidth())
            {
                episodeInfo.SeasonEpisodeGridWidth = GetEpisodeItemWidth();
            }
        }
    }

    /// <summary>
    /// 季集列表滚动结束后对齐到最近的集
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnEpisodeScrollManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // The global leading index is turned into a local starting point for the search, and the
        // result is turned back into a global index.
        var localIndex = FindNearestItemIndex(episodeListBox, episodeScrollViewer.HorizontalOffset, GetEpisodeIndex() - GetEpisodeStartIndex());
        SetEpisodeIndex(localIndex + GetEpisodeStartIndex());
        // Two rows' worth are loaded from the new leading index so the next page already has
        // containers to measure.
        LoadEpisodes(GetEpisodeIndex(), 2 * GetEpisodePageSize());
        // Measured after loading, because newly prepended items shift every local position.
        var targetLeftX = GetEpisodeOffset(GetEpisodeIndex());
        episodeScrollViewer.ChangeView(targetLeftX, null, null);
        UpdateEpisodeNavigationState();
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // The null checks make a repeat call harmless, and clearing the fields stops a second
        // unsubscribe.
        if (refreshPageHandler != null)
        {
            ViewModel.RefreshPageHandler -= refreshPageHandler;
            refreshPageHandler = null;
        }
        if (episodeProgressHandler != null)
        {
            ViewModel.UpdateEpisodeTimeProgressHandler -= episodeProgressHandler;
            episodeProgressHandler = null;
        }
        base.OnNavigatedFrom(e);
    }

    /// <summary>
    /// 重新获取视频详情
    /// </summary>
    /// <param name="sender"></param>
    public void OnRetryGetVideoDetailInfo(object sender)
    {
        // Navigates again to the view model key with the parameter this page was given.
        ShellPage.ShellNavigateToPage(sender, typeof(FnosVideoDetailViewModel).FullName, navigationParameter, false);
    }

    /// <summary>
    /// 演职人员头像向左按钮点击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnActorPreviousClick(object sender, RoutedEventArgs e)
    {
        // 向左
        if (GetActorIndex() - GetActorPageSize() <= 0)
        {
            // Moves back by one page, clamped at 0; for example, index 5 with page 4 gives 1, and
            // index 3 gives 0.
            SetActorIndex(0);
        }
        else
        {
            SetActorIndex(GetActorIndex() - GetActorPageSize());
        }

        // Index 0 scrolls to 0 directly instead of measuring.
        var targetLeftX = GetActorIndex() == 0 ? 0 : GetItemOffset(actorListBox, GetActorIndex());
        actorScrollViewer.ChangeView(targetLeftX, null, null);
        UpdateActorNavigationState();
    }

    /// <summary>
    /// 演职人员头像向右按钮点击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnActorNextClick(object sender, RoutedEventArgs e)
    {
        // 如果剩余的数据不足两行则对齐到尾部
        if (GetActorIndex() + GetActorPageSize() * 2 >= GetActorCount())
        {
            // If fewer than two pages remain, the index jumps so the last page ends on the final
            // actor; for example, count 10, page 4 and index 3 give 6, showing actors 6 to 9.
            SetActorIndex(GetActorCount() - GetActorPageSize());
        }
        else
        {
            SetActorIndex(GetActorIndex() + GetActorPageSize());
        }

        var targetLeftX = GetActorIndex() == 0 ? 0 : GetItemOffset(actorListBox, GetActorIndex());
        actorScrollViewer.ChangeView(targetLeftX, null, null);
        UpdateActorNavigationState();
    }

    // 获取局部列表中指定局部索引的 X 坐标
    private double GetItemOffset(ListBox list, int logicalIndex)
    {
        // Returns 0 for an empty list, a negative index, or the last item or beyond.
        double targetHorizontalOffset = 0;
        if (list.Items.Count == 0 || logicalIndex < 0 || logicalIndex >= list.Items.Count - 1) return targetHorizontalOffset;
        // 计算初始偏移量
        var hPoint = new Point(0, 0);
        // Both positions are taken in window-root coordinates and subtracted, so the result does
        // not depend on the current scroll offset; a container that is not realized yields null
        // and leaves its point at 0.
        if (list.ContainerFromItem(list.Items.ElementAt(0)) is ListBoxItem item0)
        {
            hPoint = item0.TransformToVisual(item0.XamlRoot.Content).TransformPoint(new Point(0, 0));
        }
        // 目标元素相对视口的位置
        var vPoint = new Point(0, 0);
        if (list.ContainerFromItem(list.Items.ElementAt(logicalIndex)) is ListBoxItem target)
        {
            vPoint = target.TransformToVisual(target.XamlRoot.Content).TransformPoint(new Point(0, 0));
            targetHorizontalOffset = vPoint.X - hPoint.X;
        }
        return targetHorizontalOffset;
    }

    /// <summary>
    /// 调整左右箭头按钮
    /// </summary>
    private void UpdateActorNavigationState()
    {
        // Left is enabled away from the start; right is enabled while some actor lies beyond the
        // current page.
        ViewModel.IsCanLeftSwichActorAvatarList = GetActorIndex() != 0;
        ViewModel.IsCanRightSwichActorAvatarList = GetActorIndex() + GetActorPageSize() < GetActorItems().Count;
        // 控制箭头按钮可见性
        ViewModel.IsShowLeftRightSwichActorAvatarList = ViewModel.IsCanLeftSwichActorAvatarList || ViewModel.IsCanRightSwichActorAvatarList;
    }

    /// <summary>
    /// 调转左右滚动按钮是否可用
    /// </summary>
    private void UpdateEpisodeNavigationState()
    {
        ViewModel.IsCanLeftSwichSeasonEpisodeList = GetEpisodeIndex() != 0;
        // Compared against the total lazy count rather than the loaded window, so right stays
        // enabled while unloaded episodes remain.
        ViewModel.IsCanRightSwichSeasonEpisodeList = GetEpisodeIndex() + GetEpisodePageSize() < GetLazyEpisodes().Count;
        ViewModel.IsShowLeftRightSwichSeasonEpisodeList = ViewModel.IsCanLeftSwichSeasonEpisodeList || ViewModel.IsCanRightSwichSeasonEpisodeList;
    }

    /// <summary>
    ///  Seasons列表右键菜单点击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnSeasonContextMenuOpening(object sender, object e)
    {
        // The flyout is cleared and rebuilt on every opening; items are checked by text match with
        // CurrentSeasonText, so duplicate texts would all be checked.
        MenuFlyout menuFlyout = sender as MenuFlyout;
        // 清空菜单项
        menuFlyout.Items.Clear();
        // 重新添加季菜单项并勾选当前季
        foreach (var menuItem in seasonMenuItems)
        {
            menuItem.IsChecked = false;
            if (menuItem.Text == ViewModel.CurrentSeasonText)
            {
                menuItem.IsChecked = true;
            }
            menuFlyout.Items.Add(menuItem);
        }
    }

    /// <summary>
    /// 演职人员头像SizeChangedEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void OnActorAvatarGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        // Any exception is logged, not rethrown, so a failed layout pass does not escape the
        // event.
        try
        {
            // 重新填充头像数据时更新实际宽度
            ViewModel.PageActualWidth = this.ActualWidth;
            var actorTotalCount = GetActorItems().Count;
            if (actorTotalCount == 0) return;
            // 视口
            var viewportWidth = actorScrollViewer?.ViewportWidth ?? 0;
            if (viewportWidth <= 0) return;

            double sameRowSpacing = actorItemGap;
            double w = actorItemBaseWidth;
            // 计算每行大概的数量
            var innerLineWidth = (int)((viewportWidth + sameRowSpacing) / (w + sameRowSpacing));
            // A viewport narrower than one card would otherwise divide by zero.
            if (innerLineWidth <= 0) return;

            // 等分左右间距 + 视口，仅横向填满不改纵向
            var gridWidth = (viewportWidth - listPadding - (innerLineWidth - 1) * sameRowSpacing) / innerLineWidth;

            SetActorCount(actorTotalCount);
            SetActorItemWidth(gridWidth);

            foreach (var actorInfo in GetActorItems())
            {
                actorInfo.ActorAvatarGridWidth = gridWidth;
            }

            // When every actor fits, the page covers them all and the strip stays at the start.
            if (actorTotalCount <= innerLineWidth)
            {
                // 数量不足一行：整体左靠
                SetActorPageSize(actorTotalCount);
                SetActorIndex(0);
            }
            else
            {
                // 数量多于一行，自动设定偏移量
                SetActorPageSize(innerLineWidth);
                // The index is clamped so the last page is always full; for example, 12 actors at
                // 5 per row cap the index at 7.
                var offsetNumber = actorTotalCount - innerLineWidth;
                if (GetActorIndex() > offsetNumber)
                {
                    // 对齐网格尾部
                    SetActorIndex(offsetNumber);
                }
                // An arithmetic jump is made immediately, then a measured correction runs only
                // once resizing has paused for 150 ms.
                var targetX = GetActorIndex() * (gridWidth + sameRowSpacing);
                actorScrollViewer.ScrollToHorizontalOffset(targetX);
                // The index is captured here, so the debounced callback aligns to the value
                // current at scheduling time.
                var index = GetActorIndex();
                DispatcherQueueTimerExtensions.Debounce(actorResizeTimer,
                    () =>
                    {
                        var targetLeftX = index == 0 ? 0 : GetItemOffset(actorListBox, index);
                        actorScrollViewer.ChangeView(targetLeftX, null, null);
                    }, TimeSpan.FromMilliseconds(150), false);
            }
            // 调整左右滚动按钮数据
            UpdateActorNavigationState();
        }
        catch (Exception ex)
        {
            LogService.Log(StringPool.Na() + ex.Message, StringPool.NB(), StringPool.NM());
        }
    }

    /// <summary>
    /// 季集列表SizeChangedEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void OnEpisodeGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        // Exceptions are logged, not rethrown, as in the actor handler.
        try
        {
            ViewModel.PageActualWidth = this.ActualWidth;
            var totalEpisodeCount = GetLazyEpisodes().Count;
            if (totalEpisodeCount == 0) return;
            // 视口
            var viewportWidth = episodeScrollViewer?.ViewportWidth ?? 0;
            if (viewportWidth <= 0) return;

            double sameRowSpacing = episodeItemGap;
            double w = episodeItemBaseWidth;
            // 计算每行大概的数量
            var innerLineWidth = (int)(viewportWidth / (w + sameRowSpacing));
            if (innerLineWidth <= 0) return;

            var gridWidth = (viewportWidth - innerLineWidth * sameRowSpacing) / innerLineWidth;

            SetEpisodeCount(totalEpisodeCount);
            SetEpisodeItemWidth(gridWidth);

            if (totalEpisodeCount <= innerLineWidth)
            {
                // 数量不足一行：整体左靠
                SetEpisodePageSize(totalEpisodeCount);
                SetEpisodeIndex(0);
                // All episodes fit in one row, so the whole range is loaded at once.
                LoadEpisodes(GetEpisodeIndex(), totalEpisodeCount);
            }
            else
            {
                SetEpisodePageSize(innerLineWidth);
                var offsetNumber = totalEpisodeCount - innerLineWidth;
                if (GetEpisodeIndex() > offsetNumber)
                {
                    // 对齐尾部
                    SetEpisodeIndex(offsetNumber);
                }
                // Guards against a negative index, for instance if the offset computed above were
                // negative.
                if (GetEpisodeIndex() < 0)
                {
                    SetEpisodeIndex(0);
                }
                // Two pages are loaded so containers exist for both the target position and the
                // next page.
                LoadEpisodes(GetEpisodeIndex(), 2 * GetEpisodePageSize());
                // Unlike the actor strip, the target is measured, because the loaded window may
                // not start at global 0.
                var targetX = GetEpisodeOffset(GetEpisodeIndex());
                episodeScrollViewer.ScrollToHorizontalOffset(targetX);
                var index = GetEpisodeIndex();
                DispatcherQueueTimerExtensions.Debounce(episodeResizeTimer,
                    () =>
                    {
                        // The captured global index is converted again when the timer fires, so it
                        // uses the window as it is then.
                        episodeScrollViewer.ChangeView(GetEpisodeOffset(index), null, null);
                    }, TimeSpan.FromMilliseconds(150), false);
            }
            // 调整左右滚动按钮数据
            UpdateEpisodeNavigationState();
        }
        catch (Exception ex)
        {
            LogService.Log(StringPool.NC() + ex.Message, StringPool.Nc(), StringPool.NM());
        }
    }
    #endregion
}
