/*
 * Code-behind for a detail page with two horizontal strips: an actor avatar strip and a
 * single-season episode strip. Size-changed handlers split the viewport width into a whole number
 * of equal cards and store the card width and visible page size. Drag, arrow-click and
 * manipulation-completed handlers then move a start index and scroll to the measured position of
 * that item. Episodes are kept in a list of lazy entries and copied into the bound collection only
 * as a contiguous window grows around the visible range. Each handler ends by recomputing the
 * left/right button flags on the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Resources;

namespace Evtavo.Views;

public sealed partial class EmbyVideoDetailPage : Page
{
    /// <summary>
    /// Bound collection of actor cards; its Count is what UpdateActorSwitchState compares the actor
    /// index against.
    /// </summary>
    private readonly ObservableCollection<EmbyRelatedActorInfo> actors = [];

    /// <summary>
    /// Contiguous window of episodes actually shown in the episode list box, a slice of
    /// lazySeasonEpisodes that ExpandSeasonWindow only ever extends at either end.
    /// </summary>
    private readonly ObservableCollection<EmbySeasonEpisodeInfo> seasonEpisodes = [];

    /// <summary>
    /// Every episode of the season as a lazy entry; an item is created only when ExpandSeasonWindow
    /// reads its Value.
    /// </summary>
    private readonly IList<Lazy<EmbySeasonEpisodeInfo>> lazySeasonEpisodes = new List<Lazy<EmbySeasonEpisodeInfo>>();

    private IList<EmbyTVSeriesEpisodeInfo> episodeInfoList = new List<EmbyTVSeriesEpisodeInfo>();

    /// <summary>
    /// Gap in pixels between actor cards, used both to size cards and to turn an offset back into
    /// an index.
    /// </summary>
    private readonly int actorSpacing = 16;

    /// <summary>
    /// Minimum actor card width; the usable card count is derived from it and the spare width is
    /// spread across the cards.
    /// </summary>
    private readonly int actorCardWidth = 76;

    private readonly int actorLargeWidth = 99;

    /// <summary>
    /// Menu items reused by the season context menu, which clears and re-adds them each time it
    /// opens.
    /// </summary>
    private IList<ToggleMenuFlyoutItem> seasonMenuItems = new List<ToggleMenuFlyoutItem>();

    private readonly int seasonSpacing = 16;

    /// <summary>
    /// Minimum episode card width used to decide how many episodes fit in the viewport.
    /// </summary>
    private readonly int seasonItemBaseWidth = 168;

    private readonly int seasonMaxWidth = 230;

    private EmbyImageFileInfo? imageFileInfo;

    private IReadOnlyDictionary<string, string>? lookupMap;

    private EmbyVideoDetailInfo? videoDetailInfo;

    private EmbyTVSeriesSeasonInfo? seasonInfo;

    /// <summary>
    /// 演员列表 左右滑动按钮 跳转滚动到 元素索引
    /// </summary>
    private int actorIndex;

    /// <summary>
    /// Actual card width computed by OnActorAvatarGridSizeChanged; GetActorIndexAtOffset relies on
    /// it matching the rendered width.
    /// </summary>
    private double actorItemWidth;

    /// <summary>
    /// Number of actor cards that fit in the viewport, or the full actor count when all of them
    /// fit.
    /// </summary>
    private int actorPageSize;

    private int actorCount;

    /// <summary>
    /// Debounce timer for the actor strip, created from the page's DispatcherQueue so its callback
    /// runs on the UI thread.
    /// </summary>
    private readonly DispatcherQueueTimer actorScrollTimer;

    /// <summary>
    /// 单季剧集列表 左右滑动按钮 跳转滚动到 剧集起始索引
    /// </summary>
    private int seasonIndex;

    /// <summary>
    /// Episode card width computed by OnEpisodeGridSizeChanged and pushed onto each loaded episode
    /// by ExpandSeasonWindow.
    /// </summary>
    private double seasonItemWidth;

    private int seasonPageSize;

    private int seasonCount;

    private readonly DispatcherQueueTimer seasonScrollTimer;

    private int currentSeasonIndex;

    private int currentEpisodeIndex;

    private EmbySeasonEpisodeInfo? currentEpisode;

    /// <summary>
    /// Parameter replayed by OnRetryGetVideoDetailInfo to navigate to this page again.
    /// </summary>
    private object? navigationParameter;

    /// <summary>
    /// Handler kept in a field so OnNavigatedFrom can unsubscribe the same delegate instance.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler? refreshPageHandler;

    private ViewModels.EmbyVideoDetailViewModel.UpdateEpisodeTimeProgressEventHandler? updateEpisodeProgressHandler;

    private readonly ViewModels.EmbyVideoDetailViewModel viewModel;

    /// <summary>
    /// Space reserved out of the actor viewport width before it is divided among cards.
    /// </summary>
    private const double ListPadding = 4d;

    public ViewModels.EmbyVideoDetailViewModel ViewModel => this.viewModel;

    private ObservableCollection<EmbyRelatedActorInfo> GetActors() => this.actors;

    private ObservableCollection<EmbySeasonEpisodeInfo> GetSeasonEpisodes() => this.seasonEpisodes;

    private IList<Lazy<EmbySeasonEpisodeInfo>> GetLazySeasonEpisodes() => this.lazySeasonEpisodes;

    private IList<EmbyTVSeriesEpisodeInfo> EpisodeInfoList
    {
        get => this.episodeInfoList;
        set => this.episodeInfoList = value;
    }

    private void SetActorIndex(int value) => this.actorIndex = value;

    private int GetActorIndex() => this.actorIndex;

    private void SetActorItemWidth(double value) => this.actorItemWidth = value;

    private double GetActorItemWidth() => this.actorItemWidth;

    private void SetActorPageSize(int value) => this.actorPageSize = value;

    private int GetActorPageSize() => this.actorPageSize;

    private void SetActorCount(int value) => this.actorCount = value;

    private int GetActorCount() => this.actorCount;

    private void SetSeasonIndex(int value) => this.seasonIndex = value;

    private int GetSeasonIndex() => this.seasonIndex;

    private void SetSeasonItemWidth(double value) => this.seasonItemWidth = value;

    private double GetSeasonItemWidth() => this.seasonItemWidth;

    private void SetSeasonPageSize(int value) => this.seasonPageSize = value;

    private int GetSeasonPageSize() => this.seasonPageSize;

    private void SetSeasonCount(int value) => this.seasonCount = value;

    private int GetSeasonCount() => this.seasonCount;

    private int GetCurrentSeasonIndex() => this.currentSeasonIndex;

    private void SetCurrentSeasonIndex(int value) => this.currentSeasonIndex = value;

    private int GetCurrentEpisodeIndex() => this.currentEpisodeIndex;

    private void SetCurrentEpisodeIndex(int value) => this.currentEpisodeIndex = value;

    public EmbyVideoDetailPage()
    {
        viewModel = App.GetService<ViewModels.EmbyVideoDetailViewModel>();

        this.InitializeComponent();

        actorScrollTimer = this.DispatcherQueue.CreateTimer();
        seasonScrollTimer = this.DispatcherQueue.CreateTimer();

        // Registers the command objects in the list box's resources under their own names, so
        // templates inside the list can find them by those keys.
        this.seasonEpisodeListBox.Resources.Add(nameof(this.EpisodeListBoxPlayButtonClickCommand),
            this.EpisodeListBoxPlayButtonClickCommand);
        this.seasonEpisodeListBox.Resources.Add(nameof(this.EpisodeListBoxRightClickCommand),
            this.EpisodeListBoxRightClickCommand);
    }

    #region 横向图片列表 左右滑动

    #region 演员列表 左右滑动

    /// <summary>
    /// 演员列表 左右滚动
    /// </summary>
    private void OnActorListManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        // Pans by five times the finger movement; subtracting means a rightward drag lowers the
        // offset and brings earlier actors into view.
        this.actorScrollViewer.ChangeView(this.actorScrollViewer.HorizontalOffset - e.Delta.Translation.X * 5, null, null);
    }

    #endregion

    #region 单季剧集列表 左右滑动

    /// <summary>
    /// 单季剧集列表 左右滚动
    /// </summary>
    private void OnSeasonListManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        this.seasonScrollViewer.ChangeView(this.seasonScrollViewer.HorizontalOffset
                                               - e.Delta.Translation.X * 5, null, null);
    }

    #endregion

    #endregion

    #region 横向图片列表 滑动结束对齐

    #region 演员列表 滑动结束对齐

    /// <summary>
    /// 获取演员列表 元素索引
    /// </summary>
    private int GetActorIndexAtOffset(double hOffset)
    {
        // Turns a scroll offset into an index on a uniform grid: item i starts at i × (width +
        // spacing). It snaps forward once the offset is past the middle of the previous item. With
        // width 76 and spacing 16, offset 100 gives 1 and offset 140 gives 2.
        if (hOffset <= 0)
            return 0;
        // Offsets beyond every item's start fall through to the last index.
        int defaultIndex = this.actorListBox.Items.Count - 1;
        for (int index = 1; index < this.actorListBox.Items.Count; index++)
        {
            var eleWidth = index * (this.GetActorItemWidth() + actorSpacing);
            if (eleWidth > hOffset)
            {
                defaultIndex = hOffset > eleWidth - actorSpacing -
                    this.GetActorItemWidth() / 2
                    ? index
                    : index - 1;
                break;
            }
        }

        return defaultIndex <= 0 ? 0 : defaultIndex;
    }

    /// <summary>
    /// 演员列表 滑动结束 对齐到最近元素
    /// </summary>
    private void OnActorListManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // Snaps a finished drag to a whole card, stores that as the new start index, and scrolls
        // so that card sits at the left edge.
        int listItemIndex = this.GetActorIndexAtOffset(this.actorScrollViewer.HorizontalOffset);
        this.SetActorIndex(listItemIndex);
        var hOffset = this.GetActorIndex() == 0
            ? 0
            : this.GetItemOffset(this.actorListBox, this.GetActorIndex());
        this.actorScrollViewer.ChangeView(hOffset, null, null);
        this.UpdateActorSwitchState();
    }

    #endregion

    #region 单季剧集列表 滑动结束对齐

    /// <summary>
    /// 获取单季剧集列表 元素索引
    /// </summary>
    private int GetSeasonIndexAtOffset(double hOffset)
    {
        // Same uniform-grid snapping as GetActorIndexAtOffset, using the episode card width and
        // spacing; the returned index is relative to the loaded items in the list box.
        if (hOffset <= 0)
            return 0;
        int defaultIndex = this.seasonEpisodeListBox.Items.Count - 1;
        for (int index = 1; index < this.seasonEpisodeListBox.Items.Count; index++)
        {
            var eleWidth = index * (this.GetSeasonItemWidth() + seasonSpacing);
            if (eleWidth > hOffset)
            {
                defaultIndex = hOffset > eleWidth - seasonSpacing -
                    this.GetSeasonItemWidth() / 2
                    ? index
                    : index - 1;
                break;
            }
        }

        return defaultIndex <= 0 ? 0 : defaultIndex;
    }

    /// <summary>
    /// 获取距离水平偏移最近的列表元素索引
    /// 从起始索引开始向前或向后查找
    /// </summary>
    private int GetNearestItemIndex(Microsoft.UI.Xaml.Controls.ListBox sv, double hOffset, int startIndex)
    {
        // Walks the measured item offsets from startIndex toward hOffset, in whichever direction
        // it lies, and stops at the first item past it. It then keeps whichever of the two
        // neighbours is closer. Measured positions are used because the loaded window can differ
        // from the grid the arithmetic assumes.
        if (hOffset <= 0)
            return 0;
        double previousOffset = this.GetItemOffset(sv, startIndex);
        int index = startIndex;
        if (hOffset > previousOffset)
        {
            for (index++; index < sv.Items.Count; index++)
            {
                double itemOffset = this.GetItemOffset(sv, index);
                if (itemOffset > hOffset)
                {
                    if (itemOffset - hOffset > hOffset - previousOffset)
                        index--;
                    break;
                }

                previousOffset = itemOffset;
            }

            // Running off the end means the offset lies beyond the last item's start, so the last
            // index is returned.
            return index >= sv.Items.Count ? index - 1 : index;
        }

        while (index >= 0)
        {
            double itemOffset = this.GetItemOffset(sv, index);
            if (itemOffset < hOffset)
            {
                if (hOffset - itemOffset > previousOffset - hOffset)
                    index++;
                break;
            }

            previousOffset = itemOffset;
            index--;
        }

        // A negative index means hOffset lies before item 0, so the result is clamped to 0.
        return index < 0 ? 0 : index;
    }

    /// <summary>
    /// 当前已载入剧集的起始索引
    /// </summary>
    private int GetSeasonStartIndex()
    {
        // Takes episodeStartIndex of the first loaded episode as the absolute position where the
        // window begins; with nothing loaded the window starts at 0.
        if (this.GetSeasonEpisodes().Count <= 0)
            return 0;
        return this.GetSeasonEpisodes()[0].episodeStartIndex;
    }

    /// <summary>
    /// 单季剧集列表 指定剧集的水平偏移
    /// </summary>
    private double GetSeasonScrollOffset(int episodeIndex)
    {
        // Converts an absolute episode index to a list box position by subtracting the window
        // start. For example, episode 10 with episodes 6 onward loaded measures list item 4.
        return this.GetItemOffset(this.seasonEpisodeListBox, episodeIndex - this.GetSeasonStartIndex());
    }

    /// <summary>
    /// 单季剧集列表 按需载入指定范围内的剧集
    /// </summary>
    private void ExpandSeasonWindow(int startIndex, int count)
    {
        // Loads the range [startIndex, startIndex + count), clamped to the lazy list, into the
        // bound collection. An empty collection is filled directly; otherwise items are added at
        // either end until the range is covered, so the window stays contiguous and nothing is
        // removed. Example: with episodes 4..7 loaded, a call of (2, 8) on 20 episodes inserts 3
        // and then 2 at the front, and appends 8 and 9.
        int totalCount = this.GetLazySeasonEpisodes().Count;
        if (totalCount == 0)
            return;
        int from = Math.Max(0, startIndex);
        int to = Math.Min(totalCount, startIndex + count);
        if (from >= to)
            return;
        if (this.GetSeasonEpisodes().Count == 0)
        {
            for (int index = from; index < to; index++)
            {
                this.GetSeasonEpisodes().Add(this.GetLazySeasonEpisodes()[index].Value);
            }
        }
        else
        {
            // Reads the absolute indices of the current ends of the window, taken from
            // episodeStartIndex on the first and last loaded items.
            int firstIndex = this.GetSeasonEpisodes()[0].episodeStartIndex;
            int lastIndex = this.GetSeasonEpisodes()[this.GetSeasonEpisodes().Count - 1].episodeStartIndex;
            for (int index = firstIndex - 1; index >= from; index--)
            {
                // Inserting at 0 in descending order leaves the prepended items in ascending
                // order.
                this.GetSeasonEpisodes().Insert(0, this.GetLazySeasonEpisodes()[index].Value);
            }

            for (int index = lastIndex + 1; index < to; index++)
            {
                this.GetSeasonEpisodes().Add(this.GetLazySeasonEpisodes()[index].Value);
            }
        }

        // Brings every loaded card, old and new, to the current card width, assigning only where
        // the value differs.
        foreach (var episode in this.GetSeasonEpisodes())
        {
            if (episode.SeasonEpisodeGridWidth != this.GetSeasonItemWidth())
            {
                episode.SeasonEpisodeGridWidth = this.GetSeasonItemWidth();
            }
        }
    }

    /// <summary>
    /// 单季剧集列表 滑动结束 对齐到最近元素
    /// </summary>
    private void OnSeasonListManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // The search runs in list box positions, so the stored absolute index is made relative
        // before the call and the result is made absolute again afterwards. This keeps the index
        // right even when the window has grown at its front.
        var episodeStartIndexOffset = this.GetNearestItemIndex(this.seasonEpisodeListBox,
            this.seasonScrollViewer.HorizontalOffset, this.GetSeasonIndex() - this.GetSeasonStartIndex());
        this.SetSeasonIndex(episodeStartIndexOffset + this.GetSeasonStartIndex());
        // Makes sure two pages starting at the snapped episode are loaded before scrolling to it.
        this.ExpandSeasonWindow(this.GetSeasonIndex(),
            2 * this.GetSeasonPageSize());
        var hOffset = this.GetSeasonScrollOffset(
            this.GetSeasonIndex());
        this.seasonScrollViewer.ChangeView(hOffset, null, null);
        this.UpdateSeasonSwitchState();
    }

    #endregion

    #endregion

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // Detaches each handler stored in a field from the view model and clears the field, so the
        // page's handlers are no longer invoked once it has been left.
        if (this.refreshPageHandler != null)
        {
            this.ViewModel.RefreshPageHandler -= this.refreshPageHandler;
            this.refreshPageHandler = null;
        }

        if (this.updateEpisodeProgressHandler != null)
        {
            this.ViewModel.UpdateEpisodeTimeProgressHandler -=
                this.updateEpisodeProgressHandler;
            this.updateEpisodeProgressHandler = null;
        }

        base.OnNavigatedFrom(e);
    }

    public void OnRetryGetVideoDetailInfo(object sender)
    {
        ShellPage.ShellNavigateToPage(sender,
            typeof(ViewModels.EmbyVideoDetailViewModel).FullName!, this.navigationParameter!,
            false);
    }

    #region 演员列表 点击左右箭头滚动

    /// <summary>
    /// 演员列表左箭头
    /// </summary>
    private void OnActorLeftClick(object sender,
        RoutedEventArgs e)
    {
        // Moves back one page of cards, clamping at the first card.
        if (this.GetActorIndex() - this.GetActorPageSize() <= 0)
        {
            this.SetActorIndex(0);
        }
        else
        {
            this.SetActorIndex(this.GetActorIndex() - this.GetActorPageSize());
        }

        var hOffset = this.GetActorIndex() == 0
            ? 0
            : this.GetItemOffset(this.actorListBox,
                this.GetActorIndex());
        this.actorScrollViewer.ChangeView(hOffset, null, null);
        this.UpdateActorSwitchState();
    }

    /// <summary>
    /// 演员列表右箭头
    /// </summary>
    private void OnActorRightClick(object sender,
        RoutedEventArgs e)
    {
        // Moves forward one page, but once fewer than two pages remain ahead it jumps to the last
        // full page. Example: 10 actors with page size 4 go 0 → 4 → 6.
        if (this.GetActorIndex() + this.GetActorPageSize() * 2 >=
            this.GetActorCount())
        {
            this.SetActorIndex(this.GetActorCount() - this.GetActorPageSize());
        }
        else
        {
            this.SetActorIndex(this.GetActorIndex() + this.GetActorPageSize());
        }

        var hOffset = this.GetActorIndex() == 0
            ? 0
            : this.GetItemOffset(this.actorListBox,
                this.GetActorIndex());
        this.actorScrollViewer.ChangeView(hOffset, null, null);
        this.UpdateActorSwitchState();
    }

    #endregion

    /// <summary>
    /// 获取列表元素相对第一个元素的水平偏移
    /// </summary>
    /// <returns></returns>
    private double GetItemOffset(
        Microsoft.UI.Xaml.Controls.ListBox sv, int itemIndex)
    {
        // Measures where an item's container sits relative to the first item by transforming both
        // to the root content's coordinates. It returns 0 for an empty list or a negative index,
        // and when a container isn't realized.
        double hOffset = 0;
        if (!(sv.Items.Count > 0) || itemIndex < 0 ||
            itemIndex >= sv.Items.Count - 1)
        {
            return hOffset;
        }

        Windows.Foundation.Point svStartPoint = new(0, 0);
        if (sv.ContainerFromItem(sv.Items[0]) is ListBoxItem
            lv)
        {
            //获取lisbox相对上下文窗口平移得到的点的坐标
            svStartPoint = lv
                .TransformToVisual(
                    lv.XamlRoot.Content)
                .TransformPoint(new(0,
                    0));
        }

        Windows.Foundation.Point svCurrentPoint = new(0, 0);
        if (sv.ContainerFromItem(
                    sv.Items[itemIndex]) is
                ListBoxItem
                lvi)
        {
            //获取lisbox相对上下文窗口平移得到的点的坐标
            svCurrentPoint = lvi
                .TransformToVisual(
                    lvi.XamlRoot.Content)
                .TransformPoint(new(0,
                    0));
            hOffset = svCurrentPoint.X -
                svStartPoint.X;
        }

        return hOffset;
    }

    /// <summary>
    /// 演员列表 左右切换按钮状态
    /// </summary>
    private void UpdateActorSwitchState()
    {
        // Left is possible unless at index 0. Right is possible while a card remains beyond the
        // visible page; e.g. index 6, page 4 with 10 actors gives 10 < 10, which is false. The
        // arrows are shown when either direction is possible.
        this.ViewModel.IsCanLeftSwichActorAvatarList =
            0 != this.GetActorIndex();
        this.ViewModel.IsCanRightSwichActorAvatarList =
            this.GetActorIndex() +
            this.GetActorPageSize() <
            this.GetActors().Count;
        this.ViewModel.IsShowLeftRightSwichActorAvatarList =
            this.ViewModel.IsCanLeftSwichActorAvatarList ||
            this.ViewModel.IsCanRightSwichActorAvatarList;
    }

    /// <summary>
    /// 单季剧集列表 左右切换按钮状态
    /// </summary>
    private void UpdateSeasonSwitchState()
    {
        this.ViewModel.IsCanLeftSwichSeasonEpisodeList =
            0 != this.GetSeasonIndex();
        // Same rule for episodes, but counted against the full lazy list rather than the loaded
        // window.
        this.ViewModel.IsCanRightSwichSeasonEpisodeList =
            this.GetSeasonIndex() +
            this.GetSeasonPageSize() <
            this.GetLazySeasonEpisodes()
                .Count;
        this.ViewModel.IsShowLeftRightSwichSeasonEpisodeList =
            this.ViewModel.IsCanLeftSwichSeasonEpisodeList ||
            this.ViewModel.IsCanRightSwichSeasonEpisodeList;
    }

    #region 剧目季度辅助功能

    /// <summary>
    /// 季度列表右键
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnSeasonContextMenuOpening(object sender, object e)
    {
        // Rebuilds the flyout from the shared items each time it opens, checking only the item
        // whose Text equals the view model's current season text.
        var flyout = sender as MenuFlyout;
        flyout!.Items.Clear();
        foreach (var item in this.seasonMenuItems)
        {
            item.IsChecked = false;
            if (item.Text == ViewModel.CurrentSeasonText)
            {
                item.IsChecked = true;
            }

            flyout.Items.Add(item);
        }
    }

    #endregion

    public void OnActorAvatarGridSizeChanged(object sender,
        Microsoft.UI.Xaml.SizeChangedEventArgs args)
    {
        try
        {
            // The page width is handed to the view model before any early return, so it is updated
            // even while there are no actors.
            ViewModel.PageActualWidth = this.ActualWidth;
            int totalCount = this.GetActors().Count;
            if (totalCount == 0)
            {
                return;
            }

            double viewportWidth =
                this.actorScrollViewer?.ViewportWidth ?? 0;
            if (viewportWidth <= 0)
            {
                return;
            }

            double itemSpan = actorSpacing;
            double itemWidth = actorCardWidth;
            // Counts how many minimum-width cards fit when n cards need n − 1 gaps. Example:
            // viewport 500 gives (500 + 16) / (76 + 16) = 5 cards, each (500 − 4 − 4 × 16) / 5 =
            // 86.4 wide.
            int maxVisibleItems = (int)
                ((viewportWidth + itemSpan) / (itemWidth + itemSpan));
            if (maxVisibleItems <= 0)
            {
                return;
            }

            double avgWidth =
                (viewportWidth - ListPadding - (maxVisibleItems - 1) * itemSpan) / maxVisibleItems;
            this.SetActorCount(totalCount);
            this.SetActorItemWidth(avgWidth);
            foreach (var actor in this.GetActors())
            {
                actor.ActorAvatarGridWidth = avgWidth;
            }

            // When every actor fits, the page size is the full count and the strip resets to the
            // start.
            if (totalCount <= maxVisibleItems)
            {
                this.SetActorPageSize(totalCount);
                this.SetActorIndex(0);
            }
            else
            {
                this.SetActorPageSize(maxVisibleItems);
                // Clamps the index so the last page stays full after the viewport widens.
                var safeBound = totalCount - maxVisibleItems;
                if (this.GetActorIndex() > safeBound)
                {
                    this.SetActorIndex(safeBound);
                }

                // Scrolls at once using the computed grid offset. The debounced callback runs 150
                // ms after the last resize and re-snaps using measured container positions, once
                // layout has settled with the new widths.
                double hOffset = this.GetActorIndex() *
                    (avgWidth + itemSpan);
                this.actorScrollViewer.ScrollToHorizontalOffset(
                    hOffset);
                var index = this.GetActorIndex();
                this.actorScrollTimer.Debounce(() =>
                {
                    var offset = index == 0
                        ? 0
                        : this.GetItemOffset(this.actorListBox, index);
                    this.actorScrollViewer.ChangeView(offset, null, null);
                }, TimeSpan.FromMilliseconds(150), false);
            }

            this.UpdateActorSwitchState();
        }
        catch (Exception ex)
        {
            // A failure while resizing is logged and swallowed, leaving the previous sizing state
            // in place.
            LogService.Log(StringPool.Na() + ex.Message, StringPool.NB(),
                StringPool.Nb(),
                1008);
        }
    }

    public void OnEpisodeGridSizeChanged(object sender,
        Microsoft.UI.Xaml.SizeChangedEventArgs args)
    {
        try
        {
            ViewModel.PageActualWidth = this.ActualWidth;
            int totalCount = this.GetLazySeasonEpisodes().Count;
            if (totalCount == 0)
            {
                return;
            }

            double viewportWidth =
                this.seasonScrollViewer?.ViewportWidth ?? 0;
            if (viewportWidth <= 0)
            {
                return;
            }

            double itemSpan = seasonSpacing;
            double itemWidth = seasonItemBaseWidth;
            // Unlike the actor strip, every card here is counted with a gap. Example: viewport 800
            // gives 800 / (168 + 16) = 4 cards, each (800 − 64) / 4 = 184 wide.
            int maxVisibleItems = (int)
                (viewportWidth / (itemWidth + itemSpan));
            if (maxVisibleItems <= 0)
            {
                return;
            }

            double avgWidth =
                (viewportWidth - (maxVisibleItems * itemSpan)) / maxVisibleItems;
            this.SetSeasonCount(totalCount);
            this.SetSeasonItemWidth(avgWidth);
            // When all episodes fit, every one of them is loaded; otherwise the index is clamped
            // to the last full page and at least 0, and two pages from it are loaded.
            if (totalCount <= maxVisibleItems)
            {
                this.SetSeasonPageSize(totalCount);
                this.SetSeasonIndex(0);
                this.ExpandSeasonWindow(this.GetSeasonIndex(),
                    totalCount);
            }
            else
            {
                this.SetSeasonPageSize(maxVisibleItems);
                int safeBound = totalCount - maxVisibleItems;
                if (this.GetSeasonIndex() > safeBound)
                {
                    this.SetSeasonIndex(safeBound);
                }

                if (this.GetSeasonIndex() < 0)
                {
                    this.SetSeasonIndex(0);
                }

                this.ExpandSeasonWindow(this.GetSeasonIndex(),
                    2 * this.GetSeasonPageSize());
                // The scroll target is measured inside the loaded window, so it is taken after
                // ExpandSeasonWindow; the debounced call repeats it after layout has updated.
                double hOffset = this.GetSeasonScrollOffset(this.GetSeasonIndex());
                this.seasonScrollViewer.ScrollToHorizontalOffset(
                    hOffset);
                var itemIndex = this.GetSeasonIndex();
                this.seasonScrollTimer.Debounce(() =>
                {
                    this.seasonScrollViewer.ChangeView(this.GetSeasonScrollOffset(itemIndex), null, null);
                }, TimeSpan.FromMilliseconds(150), false);
            }

            this.UpdateSeasonSwitchState();
        }
        catch (Exception ex)
        {
            // Resize failures for the episode strip are logged and swallowed like those of the
            // actor strip.
            LogService.Log(StringPool.NC() + ex.Message, StringPool.Nc(),
                StringPool.Nb(),
                1074);
        }
    }
}
