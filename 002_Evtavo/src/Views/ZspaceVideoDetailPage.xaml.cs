/*
 * Runs the code-behind for a video detail page with two horizontal strips that scroll a page at a
 * time: actor avatars and a season's episodes. When a strip changes size, the page works out how
 * many items of a base width fit in the viewport and widens them to fill it. It then clamps the
 * current page index, scrolls there, and repeats the scroll on a debounced timer once resizing
 * settles. All actors sit in one bound collection, but episodes are held as lazy entries, and only
 * a contiguous window of them is copied into the bound collection as paging reaches it. Drags and
 * the actor arrow buttons move the page index, snap to an item's measured position, and update the
 * arrow flags on the view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Evtavo.Contracts.ViewModels;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.ViewModels;
using Evtavo.Helpers;
using Windows.Foundation;

namespace Evtavo.Views;

public sealed partial class ZspaceVideoDetailPage : Page
{
    public ZspaceVideoDetailPage()
    {
        // The view model is assigned before InitializeComponent, so it already exists when the
        // XAML is loaded.
        ViewModel = App.GetService<ZspaceVideoDetailViewModel>();
        this.InitializeComponent();
        // Each strip has its own timer, so a resize of one strip does not cancel the pending
        // re-scroll of the other.
        actorResizeTimer = DispatcherQueue.CreateTimer();
        episodeResizeTimer = DispatcherQueue.CreateTimer();
        // Registering the commands as resources on the list lets the item templates look them up
        // by the keys in UiHelper.
        episodeListBox.Resources.Add(UiHelper.EpisodeListBoxPlayButtonClickCommandKey, EpisodeListBoxPlayButtonClickCommand);
        episodeListBox.Resources.Add(UiHelper.EpisodeListBoxRightClickCommandKey, EpisodeListBoxRightClickCommand);
    }

    public ZspaceVideoDetailViewModel ViewModel { get; }

    private readonly ObservableCollection<ZspaceRelatedActorInfo> actorItems = new();
    private readonly ObservableCollection<ZspaceSeasonEpisodeInfo> seasonEpisodes = new();
    /// <summary>
    /// These are all episodes of the current season, in order, and nothing is built until its Value
    /// is read. seasonEpisodes holds only the window of them that LoadEpisodes has built so far.
    /// </summary>
    private readonly IList<Lazy<ZspaceSeasonEpisodeInfo>> lazyEpisodes = new List<Lazy<ZspaceSeasonEpisodeInfo>>();
    private readonly int actorItemGap = 16;
    private readonly int actorItemBaseWidth = 76;
    private readonly int actorSlotLimit = 99;
    private readonly int episodeItemGap = 16;
    private readonly int episodeItemBaseWidth = 168;
    private readonly int episodeSlotLimit = 230;
    private const double avatarGridMargin = 4d;
    private IList<ToggleMenuFlyoutItem> seasonMenuItems = new List<ToggleMenuFlyoutItem>();
    /// <summary>
    /// Index of the first visible actor. actorPageSize is how many actors fit in the viewport, and
    /// actorLastIndex is the actor count recorded at the last resize.
    /// </summary>
    private int actorPageIndex;
    private int actorPageSize;
    private int actorLastIndex;
    private double actorItemWidth;
    /// <summary>
    /// Unlike the actor index, this is an absolute index into lazyEpisodes, not a position in the
    /// bound collection. GetEpisodeOffset converts between the two.
    /// </summary>
    private int seasonPageIndex;
    private int seasonPageSize;
    private int seasonLastIndex;
    private double seasonItemWidth;
    private int currentSeasonIndex;
    private int currentEpisodeIndex;
    private IList<EmbyTVSeriesEpisodeInfo> episodeInfos = new List<EmbyTVSeriesEpisodeInfo>();
    private readonly DispatcherQueueTimer actorResizeTimer;
    private readonly DispatcherQueueTimer episodeResizeTimer;
    private ZspaceImageFileInfo imageFileInfo;
    private Dictionary<string, string> imageInfoMap;
    private EmbyVideoDetailInfo videoDetailInfo;
    private EmbyTVSeriesSeasonInfo seasonInfo;
    private ZspaceSeasonEpisodeInfo currentEpisode;
    private object navigationParameter;
    private ViewModels.ZspaceVideoDetailViewModel.UpdateEpisodeTimeProgressEventHandler episodeProgressHandler;
    private Contracts.ViewModels.INavigationApiCall.RefreshPageEventHandler refreshPageHandler;

    private IList<EmbyTVSeriesEpisodeInfo> EpisodeInfoList
    {
        get => episodeInfos;
        set => episodeInfos = value;
    }

    private ObservableCollection<ZspaceRelatedActorInfo> GetActorList()
    {
        return actorItems;
    }

    private ObservableCollection<ZspaceSeasonEpisodeInfo> GetSeasonEpisodes()
    {
        return seasonEpisodes;
    }

    private IList<Lazy<ZspaceSeasonEpisodeInfo>> GetLazyEpisodes()
    {
        return lazyEpisodes;
    }

    private void SetActorPageIndex(int value)
    {
        actorPageIndex = value;
    }

    private int GetActorPageIndex()
    {
        return actorPageIndex;
    }

    private void SetActorItemWidth(double value)
    {
        actorItemWidth = value;
    }

    private double GetActorItemWidth()
    {
        return actorItemWidth;
    }

    private void SetActorPageSize(int value)
    {
        actorPageSize = value;
    }

    private int GetActorPageSize()
    {
        return actorPageSize;
    }

    private void SetActorLastIndex(int value)
    {
        actorLastIndex = value;
    }

    private int GetActorLastIndex()
    {
        return actorLastIndex;
    }

    private void SetSeasonPageIndex(int value)
    {
        seasonPageIndex = value;
    }

    private int GetSeasonPageIndex()
    {
        return seasonPageIndex;
    }

    private void SetSeasonItemWidth(double value)
    {
        seasonItemWidth = value;
    }

    private double GetSeasonItemWidth()
    {
        return seasonItemWidth;
    }

    private void SetSeasonPageSize(int value)
    {
        seasonPageSize = value;
    }

    private int GetSeasonPageSize()
    {
        return seasonPageSize;
    }

    private void SetSeasonLastIndex(int value)
    {
        seasonLastIndex = value;
    }

    private int GetSeasonLastIndex()
    {
        return seasonLastIndex;
    }

    private int GetCurrentSeasonIndex()
    {
        return currentSeasonIndex;
    }

    private void SetCurrentSeasonIndex(int value)
    {
        currentSeasonIndex = value;
    }

    private int GetCurrentEpisodeIndex()
    {
        return currentEpisodeIndex;
    }

    private void SetCurrentEpisodeIndex(int value)
    {
        currentEpisodeIndex = value;
    }

    private void OnActorScrollManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        // The drag distance is multiplied by five so a short swipe moves the strip further.
        // Subtracting it means dragging left scrolls toward later items.
        actorScrollViewer.ChangeView(actorScrollViewer.HorizontalOffset - e.Delta.Translation.X * 5d, null, null);
    }

    private void OnEpisodeScrollManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        episodeScrollViewer.ChangeView(episodeScrollViewer.HorizontalOffset - e.Delta.Translation.X * 5d, null, null);
    }

    /// <summary>
    /// Estimates the index from a fixed step of item width plus gap, without measuring containers.
    /// Example with width 87 and gap 16 (step 103) and offset 150: at i=2 the item starts at 206,
    /// and the threshold is 206 - 16 - 43.5 = 146.5. Since 150 is past it, the method returns 2.
    /// </summary>
    private int GetActorIndexFromOffset(double offset)
    {
        if (offset <= 0d)
        {
            return 0;
        }

        int index = actorListBox.Items.Count - 1;
        for (int i = 1; i < actorListBox.Items.Count; i++)
        {
            double itemOffset = i * (GetActorItemWidth() + actorItemGap);
            if (itemOffset > offset)
            {
                index = offset > itemOffset - actorItemGap - GetActorItemWidth() / 2d ? i : i - 1;
                break;
            }
        }

        return index <= 0 ? 0 : index;
    }

    private void OnActorScrollManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // After a drag, the strip snaps to the nearest item. Index 0 scrolls straight to 0 instead
        // of measuring a container.
        SetActorPageIndex(GetActorIndexFromOffset(actorScrollViewer.HorizontalOffset));
        double offset = GetActorPageIndex() == 0 ? 0d : GetItemOffset(actorListBox, GetActorPageIndex());
        actorScrollViewer.ChangeView(offset, null, null);
        UpdateActorNavigationState();
    }

    private int GetEpisodeIndexFromOffset(double offset)
    {
        if (offset <= 0d)
        {
            return 0;
        }

        int index = episodeListBox.Items.Count - 1;
        for (int i = 1; i < episodeListBox.Items.Count; i++)
        {
            double itemOffset = i * (GetSeasonItemWidth() + episodeItemGap);
            if (itemOffset > offset)
            {
                index = offset > itemOffset - episodeItemGap - GetSeasonItemWidth() / 2d ? i : i - 1;
                break;
            }
        }

        return index <= 0 ? 0 : index;
    }

    /// <summary>
    /// Searches from startIndex toward the offset using measured item positions and returns the
    /// closer of the two items that bracket it. Example: item 2 is at 200, item 3 at 300, and the
    /// offset is 260. The distance to item 3 is 40 and the distance back to item 2 is 60, so the
    /// result is 3. On a tie the search keeps the farther index it reached. A search that runs past
    /// the end returns the last item.
    /// </summary>
    private int FindNearestItemIndex(ListBox listBox, double offset, int startIndex)
    {
        if (offset <= 0d)
        {
            return 0;
        }

        double previousOffset = GetItemOffset(listBox, startIndex);
        int index = startIndex;
        if (offset > previousOffset)
        {
            index++;
            for (; index < listBox.Items.Count; index++)
            {
                double itemOffset = GetItemOffset(listBox, index);
                if (itemOffset > offset)
                {
                    if (itemOffset - offset > offset - previousOffset)
                    {
                        index--;
                    }
                    break;
                }
                previousOffset = itemOffset;
            }

            return index >= listBox.Items.Count ? index - 1 : index;
        }

        // If the offset is at or before startIndex, the search walks backward. It moves one step
        // forward again when the item it landed before is farther away than the one after it.
        while (index >= 0)
        {
            double itemOffset = GetItemOffset(listBox, index);
            if (itemOffset < offset)
            {
                if (offset - itemOffset > previousOffset - offset)
                {
                    index++;
                }
                break;
            }
            previousOffset = itemOffset;
            index--;
        }

        return index < 0 ? 0 : index;
    }

    /// <summary>
    /// Reads the first bound episode's episodeStartIndex as the absolute index at which the
    /// materialized window begins. An empty window counts as starting at 0.
    /// </summary>
    private int GetEpisodeStartIndex()
    {
        if (GetSeasonEpisodes().Count <= 0)
        {
            return 0;
        }

        return GetSeasonEpisodes()[0].episodeStartIndex;
    }

    private double GetEpisodeOffset(int index)
    {
        // Turns an absolute episode index into a position in the bound list before measuring it.
        return GetItemOffset(episodeListBox, index - GetEpisodeStartIndex());
    }

    /// <summary>
    /// Builds the lazy episodes in the range [start, start + count), clipped to the lazy list, and
    /// grows the bound window at either end without removing anything. Example: the window holds
    /// 4..7 and the call is start 2, count 8. Episodes 3 and 2 are inserted at the front, and 8 and
    /// 9 are appended. A request past the window also fills the gap in between, so the window stays
    /// contiguous.
    /// </summary>
    private void LoadEpisodes(int start, int count)
    {
        int total = GetLazyEpisodes().Count;
        if (total == 0)
        {
            return;
        }

        int from = Math.Max(0, start);
        int to = Math.Min(total, start + count);
        if (from >= to)
        {
            return;
        }

        if (GetSeasonEpisodes().Count == 0)
        {
            for (int i = from; i < to; i++)
            {
                GetSeasonEpisodes().Add(GetLazyEpisodes()[i].Value);
            }
        }
        else
        {
            int first = GetSeasonEpisodes()[0].episodeStartIndex;
            int last = GetSeasonEpisodes()[GetSeasonEpisodes().Count - 1].episodeStartIndex;
            for (int i = first - 1; i >= from; i--)
            {
                GetSeasonEpisodes().Insert(0, GetLazyEpisodes()[i].Value);
            }
            for (int i = last + 1; i < to; i++)
            {
                GetSeasonEpisodes().Add(GetLazyEpisodes()[i].Value);
            }
        }

        // Episodes added earlier may carry an older width, so every bound item is brought up to
        // the current width.
        foreach (ZspaceSeasonEpisodeInfo episode in GetSeasonEpisodes())
        {
            if (episode.SeasonEpisodeGridWidth != GetSeasonItemWidth())
            {
                episode.SeasonEpisodeGridWidth = GetSeasonItemWidth();
            }
        }
    }

    private void OnEpisodeScrollManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // FindNearestItemIndex works in bound-list positions, so the absolute page index is
        // shifted by the window start on the way in and shifted back on the way out.
        int index = FindNearestItemIndex(episodeListBox, episodeScrollViewer.HorizontalOffset, GetSeasonPageIndex() - GetEpisodeStartIndex());
        SetSeasonPageIndex(index + GetEpisodeStartIndex());
        // Loading two pages from the new index makes the visible page and the next one exist
        // before their offset is measured.
        LoadEpisodes(GetSeasonPageIndex(), 2 * GetSeasonPageSize());
        double offset = GetEpisodeOffset(GetSeasonPageIndex());
        episodeScrollViewer.ChangeView(offset, null, null);
        UpdateEpisodeNavigationState();
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        // Detaching the handlers here stops the view model from calling into this page after
        // navigation leaves it.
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

    public void OnRetryGetVideoDetailInfo(object sender)
    {
        // The retry navigates to the same detail view again with the parameter saved from the
        // original navigation.
        ShellPage.ShellNavigateToPage(sender, typeof(ZspaceVideoDetailViewModel).FullName, navigationParameter, false);
    }

    private void OnActorPreviousClick(object sender, RoutedEventArgs e)
    {
        // Steps back one page and clamps at the first actor.
        if (GetActorPageIndex() - GetActorPageSize() <= 0)
        {
            SetActorPageIndex(0);
        }
        else
        {
            SetActorPageIndex(GetActorPageIndex() - GetActorPageSize());
        }

        double offset = GetActorPageIndex() == 0 ? 0d : GetItemOffset(actorListBox, GetActorPageIndex());
        actorScrollViewer.ChangeView(offset, null, null);
        UpdateActorNavigationState();
    }

    private void OnActorNextClick(object sender, RoutedEventArgs e)
    {
        // If a further page would run past the end, the index jumps to the last full page instead.
        // Example: 10 actors with 4 visible, at index 4: 4 + 8 >= 10, so the index becomes 6,
        // showing actors 6..9. From index 0, 0 + 8 < 10, so it becomes 4.
        if (GetActorPageIndex() + GetActorPageSize() * 2 >= GetActorLastIndex())
        {
            SetActorPageIndex(GetActorLastIndex() - GetActorPageSize());
        }
        else
        {
            SetActorPageIndex(GetActorPageIndex() + GetActorPageSize());
        }

        double offset = GetActorPageIndex() == 0 ? 0d : GetItemOffset(actorListBox, GetActorPageIndex());
        actorScrollViewer.ChangeView(offset, null, null);
        UpdateActorNavigationState();
    }

    /// <summary>
    /// Measures the item's on-screen X relative to the first item, so the result stays valid
    /// however far the strip has scrolled. It returns 0 for an empty list, an index outside the
    /// list, or an item with no realized container.
    /// </summary>
    private double GetItemOffset(ListBox listBox, int index)
    {
        double offset = 0d;
        if (listBox.Items.Count == 0 || index < 0 || index >= listBox.Items.Count)
        {
            return offset;
        }

        Point firstPoint = new Point(0, 0);
        if (listBox.ContainerFromItem(listBox.Items[0]) is ListBoxItem firstItem)
        {
            firstPoint = firstItem.TransformToVisual(firstItem.XamlRoot.Content).TransformPoint(new Point(0, 0));
        }

        if (listBox.ContainerFromItem(listBox.Items[index]) is ListBoxItem item)
        {
            Point itemPoint = item.TransformToVisual(item.XamlRoot.Content).TransformPoint(new Point(0, 0));
            offset = itemPoint.X - firstPoint.X;
        }

        return offset;
    }

    private void UpdateActorNavigationState()
    {
        ViewModel.IsCanLeftSwichActorAvatarList = GetActorPageIndex() != 0;
        // The right arrow stays enabled while the visible page ends before the last actor. For
        // example, index 4 + size 4 = 8 < 10.
        ViewModel.IsCanRightSwichActorAvatarList = GetActorPageIndex() + GetActorPageSize() < GetActorList().Count;
        ViewModel.IsShowLeftRightSwichActorAvatarList = ViewModel.IsCanLeftSwichActorAvatarList || ViewModel.IsCanRightSwichActorAvatarList;
    }

    private void UpdateEpisodeNavigationState()
    {
        ViewModel.IsCanLeftSwichSeasonEpisodeList = GetSeasonPageIndex() != 0;
        // Episodes compare against the full lazy count, not the window, so the arrow stays on even
        // when later episodes have not been built yet.
        ViewModel.IsCanRightSwichSeasonEpisodeList = GetSeasonPageIndex() + GetSeasonPageSize() < GetLazyEpisodes().Count;
        ViewModel.IsShowLeftRightSwichSeasonEpisodeList = ViewModel.IsCanLeftSwichSeasonEpisodeList || ViewModel.IsCanRightSwichSeasonEpisodeList;
    }

    public void OnSeasonContextMenuOpening(object sender, object e)
    {
        var flyout = sender as MenuFlyout;
        // The flyout is refilled from seasonMenuItems every time it opens. Only items whose text
        // equals the current season text are checked.
        flyout.Items.Clear();
        foreach (ToggleMenuFlyoutItem item in seasonMenuItems)
        {
            item.IsChecked = false;
            if (item.Text == ViewModel.CurrentSeasonText)
            {
                item.IsChecked = true;
            }
            flyout.Items.Add(item);
        }
    }

    public void OnActorAvatarGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        var sizeClosure = new ActorGridSizeClosure();
        sizeClosure.OwnerPage = this;
        try
        {
            // The page width is published before the early returns, so the view model gets it even
            // when the strip cannot be laid out.
            ViewModel.PageActualWidth = ActualWidth;
            int count = GetActorList().Count;
            if (count == 0)
            {
                return;
            }

            double viewportWidth = actorScrollViewer?.ViewportWidth ?? 0d;
            if (viewportWidth <= 0d)
            {
                return;
            }

            double gap = actorItemGap;
            double baseWidth = actorItemBaseWidth;
            // Adding one gap to the viewport accounts for n items having only n - 1 gaps between
            // them. Example: with viewport 400, base 76 and gap 16, (400 + 16) / 92 gives 4 items.
            // The width is then (400 - 4 - 3 * 16) / 4 = 87.
            int visibleCount = (int)((viewportWidth + gap) / (baseWidth + gap));
            if (visibleCount <= 0)
            {
                return;
            }

            double itemWidth = (viewportWidth - avatarGridMargin - (visibleCount - 1) * gap) / visibleCount;
            SetActorLastIndex(count);
            SetActorItemWidth(itemWidth);
            foreach (ZspaceRelatedActorInfo actor in GetActorList())
            {
                actor.ActorAvatarGridWidth = itemWidth;
            }

            // When every actor fits, the page holds all of them and the strip resets to the start.
            // Otherwise the index is clamped so the last page stays full.
            if (count <= visibleCount)
            {
                SetActorPageSize(count);
                SetActorPageIndex(0);
            }
            else
            {
                SetActorPageSize(visibleCount);
                int maxIndex = count - visibleCount;
                if (GetActorPageIndex() > maxIndex)
                {
                    SetActorPageIndex(maxIndex);
                }

                // This scroll position comes from the fixed item step rather than a measured
                // container. It is applied now and handed to the debounced callback, which runs
                // 150 ms after the last resize event.
                double offset = GetActorPageIndex() * (itemWidth + gap);
                actorScrollViewer.ScrollToHorizontalOffset(offset);
                sizeClosure.SeasonIndex = GetActorPageIndex();
                actorResizeTimer.Debounce(sizeClosure.ScrollToOffset, TimeSpan.FromMilliseconds(150d), false);
            }

            UpdateActorNavigationState();
        }
        catch (Exception ex)
        {
            // Layout failures are only logged, so a bad resize does not take down the page.
            LogService.Log("OnActorAvatarGridSizeChanged: " + ex.Message);
        }
    }

    public void OnEpisodeGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        var sizeClosure = new EpisodeGridSizeClosure();
        sizeClosure.Page = this;
        try
        {
            ViewModel.PageActualWidth = ActualWidth;
            int count = GetLazyEpisodes().Count;
            if (count == 0)
            {
                return;
            }

            double viewportWidth = episodeScrollViewer?.ViewportWidth ?? 0d;
            if (viewportWidth <= 0d)
            {
                return;
            }

            double gap = episodeItemGap;
            double baseWidth = episodeItemBaseWidth;
            // Unlike the actor strip, every episode slot, including the last, reserves a full gap.
            // Example: viewport 800 with step 184 gives 4 items, and the width is (800 - 64) / 4 =
            // 184.
            int visibleCount = (int)(viewportWidth / (baseWidth + gap));
            if (visibleCount <= 0)
            {
                return;
            }

            double itemWidth = (viewportWidth - visibleCount * gap) / visibleCount;
            SetSeasonLastIndex(count);
            SetSeasonItemWidth(itemWidth);

            // When all episodes fit, every episode is built and the strip resets to the start.
            // Otherwise the index is clamped into [0, count - pageSize].
            if (count <= visibleCount)
            {
                SetSeasonPageSize(count);
                SetSeasonPageIndex(0);
                LoadEpisodes(GetSeasonPageIndex(), count);
            }
            else
            {
                SetSeasonPageSize(visibleCount);
                int maxIndex = count - visibleCount;
                if (GetSeasonPageIndex() > maxIndex)
                {
                    SetSeasonPageIndex(maxIndex);
                }
                if (GetSeasonPageIndex() < 0)
                {
                    SetSeasonPageIndex(0);
                }

                LoadEpisodes(GetSeasonPageIndex(), 2 * GetSeasonPageSize());
                // Two pages are loaded first so the container at the page index exists before its
                // offset is measured. The measured scroll is then repeated by the debounced
                // callback.
                double offset = GetEpisodeOffset(GetSeasonPageIndex());
                episodeScrollViewer.ScrollToHorizontalOffset(offset);
                sizeClosure.Index = GetSeasonPageIndex();
                episodeResizeTimer.Debounce(sizeClosure.ScrollToIndex, TimeSpan.FromMilliseconds(150d), false);
            }

            UpdateEpisodeNavigationState();
        }
        catch (Exception ex)
        {
            LogService.Log("OnEpisodeGridSizeChanged: " + ex.Message);
        }
    }

    /// <summary>
    /// Captures the page and the index at the time of the resize, so the debounced callback scrolls
    /// to the position recorded at the last resize rather than reading the index again.
    /// </summary>
    private sealed class EpisodeGridSizeClosure
    {
        public ZspaceVideoDetailPage Page;
        public int Index;

        internal void ScrollToIndex()
        {
            double offset = Page.GetEpisodeOffset(Index);
            Page.episodeScrollViewer.ChangeView(offset, null, null);
        }
    }
}

/// <summary>Resource keys under which the episode list's item templates find the page's commands.</summary>
internal static class UiHelper
{
    public const string EpisodeListBoxPlayButtonClickCommandKey = "EpisodeListBoxPlayButtonClickCommand";
    public const string EpisodeListBoxRightClickCommandKey = "EpisodeListBoxRightClickCommand";
}
