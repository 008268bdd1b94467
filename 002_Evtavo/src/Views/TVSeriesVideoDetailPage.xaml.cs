/*
 * Shows the detail page of a TV series opened from a local file record. Navigating here with a
 * TVSeriesImageFileInfo hooks two view model events and queries the series detail. That detail
 * builds the season menu, then the chosen season's episode cards, cast avatars, cover and
 * selected-episode info. The cast and episode lists page by button, drag and resize, with widths
 * recomputed to fill the viewport and scroll targets measured from realized containers. Episodes
 * are kept as a full per-season list plus a contiguous window of it that grows around the current
 * start index. Playing either reuses a queued item or rebuilds the player queue from the whole
 * series.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.ViewModels;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;

namespace Evtavo.Views;

public sealed partial class TVSeriesVideoDetailPage : Page
{
    /// <summary>
    /// Taken off the cast viewport width before it is split among the avatars that fit, so the row
    /// ends a few pixels short of the edge.
    /// </summary>
    private const double ActorAvatarScrollViewerWidthPadding = 4d;
    /// <summary>
    /// Fixed size given to every season menu item built in BuildSeasonContextMenuItems.
    /// </summary>
    private const double MenuFlyoutItemWidth = 158d;
    private const double MenuFlyoutItemHeight = 40d;

    /// <summary>
    /// Static, so one counter is shared by every instance of this page;
    /// RequestGetLocalSeriesFileInfoAsync queries details only when its increment returns 1, so
    /// calls that overlap a running load do nothing.
    /// </summary>
    private static int _tVSeriesPlayListSetCnt;

    /// <summary>
    /// Data of the last successful detail response; the season menu, episode lookups, the cover
    /// fallbacks and the playback queue all read it, and methods that dereference it assume the
    /// detail request succeeded first.
    /// </summary>
    private NtHelperRecord.TVSeries_Detail_RES.Data? TVSeriesDetail;
    /// <summary>
    /// Remembered so that its IsSelectedItem flag can be cleared when a different episode is
    /// selected; reset to null on every season switch.
    /// </summary>
    private SeasonEpisodeInfo? LastSelectedEpisodeItem;
    /// <summary>
    /// Stored so OnRetryGetVideoDetailInfo can navigate again with the same parameter.
    /// </summary>
    private object? NavigationParameter;
    /// <summary>
    /// The delegate instances are kept in fields because OnNavigatedFrom must unsubscribe the exact
    /// same objects that OnNavigatedTo added.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler? RefreshPageEventHandlerHandler;
    private TVSeriesVideoDetailViewModel.UpdateEpisodeTimeProgressEventHandler? UpdateEpisodeTimeProgressHandler;

    /// <summary>
    /// Timers created from the page's DispatcherQueue; each resize restarts them, and the final
    /// offset is applied 150 ms after the last call.
    /// </summary>
    private readonly DispatcherQueueTimer _actorAvatarListScrollViewerDebounce;
    private readonly DispatcherQueueTimer _episodesListScrollViewerDebounce;

    /// <summary>
    /// Gap in pixels between cast avatars; used both for fitting avatars into the viewport and for
    /// index and offset arithmetic.
    /// </summary>
    private readonly int ActorAvatarGridBlockOffset = 16;
    private readonly int ActorAvatarImageSize = 76;
    /// <summary>
    /// Gap in pixels between episode cards; the card fitting in OnEpisodeGridSizeChanged reserves
    /// one gap per card.
    /// </summary>
    private readonly int EpisodesHorizontalListViewOffset = 16;
    /// <summary>
    /// Nominal card width used only to decide how many cards fit; the real width is then stretched
    /// to fill the viewport.
    /// </summary>
    private readonly int SeasonEpisodeDefaultWidth = 168;
    /// <summary>
    /// Season menu items rebuilt on each detail load and reused each time the flyout opens;
    /// CommandParameter holds the season position and Tag the season's last played episode.
    /// </summary>
    private IList<ToggleMenuFlyoutItem> SeasonEpisodeContextMenuItems_SelectedLayout = new List<ToggleMenuFlyoutItem>();

    public TVSeriesVideoDetailViewModel ViewModel { get; }

    /// <summary>
    /// Cast entries of the current season; cleared and refilled on each season switch, and its
    /// count drives cast paging.
    /// </summary>
    private ObservableCollection<RelatedActorInfo> ActorAvatarEmCollection { get; } = new();

    /// <summary>
    /// The window of episodes handed to EpisodesHorizontalListView; list positions are turned into
    /// season positions by adding the first entry's episodeStartIndex. It only grows until the next
    /// season switch clears it.
    /// </summary>
    private ObservableCollection<SeasonEpisodeInfo> GetSeasonEpisodesVMList { get; } = new();

    /// <summary>
    /// Every episode of the current season that has at least one file, in version then episode
    /// order; each entry's episodeStartIndex equals its position here.
    /// </summary>
    private IList<Lazy<SeasonEpisodeInfo>> SeasonEpisodeEmCollection { get; } = new List<Lazy<SeasonEpisodeInfo>>();

    /// <summary>
    /// Holds an item index, not a width: the position of the first avatar shown at the left edge of
    /// the cast list.
    /// </summary>
    private int FirstActorAvatarActualWidthOffset { get; set; }

    /// <summary>
    /// Avatar width last computed by OnActorAvatarGridSizeChanged; used to turn a scroll offset
    /// back into an avatar index.
    /// </summary>
    private double ActorAvatarGridWidth { get; set; }

    /// <summary>
    /// Number of avatars that fit on one page (or all of them when fewer), and the step used by the
    /// cast paging buttons.
    /// </summary>
    private int ActorAvatarCollection_Remainder_Items_Count { get; set; }

    private int All_ActorAvatar_Number { get; set; }

    /// <summary>
    /// Position, in the full season list, of the episode shown at the left edge of the episode
    /// list.
    /// </summary>
    private int CurrSeasonEpisodes_StartIndex { get; set; }

    /// <summary>
    /// Card width applied to every materialized episode entry so old and new cards stay the same
    /// size.
    /// </summary>
    private double SeasonEpisodeWidht { get; set; }

    /// <summary>
    /// Number of episode cards per page, used as the paging step; materializing uses twice this
    /// count so the next page is ready.
    /// </summary>
    private int ShowEpisodes2MuchExtraNumber { get; set; }

    private int AllSeasonEpisodes_AllRange_Number { get; set; }

    /// <summary>
    /// Position of the current season in TVSeriesDetail.seasons, shared by the menu, episode
    /// lookups and the play state text.
    /// </summary>
    private int SeasonMenuFlyout_CurrItemIndex { get; set; }

    /// <summary>
    /// Usually the selected episode's position in the full season list; between the detail load and
    /// the season switch it briefly holds an episode number taken from last_played_episode or the
    /// menu Tag.
    /// </summary>
    private int CurrEpisodes_StartItemIndex { get; set; }

    // 当前剧集列表中第一项的剧集序号
    private int GetEpisodeListBoxStartItemIndex => GetSeasonEpisodesVMList.Count <= 0 ? 0 : GetSeasonEpisodesVMList[0].episodeStartIndex;

    /// <summary>
    /// The view model is resolved before InitializeComponent so it exists when the XAML is loaded.
    /// </summary>
    public TVSeriesVideoDetailPage()
    {
        ViewModel = App.GetService<TVSeriesVideoDetailViewModel>();
        this.InitializeComponent();

        // Timers come from the page's DispatcherQueue, so their callbacks run on the UI thread and
        // may touch controls.
        _actorAvatarListScrollViewerDebounce = DispatcherQueue.CreateTimer();
        _episodesListScrollViewerDebounce = DispatcherQueue.CreateTimer();
        // The two generated commands are placed in the episode list's resources under
        // CommandResourceKey keys, where resource lookups made from within the list can find them.
        this.EpisodesHorizontalListView.Resources.Add(CommandResourceKey.EpisodeListBoxPlayButtonClickCommand, EpisodeListBoxPlayButtonClickCommand);
        this.EpisodesHorizontalListView.Resources.Add(CommandResourceKey.EpisodeListBoxRightClickCommand, EpisodeListBoxRightClickCommand);
    }

    //演员列表推动
    private void ActorAvatarGridManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        // A leftward drag has negative X, so it raises the offset; for example a drag of -10 moves
        // the view 50 pixels right.
        ActorAvatarScrollViewer.ChangeView(ActorAvatarScrollViewer.HorizontalOffset - (e.Delta.Translation.X * 5), null, null); // 因为页面的ScrollView占了 所以要*5
    }     
    
    // 季集列表推动
    private void SeasonEpisodeGridManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
    {
        SeasonEpisodeScrollViewer.ChangeView(SeasonEpisodeScrollViewer.HorizontalOffset - (e.Delta.Translation.X * 5), null, null); // 因为页面的ScrollView占了 所以要*5
    }

    //通过演员列表的Gird左侧偏移量计算对应的演员序号
    private int ConvertActorAvatarListGridOffsetToIndex(double offset)
    {
        // Zero or negative offsets always map to the first avatar.
        if (offset <= 0)
        {
            return 0;
        }

        // Stays the last index when the offset lies beyond the start of every avatar.
        int result = ActorAvatarGridLineView.Items.Count - 1; //默认结果
        for (int i = 1; i < ActorAvatarGridLineView.Items.Count; i++)
        {
            // Left edge of avatar i in a uniform layout; with width 100 and gap 16 the edges are
            // 0, 116, 232.
            double itemRight = i * (ActorAvatarGridWidth + ActorAvatarGridBlockOffset);
            if (itemRight > offset)
            {
                // Rounds to the nearer avatar using the middle of avatar i-1 as the cut point:
                // with width 100 and gap 16, offset 150 is below 232-16-50=166 and gives 1, while
                // offset 180 gives 2.
                result = offset > itemRight - ActorAvatarGridBlockOffset - ActorAvatarGridWidth / 2 ? i : i - 1;
                break;
            }
        }
        return result <= 0 ? 0 : result;
    }

    // 停止滚动及xaml控件resize的时候重新定位
    private void ActorAvatarGridRelocation(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // 计算离左侧最近的item, 设置演员列表新结果
        this.FirstActorAvatarActualWidthOffset = this.ConvertActorAvatarListGridOffsetToIndex(this.ActorAvatarScrollViewer.HorizontalOffset);
        var newViewOffset = this.FirstActorAvatarActualWidthOffset == 0? 0 : this.PreciseScrollHorizontalOffset(this.ActorAvatarGridLineView, this.FirstActorAvatarActualWidthOffset);
        this.ActorAvatarScrollViewer.ChangeView(newViewOffset, null, null);
        this.CheckSwitchActorAvatarListButtonEnable();
    }

    // 通过ScrollViewer的偏移量计算列表中离左侧最近的项的序号
    private int ConvertScrollViewerOffsetToStartItemIndex(ListBox listBox, double offset, int currentIndex)
    {
        // Offsets at or before the start always map to the first item.
        if (offset <= 0)
        {
            return 0;
        }

        // The search starts from the current item and walks outward, so each call only measures
        // the items between the old and new position.
        double currOffset = this.PreciseScrollHorizontalOffset(listBox, currentIndex);
        int index = currentIndex;

        // Offset lies right of the current item: walk right until an item starts past it, then
        // keep whichever neighbour is closer.
        if (offset > currOffset)
        {
            // 向右查找
            index++;
            for (; index < listBox.Items.Count; index++)
            {
                double nextOffset = this.PreciseScrollHorizontalOffset(listBox, index);
                if (nextOffset > offset)
                {
                    // With items at 0, 184 and 368, offset 250 stops at item 2 but 368-250=118
                    // exceeds 250-184=66, so it steps back to item 1; offset 300 stays at item 2.
                    if (nextOffset - offset > offset - currOffset)
                    {
                        index--;
                    }
                    break;
                }
                currOffset = nextOffset;
            }
            // Running off the end of the list means the offset is past the last item start, so the
            // last item is used.
            return index >= listBox.Items.Count ? index - 1 : index;
        }

        // 向左查找
        while (index >= 0)
        {
            // Walk left until an item starts before the offset; with items at 184 and 368, offset
            // 200 stops at 184 and keeps item 1 since 16 is not greater than 168.
            double prevOffset = this.PreciseScrollHorizontalOffset(listBox, index);
            if (prevOffset < offset)
            {
                if (offset - prevOffset > currOffset - offset)
                {
                    index++;
                }
                break;
            }
            currOffset = prevOffset;
            index--;
        }
        return index < 0 ? 0 : index;
    }

    /// <summary>
    /// Converts a full-season position into a ListBox position by subtracting the window's first
    /// episode index; with the window starting at 10, episode 14 is list item 4.
    /// </summary>
    private double PreciseScrollHorizontalOffsetEpisodeList(int episodeIndex)
    {
        return this.PreciseScrollHorizontalOffset(EpisodesHorizontalListView, episodeIndex - GetEpisodeListBoxStartItemIndex);
    }

    /// <summary>
    /// Materializes episodes into the visible window without scrolling; the requested range is
    /// [startIndex, startIndex + count) clipped to the season, so 30 episodes with start 20 and
    /// count 12 give 20 through 29.
    /// </summary>
    private void UpdateEpisodesSourceAndScrollPositionOfCurrentSeasons(int startIndex,int showEpisodes2MuchExtraNumber)
    {
        int itemsCount = SeasonEpisodeEmCollection.Count;
        if (itemsCount == 0)
        {
            return;
        }

        int actualStartIndex = Math.Max(0, startIndex);
        int actualEndIndex = Math.Min(itemsCount, startIndex + showEpisodes2MuchExtraNumber);
        
        // A start past the last episode or a non-positive count leaves the window untouched.
        if(actualStartIndex >= actualEndIndex)
        {
            return;
        }

        // 首次加载时需要添加所有期望的项
        if (GetSeasonEpisodesVMList.Count == 0)
        {
            for (int i = actualStartIndex; i < actualEndIndex; i++)
            {
                var lazyItem = SeasonEpisodeEmCollection[i];
                GetSeasonEpisodesVMList.Add(lazyItem.Value);
            }
        }
        else
        {
            // 支持左右滑动时渐进补齐数据, 目前视图显示在listing中的起始与末尾下标
                var headBasePosistionIndex = GetSeasonEpisodesVMList[0].episodeStartIndex;
                // Filling from just before the head down to the new start, and from just after the
                // tail up to the new end, also closes any gap, so the window always stays one
                // ascending, contiguous run with no entry removed.
                var tailBasePosistionIndex = GetSeasonEpisodesVMList[GetSeasonEpisodesVMList.Count - 1].episodeStartIndex;
                
                // 向左补齐
                for (int i = headBasePosistionIndex - 1; i >= actualStartIndex; i--)
                {
                    var lazyItem = SeasonEpisodeEmCollection[i];
                    // Inserting each earlier episode at index 0 while counting down keeps the
                    // window in ascending order.
                    GetSeasonEpisodesVMList.Insert(0, lazyItem.Value);
                }
                
                // 向右补齐：同理
                for (int i = tailBasePosistionIndex + 1; i < actualEndIndex; i++)
                {
                    var lazyItem = SeasonEpisodeEmCollection[i];
                    GetSeasonEpisodesVMList.Add(lazyItem.Value);
                }
        }
        
        // 确保所有已经创建(展示)的项格式一致
        foreach (var item in GetSeasonEpisodesVMList)
        {
            // Entries added here and entries created before a resize are both brought to the
            // current card width.
            if (item.SeasonEpisodeGridWidth != SeasonEpisodeWidht)
            {
                item.SeasonEpisodeGridWidth = SeasonEpisodeWidht;
            }
        }
    }

    //scrollViewer停止滚动的时候重新定位
    private void EpisodeScrollViewerScrollCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        // The current start is passed as a ListBox position so the search begins near the previous
        // left edge, and the result is turned back into a season position.
        var newSeasonEpisodeCollectionStartIndex = this.ConvertScrollViewerOffsetToStartItemIndex(EpisodesHorizontalListView, SeasonEpisodeScrollViewer.HorizontalOffset, CurrSeasonEpisodes_StartIndex - GetEpisodeListBoxStartItemIndex); 
        this.CurrSeasonEpisodes_StartIndex = newSeasonEpisodeCollectionStartIndex + GetEpisodeListBoxStartItemIndex;
        // Materializing two pages from the new start prepares the page the right button would show
        // next.
        this.UpdateEpisodesSourceAndScrollPositionOfCurrentSeasons(CurrSeasonEpisodes_StartIndex, 2 * ShowEpisodes2MuchExtraNumber); 
        
        // Snaps the view so the nearest episode card lines up with the left edge.
        var newViewOffset = this.PreciseScrollHorizontalOffsetEpisodeList(CurrSeasonEpisodes_StartIndex);
        SeasonEpisodeScrollViewer.ChangeView(newViewOffset, null, null);
        CheckSwitchEpisodeListButtonEnable();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // Only a TVSeriesImageFileInfo triggers loading; any other parameter is just stored for
        // retries.
        if (e.Parameter is TVSeriesImageFileInfo imageFileInfo)
        {
            this.ViewModel.VideoTitle = MediaTitleBuilder.BuildLocalOtherHeader(imageFileInfo.ImageName);
            this.ViewModel.FileName = imageFileInfo.ImageName;
            this.ViewModel.FileSrcInfo = imageFileInfo.Base_File_Info?.drive_path_info?.file_path;
            // A page refresh raised by the view model reruns the same load as the first
            // navigation, still gated by the shared counter.
            this.RefreshPageEventHandlerHandler = async () => await this.RequestGetLocalSeriesFileInfoAsync(imageFileInfo);
            this.ViewModel.RefreshPageHandler += this.RefreshPageEventHandlerHandler;
            this.UpdateEpisodeTimeProgressHandler = this.UpdateEpisodesTimeProgressHandler;
            this.ViewModel.UpdateEpisodeTimeProgressHandler += this.UpdateEpisodeTimeProgressHandler;

            // Handlers are attached before the first load so progress updates that arrive during
            // it are not missed.
            await this.RequestGetLocalSeriesFileInfoAsync(imageFileInfo);
        }

        this.NavigationParameter = e.Parameter;
        base.OnNavigatedTo(e);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        if (this.RefreshPageEventHandlerHandler != null)
        {
            // Each handler is removed and its field cleared, so a second navigation away does
            // nothing.
            this.ViewModel.RefreshPageHandler -= this.RefreshPageEventHandlerHandler;
            this.RefreshPageEventHandlerHandler = null;
        }

        if (this.UpdateEpisodeTimeProgressHandler != null)
        {
            this.ViewModel.UpdateEpisodeTimeProgressHandler -= this.UpdateEpisodeTimeProgressHandler;
            this.UpdateEpisodeTimeProgressHandler = null;
        }


        base.OnNavigatedFrom(e);
    }

    // 播放进度变化时刷新对应剧集的进度显示
    private void UpdateEpisodesTimeProgressHandler(string fileId, TimeSpan watchedTime, TimeSpan totalTime)
    {
        // A null XamlRoot means the page is no longer in a visual tree, so there is nothing to
        // update.
        if (SeasonEpisodeScrollViewer?.XamlRoot == null)
        {
            return;
        }

        // Only materialized episodes are searched, and only the first one whose file id matches is
        // updated.
        for (int i = 0; i < GetSeasonEpisodesVMList.Count; i++)
        {
            var item = GetSeasonEpisodesVMList[i];
            if (item.Base_File_Info?.id != fileId)
            {
                continue;
            }

            // total_duration is a whole number of seconds; when it is zero the player's total is
            // used instead and written back so later updates reuse it.
            var totalDuration = item.Base_File_Info.total_duration;
            if (totalDuration == 0)
            {
                totalDuration = (uint)Math.Max(totalTime.TotalSeconds, 0d);
                if (totalDuration > 0)
                {
                    item.Base_File_Info.total_duration = totalDuration;
                }
            }

            if (totalDuration > 0)
            {
                double totalMilliseconds = totalDuration * 1000d;
                // Durations too large for TimeSpan fall back to zero before formatting.
                totalMilliseconds = totalMilliseconds < TimeSpan.MaxValue.TotalMilliseconds ? totalMilliseconds : 0d;
                item.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(watchedTime, TimeSpan.FromMilliseconds(totalMilliseconds));
                // Percentage of the episode watched: 600 watched seconds of a 2400 second episode
                // give 25.
                item.PlaybackProgressBar = (int)(100d * (watchedTime.TotalSeconds / totalDuration));
            }
            else
            {
                item.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(watchedTime, TimeSpan.Zero);
            }

            // Forces a layout pass so the new progress shows at once.
            SeasonEpisodeScrollViewer?.UpdateLayout();
            return;
        }
    }

    //加载本地文件时Query Tmdb info,
    private async Task RequestGetLocalSeriesFileInfoAsync(TVSeriesImageFileInfo imageFileInfo)
    {
        try
        {
            // Only the call whose increment yields 1 loads; overlapping calls fall straight
            // through to the decrement.
            if (Interlocked.Increment(ref _tVSeriesPlayListSetCnt) == 1)
            {
                // IsDataloadOk is only set back to true when the detail request returns; an
                // exception leaves it false.
                this.ViewModel.IsDataloadOk = false;
                await this.RequestForTmdb_Detail_Async(imageFileInfo.ImageTmdbId);
                this.ViewModel.IsDataloadOk = true;
            }
        }
        finally
        {
            // The decrement runs in a finally, so an exception thrown while awaiting the detail
            // request still brings the counter back down.
            Interlocked.Decrement(ref _tVSeriesPlayListSetCnt);
        }
    }

    // 查询电视剧详情并刷新季、剧集列表等信息
    private async Task<bool> RequestForTmdb_Detail_Async(string seriesId)
    {
        // The loading indicator is always hidden again by the finally block, whatever path
        // returns.
        ViewModel.IsShowLoadingProgress = true;
        try
        {
            var detailRes = await NtHelper.Query_TVSeriesDetails(seriesId);
            // A null response sends the shell to the network error page with a retry command that
            // renavigates here.
            if (detailRes == null)
            {
                LogService.Log("Query_TVSeriesDetails failed, response is null");
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoDetailInfo), false);
                return false;
            }

            // Code 10011 signs the account out and shows the logged-out page instead of offering a
            // retry.
            if (detailRes?.code == 10011)
            {
                LogService.Log("Query_TVSeriesDetails failed, the login has expired");
                GlobalSetting.Instance.ExitLoginAccount();
                ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName, null, false);
                return false;
            }

            if (detailRes?.data == null)
            {
                LogService.Log("Query_TVSeriesDetails failed, response data is null");
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoDetailInfo), false);
                return false;
            }

            TVSeriesDetail = detailRes.data;
            ViewModel.VideoCategoryLabel = string.Join(' ', TVSeriesDetail.type);
            // The menu is built on the UI thread and awaited, because it sets
            // SeasonMenuFlyout_CurrItemIndex before the range check below.
            await UIDispatcher.EnqueueAsync(BuildSeasonContextMenuItems, DispatcherQueuePriority.Normal);

            // A season position left over from an earlier load that no longer fits the new season
            // list falls back to the first season.
            SeasonMenuFlyout_CurrItemIndex = SeasonMenuFlyout_CurrItemIndex >= TVSeriesDetail.seasons.Count ? 0 : SeasonMenuFlyout_CurrItemIndex;
            if (TVSeriesDetail.seasons.Count == 0)
            {
                LogService.Log($"The TV series has no seasons, id:{seriesId}");
                SeasonSelectButton.Visibility = Visibility.Collapsed;
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetVideoDetailInfo), false);
                return false;
            }

            // 默认播放上次播放的剧集
            CurrEpisodes_StartItemIndex = TVSeriesDetail.seasons[SeasonMenuFlyout_CurrItemIndex].last_played_episode ?? CurrEpisodes_StartItemIndex;
            CurrEpisodes_StartItemIndex = CurrEpisodes_StartItemIndex >= 0 ? CurrEpisodes_StartItemIndex : 0;
            // The season button is shown only when the menu has at least one item.
            SeasonSelectButton.Visibility = SeasonEpisodeContextMenuItems_SelectedLayout.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            // The season switch must finish before the size handlers run, since they page over the
            // episode and cast lists it fills.
            await this.SwitchSeasonEpisodeSelectionAsync(SeasonMenuFlyout_CurrItemIndex, CurrEpisodes_StartItemIndex);

            //修改相似作品的Avatar(因为让季选框的宽度能自适应内容他的宽度设置的是动态计算的相似作品的数量, 所以这里对相似作品列表的宽度初始化要在设置季信息之后)
            OnEpisodeGridSizeChanged(this, null);
            OnActorAvatarGridSizeChanged(this, null);
            return true;
        }
        finally
        {
            ViewModel.IsShowLoadingProgress = false;
        }
    }

    // 构建季选择菜单项
    private void BuildSeasonContextMenuItems()
    {
        bool found = false;
        // Items from an earlier load are dropped so repeated loads do not duplicate seasons.
        SeasonEpisodeContextMenuItems_SelectedLayout.Clear();

        for (int i = 0; i < TVSeriesDetail!.seasons.Count; i++)
        {
            // Both patterns must match for the formatted label to be used: for a short_name of 第3集
            // the number pattern captures 3 and the label becomes SelectTVSeriesSeasonText with 3;
            // otherwise short_name is shown as it is.
            var seasonSuffixMatch = Regex.Match(TVSeriesDetail.seasons[i].short_name, pattern: @"^\S*[\u5b63|集]");
            var seasonNumberMatch = Regex.Match(TVSeriesDetail.seasons[i].short_name, pattern: @"(?<=第)\s*\d*\s*(?=[\u5b63|集])");

            // The label text comes from the whole number match, which can include the spaces the
            // pattern allows around the digits.
            ToggleMenuFlyoutItem _item = new()
            {
                Text = seasonSuffixMatch.Success && seasonNumberMatch.Success? string.Format(global::Resources.Resources.CommonStrings.SelectTVSeriesSeasonText, seasonNumberMatch.Groups[seasonNumberMatch.Name].Value) : TVSeriesDetail.seasons[i].short_name,
                Tag = TVSeriesDetail.seasons[i].last_played_episode ?? 0,
                Command = this.SetSeasonContextMenuItemSelectCommand,
                CommandParameter = i,
                Width = MenuFlyoutItemWidth,
                Height = MenuFlyoutItemHeight
            };

            SeasonEpisodeContextMenuItems_SelectedLayout.Add(_item);

            // 匹配上次播放的季
            if (!found && seasonNumberMatch.Success && TVSeriesDetail.last_played_season.ToString() == seasonNumberMatch.Value.ToString())
            {
                SeasonMenuFlyout_CurrItemIndex = i;
                ViewModel.CurrentSeasonText = SeasonEpisodeContextMenuItems_SelectedLayout[SeasonMenuFlyout_CurrItemIndex].Text;
                found = true;
            }
        }

        if (!found)
        {
            // Without a text match the season number is treated as one-based: last played season 2
            // selects position 1, a null keeps the current position, and a negative result is
            // clamped to 0 next.
            SeasonMenuFlyout_CurrItemIndex = TVSeriesDetail.last_played_season - 1 ?? SeasonMenuFlyout_CurrItemIndex;
            SeasonMenuFlyout_CurrItemIndex = SeasonMenuFlyout_CurrItemIndex >= 0 ? SeasonMenuFlyout_CurrItemIndex : 0;
            // The button text follows the chosen index, and falls back to the first season when
            // the index lies beyond the list.
            ViewModel.CurrentSeasonText = SeasonMenuFlyout_CurrItemIndex < SeasonEpisodeContextMenuItems_SelectedLayout.Count ? SeasonEpisodeContextMenuItems_SelectedLayout[SeasonMenuFlyout_CurrItemIndex].Text : SeasonEpisodeContextMenuItems_SelectedLayout.Count > 0 ?SeasonEpisodeContextMenuItems_SelectedLayout[0].Text: global::Resources.Resources.CommonStrings.EmptyText;
        }
    }

    /// <summary>
    /// 电视剧不同季数选择后调用
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <returns></returns>
    [RelayCommand]
    private async Task SetSeasonContextMenuItemSelectAsync(int itemIndex)
    {
        // Picking the current season again, or a position outside the menu, skips the reload but
        // still reruns the layout below.
        if (itemIndex != SeasonMenuFlyout_CurrItemIndex && itemIndex < SeasonEpisodeContextMenuItems_SelectedLayout.Count)
        {
            ViewModel.CurrentSeasonText = SeasonEpisodeContextMenuItems_SelectedLayout[itemIndex].Text;
            SeasonMenuFlyout_CurrItemIndex = itemIndex;
            //设置当前季的集数开始序号
            CurrEpisodes_StartItemIndex = (int)SeasonEpisodeContextMenuItems_SelectedLayout[itemIndex].Tag;
            await SwitchSeasonEpisodeSelectionAsync(SeasonMenuFlyout_CurrItemIndex, CurrEpisodes_StartItemIndex);
        }

        //修改相似作品的Avatar(因为让季选框的宽度能自适应内容他的宽度设置的是动态计算的相似作品的数量, 所以这里对相似作品列表的宽度初始化要在设置季信息之后)
        try
        {
            OnEpisodeGridSizeChanged(this, null);
            OnActorAvatarGridSizeChanged(this, null);
        }
        catch (ArgumentException ex)
        {
            LogService.Log($"ToggleMenuFlyoutItem clicked, SetSeasonContextMenuItemSelectAsync error:{ex.Message}");
        }
    }

    public void OnSeasonContextMenuOpening(object? sender, object e)
    {
        MenuFlyout? seasonFlyout = sender as MenuFlyout;
        // Clearing first detaches the items added on the previous opening, so the same cached
        // items can be added again.
        seasonFlyout?.Items.Clear();

        foreach (var item in SeasonEpisodeContextMenuItems_SelectedLayout)
        {
            item.IsChecked = false;
            // Checks every item whose text equals the current season text, so seasons sharing a
            // label are checked together.
            if (item.Text == ViewModel.CurrentSeasonText)
            {
                item.IsChecked = true;
            }

            seasonFlyout?.Items.Add(item);
        }
    }

    /// <summary>
    /// 演员Gird内容变化(窗口大小变化和数据变化会触发) 
    /// </summary>
    public void OnActorAvatarGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        try
        {
            //记录页面宽度保存在ViewModel中,用于在切集计算当前集数序号时调用
            ViewModel.PageActualWidth = this.ActualWidth; 
            // Nothing is laid out when the season has no cast.
            int ListViewItemCount = ActorAvatarEmCollection.Count;
            if (ListViewItemCount == 0)
            {
                return;
            }

            // 使用 ScrollViewer的实际宽度
            double scrollViewWidth = ActorAvatarScrollViewer?.ViewportWidth ?? 0;
            if (scrollViewWidth <= 0)
                return;

            // 计算容器可以容纳的item数量（包括间距）
            double itemWithMargin = ActorAvatarGridBlockOffset + ActorAvatarImageSize;
            // One gap is added back because n avatars need only n-1 gaps: a 500 pixel viewport
            // fits (500+16)/92 = 5 avatars.
            int itemCount = (int)((scrollViewWidth + ActorAvatarGridBlockOffset) / itemWithMargin);
            if (itemCount <= 0)
            {
                return;
            }

            // 计算每个item的宽度（均分可用空间，减去间距）
            double totalSpacing = (itemCount - 1) * ActorAvatarGridBlockOffset;
            // The remaining space is shared out: (500-4-64)/5 = 86.4 pixels per avatar in that
            // example.
            double avatarGridWidth = (scrollViewWidth - ActorAvatarScrollViewerWidthPadding - totalSpacing) / itemCount;

            // 设置width
            foreach (var item in ActorAvatarEmCollection)
            {
                item.ActorAvatarGridWidth = avatarGridWidth;
            }

            All_ActorAvatar_Number = ListViewItemCount;
            ActorAvatarGridWidth = avatarGridWidth;


            // When every avatar fits, the list starts at the first avatar and paging is disabled.
            if (ListViewItemCount <= itemCount) // 就一页展示完的情况
            {
                this.ActorAvatarCollection_Remainder_Items_Count = ListViewItemCount;
                this.FirstActorAvatarActualWidthOffset = 0;
            }
            else  // 需要翻页的情况
            {
                // When paging is needed, one page is the number of avatars that fit.
                this.ActorAvatarCollection_Remainder_Items_Count = itemCount;

                var extraNumber = ListViewItemCount - itemCount; //超出的item数量
                // Clamps the left edge so the last page is full: with 12 avatars and 5 per page,
                // index 9 becomes 7.
                if (this.FirstActorAvatarActualWidthOffset > extraNumber)
                {
                    this.FirstActorAvatarActualWidthOffset = extraNumber;
                }
                // A first estimate from the uniform layout is applied at once; the debounced step
                // below replaces it with a measured offset.
                var viewOffsetValue = this.FirstActorAvatarActualWidthOffset * (avatarGridWidth + ActorAvatarGridBlockOffset);

                //让最后一个Avatar或者n个Avatar显示出来是必须的,这样才能触发加载事件
                ActorAvatarScrollViewer.ScrollToHorizontalOffset(viewOffsetValue);

                // 更新窗口大小后会刷新View的大小，手动切换到对应的Grid
                var newViewOffsetSafe = this.FirstActorAvatarActualWidthOffset;
                // The captured index is applied 150 ms after the last resize; index 0 skips
                // measuring and goes straight to offset 0.
                _actorAvatarListScrollViewerDebounce.Debounce(() =>
                {
                    var newViewOffset = newViewOffsetSafe == 0? 0 : this.PreciseScrollHorizontalOffset(this.ActorAvatarGridLineView, newViewOffsetSafe);
                    
                    ActorAvatarScrollViewer.ChangeView(newViewOffset, null, null);
                }, TimeSpan.FromMilliseconds(150), false);
            }
            this.CheckSwitchActorAvatarListButtonEnable();
        }
        catch (Exception ex)
        {

            LogService.Log($"SearchPage:ActorGridChanged:exception detail = {ex.Message}");
        }
    }

    /// <summary>
    /// 集数Avatar Gird内容变化(窗口大小变化和数据变化会触发) 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void OnEpisodeGridSizeChanged(object sender, SizeChangedEventArgs args)
    {
        try
        {
            //记录页面宽度保存在ViewModel中,用于在切集计算当前集数序号时调用
            ViewModel.PageActualWidth = this.ActualWidth;
            // Nothing is laid out when the season has no playable episodes.
            var allSeasonEpisodesItemsCount = SeasonEpisodeEmCollection.Count;
            if (allSeasonEpisodesItemsCount == 0)
            {
                return;
            }

            // 使用 ScrollViewer的实际宽度
            double scrollViewWidth = SeasonEpisodeScrollViewer?.ViewportWidth ?? 0;
            if (scrollViewWidth <= 0)
                return;

            // 计算容器可以容纳的item数量（包括item间距）
            double itemWidthMargin = EpisodesHorizontalListViewOffset + SeasonEpisodeDefaultWidth;
            // Unlike the cast list, each card reserves a full gap: an 800 pixel viewport fits
            // 800/184 = 4 cards.
            var seasonEpisodeGridCount = (int)(scrollViewWidth / itemWidthMargin);
            if (seasonEpisodeGridCount <= 0)
            {
                return;
            }

            // 计算每个item的宽度（均分可用空间）
            var realSeasonEpisodeGridWidht = (scrollViewWidth - seasonEpisodeGridCount * EpisodesHorizontalListViewOffset) / seasonEpisodeGridCount;
            AllSeasonEpisodes_AllRange_Number = allSeasonEpisodesItemsCount;
            SeasonEpisodeWidht = realSeasonEpisodeGridWidht;

            // When every episode fits, the window starts at 0 and holds the whole season.
            if (allSeasonEpisodesItemsCount <= seasonEpisodeGridCount) // 就一页展示完的情况
            {
                ShowEpisodes2MuchExtraNumber = allSeasonEpisodesItemsCount;
                this.CurrSeasonEpisodes_StartIndex = 0;
                this.UpdateEpisodesSourceAndScrollPositionOfCurrentSeasons(CurrSeasonEpisodes_StartIndex, allSeasonEpisodesItemsCount);
            }
            else  // 需要翻页的情况
            {
                ShowEpisodes2MuchExtraNumber = seasonEpisodeGridCount;
                var extraNumber = allSeasonEpisodesItemsCount - seasonEpisodeGridCount; //超出的item数量
                // Clamps the start so the last page is full and never negative: with 30 episodes
                // and 4 per page, start 28 becomes 26.
                if (CurrSeasonEpisodes_StartIndex > extraNumber)
                {
                    this.CurrSeasonEpisodes_StartIndex = extraNumber;
                }

                if (CurrSeasonEpisodes_StartIndex < 0)
                {
                    this.CurrSeasonEpisodes_StartIndex = 0;
                }
                // Two pages from the start are materialized so the right button has its next page
                // ready.
                this.UpdateEpisodesSourceAndScrollPositionOfCurrentSeasons(CurrSeasonEpisodes_StartIndex, 2 * ShowEpisodes2MuchExtraNumber);

                // The offset is measured from realized containers, so it is applied once now and
                // again after the debounce, when the list has been laid out at the new size.
                var viewOffset = this.PreciseScrollHorizontalOffsetEpisodeList(CurrSeasonEpisodes_StartIndex);
                // 让正在播放的集显示出来是必须的,这样才能触发加载事件
                SeasonEpisodeScrollViewer.ScrollToHorizontalOffset(viewOffset);

                // 更新窗口大小后会刷新View的大小，手动切换到对应的Grid
                var viewOffsetSafe = CurrSeasonEpisodes_StartIndex;
                // The captured start is re-measured and applied 150 ms after the last resize.
                _episodesListScrollViewerDebounce.Debounce(() =>
                {
                    var newViewOffset = PreciseScrollHorizontalOffsetEpisodeList(viewOffsetSafe);
                    SeasonEpisodeScrollViewer.ChangeView(newViewOffset, null, null);
                }, TimeSpan.FromMilliseconds(150), false);
            }

            this.CheckSwitchEpisodeListButtonEnable();
        }
        catch (Exception ex)
        {
            LogService.Log($"SeasonEpisodesListView:OnEpisodeGridSizeChanged:exception detail = {ex.Message}");
        }
    }

    //剧集列表—>左按钮点击事件
    private void LeftButtonOfEpisodeListClick(object sender, RoutedEventArgs e)
    {
        var currLeftBtnClickStartItemIndex = this.GetEpisodeListBoxStartItemIndex; // 记录点击左侧按钮前列表的开始剧集序号
        // Steps back one page, stopping at the first episode.
        if (CurrSeasonEpisodes_StartIndex - ShowEpisodes2MuchExtraNumber <= 0)
        {
            this.CurrSeasonEpisodes_StartIndex = 0;
        }
        else
        {
            this.CurrSeasonEpisodes_StartIndex = CurrSeasonEpisodes_StartIndex - ShowEpisodes2MuchExtraNumber;
        }

        this.UpdateEpisodesSourceAndScrollPositionOfCurrentSeasons(CurrSeasonEpisodes_StartIndex, 2 * ShowEpisodes2MuchExtraNumber);

        var episodeIndex = CurrSeasonEpisodes_StartIndex;
        // When the window grew at its head, everything already shown moved right inside the list.
        if (GetEpisodeListBoxStartItemIndex < currLeftBtnClickStartItemIndex)
        {
            // 列表头部插入了新项, 先保持原来的位置, 再滚动到目标位置
            EpisodesHorizontalListView.UpdateLayout();
            var newEpisodeListViewOffset = PreciseScrollHorizontalOffsetEpisodeList(currLeftBtnClickStartItemIndex);
            // Jumps without animation to where the previous first episode now sits, so the view
            // does not appear to move; with 4 per page and start 8, this is the episode at season
            // position 8, now list item 4.
            this.SeasonEpisodeScrollViewer.ChangeView(newEpisodeListViewOffset, null, null, true);
            // After a short delay on the dispatcher the view animates to the new start, list item
            // 0 in that example.
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(async () =>
            {
                await Task.Delay(10);
                var viewOffset = PreciseScrollHorizontalOffsetEpisodeList(episodeIndex);
                SeasonEpisodeScrollViewer.ChangeView(viewOffset, null, null);
            }));
        }
        else
        {
            var viewOffset = PreciseScrollHorizontalOffsetEpisodeList(episodeIndex);
            SeasonEpisodeScrollViewer.ChangeView(viewOffset, null, null);
        }
        CheckSwitchEpisodeListButtonEnable();
    }

    //剧集列表—>右按钮点击事件
    private void RightButtonOFEpisodeListClick(object sender, RoutedEventArgs e)
    {
        // Steps forward one page, or to the last full page when fewer than two pages remain: with
        // 30 episodes and 4 per page, start 24 goes to 26 and start 20 to 24.
        if (CurrSeasonEpisodes_StartIndex + ShowEpisodes2MuchExtraNumber * 2 >= AllSeasonEpisodes_AllRange_Number)
        {
            CurrSeasonEpisodes_StartIndex = AllSeasonEpisodes_AllRange_Number - ShowEpisodes2MuchExtraNumber;
        }
        else
        {
            CurrSeasonEpisodes_StartIndex = CurrSeasonEpisodes_StartIndex + ShowEpisodes2MuchExtraNumber;
        }
        UpdateEpisodesSourceAndScrollPositionOfCurrentSeasons(CurrSeasonEpisodes_StartIndex, 2 * ShowEpisodes2MuchExtraNumber);

        var viewOffset = PreciseScrollHorizontalOffsetEpisodeList(CurrSeasonEpisodes_StartIndex);
        SeasonEpisodeScrollViewer.ChangeView(viewOffset, null, null);
        CheckSwitchEpisodeListButtonEnable();
    }

    // 点击简介中的"更多"显示完整简介
    private async void DescriptionHyperlinkClick(object sender, RoutedEventArgs e)
    {
        // Does nothing when the dialog element is absent.
        if (DescriptionDialog == null)
        {
            return;
        }

        // A ContentDialog needs the XamlRoot of the window it appears in before it can be shown.
        DescriptionDialog.XamlRoot = this.XamlRoot;
        await ContentDialogHelper.ShowAsync(DescriptionDialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
    }

    private void CloseDescriptionDialogClick(object sender, RoutedEventArgs e)
    {
        DescriptionDialog.Hide();
    }

    /// <summary> 
    /// 右键选中事件
    /// </summary>
    /// <param name="item"></param>
    [RelayCommand]
    private void EpisodeListBoxRightClick(ListBoxItem item)
    {
        // 只有没有选中的时候才可以实现右键选中事件
        if(!item.IsSelected)
            item.IsSelected = true;
    }

    /// <summary>
    /// Selects the clicked row when it is not already selected, which raises the list's
    /// SelectionChanged handler.
    /// </summary>
    [RelayCommand]
    private void EpisodeListBoxLeftClick(ListBoxItem item)
    {
        if(!item.IsSelected)
            item.IsSelected = true;
    }

    /// <summary>
    /// 点击播放
    /// </summary>
    /// <param name="item"></param>
    [RelayCommand]
    private async void EpisodeListBoxPlayButtonClick(ListBoxItem item)
    {
        // Selecting first lets the SelectionChanged handler set CurrEpisodes_StartItemIndex from
        // the clicked row, the value PlayCurrentSeasonEpisodeAsync reads.
        if (!item.IsSelected)
        {
            item.IsSelected = true; //SelectionChanged事件将被触发
        }

        await this.PlayCurrentSeasonEpisodeAsync();
    }

    // 播放按钮点击
    private async void PlayButtonClick(object sender, RoutedEventArgs e)
    {
        await this.PlayCurrentSeasonEpisodeAsync();
    }

    /// <summary>
    /// 当前季剧集选中事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void EpisodesHorizontalListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Selections that are not episode entries, such as a cleared selection, are logged and
        // ignored.
        if (EpisodesHorizontalListView.SelectedItem is not SeasonEpisodeInfo selectedItem)
        {
            LogService.Log($"SeasonEpisodesListView(HorizonListBox)SelectionChanged: current selected item isn't in the SeasonEpisodeEmCollection, currSel:{EpisodesHorizontalListView.SelectedItem}");
            return;
        }

        //处理记录当前选中项
        if (LastSelectedEpisodeItem != null && LastSelectedEpisodeItem != selectedItem)
        {
            // Only one entry carries the selected flag at a time.
            LastSelectedEpisodeItem.IsSelectedItem = false;
        }

        selectedItem.IsSelectedItem = true;
        LastSelectedEpisodeItem = selectedItem;
        // Stores the season position of the selection; GetSelectedEpisodeInfo counts only episodes
        // with files, as the episode list does, so the two positions line up.
        CurrEpisodes_StartItemIndex = selectedItem.episodeStartIndex;

        var selectedEpisode = GetSelectedEpisodeInfo();
        if (selectedEpisode != null)
        {
            await this.UpdateSelectionEpisodeInfo(selectedEpisode);
        }
    }

    /// <summary>
    /// 设置选中剧集信息
    /// </summary>
    /// <param name="selectedEpisodeInfo"></param>
    public async Task UpdateSelectionEpisodeInfo(NtHelperRecord.TVSeries_Detail_RES.Episodes selectedEpisodeInfo)
    {
        // Only the first file of an episode is used; an episode without files leaves the shown
        // info unchanged.
        if (selectedEpisodeInfo.files == null || selectedEpisodeInfo.files.Count == 0)
        {
            LogService.Log($"selectedEpisodeInfo.files is null, selectedEpisodeInfo.name:{selectedEpisodeInfo.name}");
            return;
        }

        // A size of zero leaves the previous file size text in place.
        if (selectedEpisodeInfo.files[0].size > 0)
        {
            ViewModel.FileSize = Humanizer.ByteConversionGBMBKB(selectedEpisodeInfo.files[0].size);
        }

        // 解析绝对路径
        string devicePath = selectedEpisodeInfo.files[0].drive_path_info.file_path;
        Humanizer.SplitFileSrcPath(in devicePath, out string filePath, out string currFileName);

        // 网盘用户名
        string userName = await NetDiskHelper.GetNetDiskUserName(selectedEpisodeInfo.files[0].drive_path_info.drive_type, selectedEpisodeInfo.files[0].drive_path_info.drive_user_id);

        ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(selectedEpisodeInfo.files[0].drive_path_info.drive_type, userName, filePath);
        ViewModel.FileName = currFileName;                       //文件名
        ViewModel._CurrVideoFileId = selectedEpisodeInfo.files[0].id;     //Id
        ViewModel.VideoTimeSpan = Humanizer.ToDuration2(selectedEpisodeInfo.files[0].total_duration); // 总时长
        // The season number is used only when the current season position is valid for the loaded
        // detail.
        var currentSeasonIndex = TVSeriesDetail?.seasons?.Count > 0 && SeasonMenuFlyout_CurrItemIndex >= 0 && SeasonMenuFlyout_CurrItemIndex < TVSeriesDetail!.seasons.Count ? (int?)TVSeriesDetail.seasons[SeasonMenuFlyout_CurrItemIndex].index : null;
        var hasMultipleEpisodes = SeasonEpisodeEmCollection.Count > 1;
        var watchedDuration = selectedEpisodeInfo.files[0].watched_duration;

        string currentEpisodePlayStateText;
        // Seasons with one playable episode drop the episode part: season 2, episode 5 gives "S 2
        // E 5" with several episodes, "S 2" with one, and the Play resource text when no season is
        // known either.
        if (hasMultipleEpisodes && currentSeasonIndex.HasValue)
        {
            currentEpisodePlayStateText = $"S {currentSeasonIndex.Value} E {selectedEpisodeInfo.index}";
        }
        else if (hasMultipleEpisodes)
        {
            currentEpisodePlayStateText = $"E {selectedEpisodeInfo.index}";
        }
        else if (currentSeasonIndex.HasValue)
        {
            currentEpisodePlayStateText = $"S {currentSeasonIndex.Value}";
        }
        else
        {
            currentEpisodePlayStateText = global::Resources.Resources.Button.Play;
        }

        ViewModel._StartPlayTimeSpanFormat = currentEpisodePlayStateText;
        // An unwatched episode shows Play; otherwise the state text is followed by the watched
        // duration, scaled by 1000 as the episode cards also do.
        ViewModel.StartPlayTimeSpan = watchedDuration == 0 ? global::Resources.Resources.Button.Play : currentEpisodePlayStateText + Humanizer.ToDuration4(watchedDuration * 1000); // 已播时长
        ViewModel.VideoResolution = Humanizer.GetFormatResolution(selectedEpisodeInfo.files[0].resolution_width, selectedEpisodeInfo.files[0].resolution_height);
    }

    /// <summary>
    /// 电视封面加载失败
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // 设置默认封面
        var image = sender as Image;
        if (image != null)
        {
            // Replaces the failed cover with an image from the application's resources.
            image.Source = new BitmapImage(new Uri(global::Resources.Resources.Evtavo.服务器开小差啦__错误代码0x40010002));
        }
    }


    /// <summary>
    /// 电视封面加载成功，隐藏占位封面并标记已加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // Tag set to true marks the cover as opened, which stops RefershImageAction from swapping
        // the background later.
        TeleplayCoverPlaceholderImage.Tag = true;
        TeleplayCoverPlaceholderImage.Source = null;
    }

    public static void SetTVSeriesPlayListQueueToPlayer(NtHelperRecord.TVSeries_Detail_RES.Data? tvSeriesDetailInfo, MediaViewModel currMediaItem)
    {
        // Queue order follows the detail data: seasons, then versions, then episodes; episodes
        // without files are left out.
        List<MediaViewModel> totalTVMedia = new();
        if (tvSeriesDetailInfo?.seasons != null)
        {
            foreach (var tv_season in tvSeriesDetailInfo.seasons)
            {
                foreach (var version in tv_season.versions)
                {
                    foreach (var episode in version.episodes)
                    {
                        if (episode.files == null || episode.files.Count == 0)
                        {
                            continue;
                        }

                        //当前播放的剧集直接加入
                        if (episode.files[0].id == currMediaItem.PlayRelatedInfo.Base_File_Info.id)
                        {
                            currMediaItem.PlayRelatedInfo.IsOnlyOneSeason = tvSeriesDetailInfo?.only_one_season ?? true;
                            totalTVMedia.Add(currMediaItem);
                            continue;
                        }
                        
                        // Titles use the series name, or the season name when the series name is
                        // null.
                        var mediaTitles = MediaTitleBuilder.BuildLocalSeriesTitles(tvSeriesDetailInfo?.name ?? tv_season.name, episode);
                        var playRelatedInfo = new PlayRelatedInfo(EmMediaType.EmMediaType_TVEPISODE, episode.files[0],
                                                                 string.IsNullOrEmpty(episode.poster_image) ? null : new Uri(episode.poster_image),
                                                                 mediaTitles.PlayerTitle,
                                                                 tvSeriesDetailInfo?.tmdb_id ?? string.Empty,
                                                                 tvSeriesDetailInfo?.id ?? string.Empty,
                                                                 tv_season.id,
                                                                 tv_season.index,
                                                                 episode.index,
                                                                 tvSeriesDetailInfo?.only_one_season ?? true,
                                                                 sessionTitle: mediaTitles.SessionTitle,
                                                                 sessionSubtitle: mediaTitles.SessionSubtitle);

                        // Other episodes are queued as empty media items built from their playback
                        // info.
                        totalTVMedia.Add(MainWindowManager.CreateEmptyMediaViewModel(playRelatedInfo));
                    }
                }
            }
        }

        // An empty list leaves the player's queue unchanged.
        if (totalTVMedia.Count > 0)
        {
            App.GetService<MainWindowManager>().SetQueue(totalTVMedia);
        }
    }

    /// <summary>
    /// 服务器超时，请求失败重新获取
    /// </summary>
    public async void OnRetryGetVideoDetailInfo(object sender)
    {
        // Navigates to this page again with the stored navigation parameter, which reruns the
        // load.
        ShellPage.ShellNavigateToPage(sender, typeof(TVSeriesVideoDetailViewModel).FullName, NavigationParameter, false);
    }

    #region private

    //演员列表向左滚动
    private void ActorGridListScroll2Left(object sender, RoutedEventArgs e)
    {
        // Steps back one page of avatars, stopping at the first one.
        if (FirstActorAvatarActualWidthOffset - ActorAvatarCollection_Remainder_Items_Count <= 0)
        {
            FirstActorAvatarActualWidthOffset = 0;
        }
        else
        {
            FirstActorAvatarActualWidthOffset -= ActorAvatarCollection_Remainder_Items_Count;
        }

        // Index 0 goes straight to offset 0 without measuring containers.
        var newViewOffset = FirstActorAvatarActualWidthOffset == 0? 0 : this.PreciseScrollHorizontalOffset(this.ActorAvatarGridLineView, this.FirstActorAvatarActualWidthOffset);
        
        ActorAvatarScrollViewer.ChangeView(newViewOffset, null, null);
        CheckSwitchActorAvatarListButtonEnable();
    }

    //演员列表向右滚动
    private void ActorGridListScroll2Right(object sender, RoutedEventArgs e)
    {
        // Steps forward one page, or to the last full page when fewer than two remain: with 12
        // avatars and 5 per page, index 5 goes to 7.
        if (FirstActorAvatarActualWidthOffset + ActorAvatarCollection_Remainder_Items_Count * 2 >= All_ActorAvatar_Number)
        {
            FirstActorAvatarActualWidthOffset = All_ActorAvatar_Number - ActorAvatarCollection_Remainder_Items_Count;
        }
        else
        {
            FirstActorAvatarActualWidthOffset += ActorAvatarCollection_Remainder_Items_Count;
        }
        var newViewOffset = FirstActorAvatarActualWidthOffset == 0? 0 : this.PreciseScrollHorizontalOffset(this.ActorAvatarGridLineView, this.FirstActorAvatarActualWidthOffset);
        
        ActorAvatarScrollViewer.ChangeView(newViewOffset, null, null);
        CheckSwitchActorAvatarListButtonEnable();
    }

    // 计算列表中指定项相对于第一项的水平偏移量
    private double PreciseScrollHorizontalOffset(ListBox listBox, int itemIndex)
    {
        double offset = 0d;
        // Returns 0 for an empty list or an index outside the list; the offset is measured against
        // the first container's position in the window, so it is correct only while both
        // containers are realized.
        if (listBox.Items.Count == 0 || itemIndex < 0 || itemIndex >= listBox.Items.Count)
        {
            return offset;
        }

        // When the first container is not realized, this point stays at the origin and the result
        // becomes the target's window position.
        var firstItemPoint = new Point(0, 0);
        if (listBox.ContainerFromItem(listBox.Items[0]) is ListBoxItem firstContainer)
        {
            firstItemPoint = firstContainer.TransformToVisual(firstContainer.XamlRoot.Content).TransformPoint(new Point(0, 0));
        }

        if (listBox.ContainerFromItem(listBox.Items[itemIndex]) is ListBoxItem itemContainer)
        {
            // Both positions are taken in the same window coordinates, so the difference does not
            // depend on the current scroll position.
            var itemPoint = itemContainer.TransformToVisual(itemContainer.XamlRoot.Content).TransformPoint(new Point(0, 0));
            offset = itemPoint.X - firstItemPoint.X;
        }

        return offset;
    }

    private void CheckSwitchActorAvatarListButtonEnable()
    {
        // With 12 avatars, 5 per page and the left edge at 7, left paging is enabled and right
        // paging is not, since 7+5 is not below 12.
        ViewModel.IsCanLeftSwichActorAvatarList = FirstActorAvatarActualWidthOffset != 0;
        ViewModel.IsCanRightSwichActorAvatarList = FirstActorAvatarActualWidthOffset + ActorAvatarCollection_Remainder_Items_Count < ActorAvatarEmCollection.Count;
        ViewModel.IsShowLeftRightSwichActorAvatarList = ViewModel.IsCanLeftSwichActorAvatarList || ViewModel.IsCanRightSwichActorAvatarList;
    }

    private void CheckSwitchEpisodeListButtonEnable()
    {
        // Same rules as the cast buttons, applied to the episode window start and the full season
        // count.
        ViewModel.IsCanLeftSwichSeasonEpisodeList = CurrSeasonEpisodes_StartIndex != 0;
        ViewModel.IsCanRightSwichSeasonEpisodeList = CurrSeasonEpisodes_StartIndex + ShowEpisodes2MuchExtraNumber < SeasonEpisodeEmCollection.Count;
        ViewModel.IsShowLeftRightSwichSeasonEpisodeList = ViewModel.IsCanLeftSwichSeasonEpisodeList || ViewModel.IsCanRightSwichSeasonEpisodeList;
    }

    //遍历指定季与集；Get Specified episodes
    private NtHelperRecord.TVSeries_Detail_RES.Episodes? GetSelectedEpisodeInfo()
    {
        // Uses the current season position and the selected episode's position in the full season
        // list.
        return GetEpisodeItemInCollection(SeasonMenuFlyout_CurrItemIndex, CurrEpisodes_StartItemIndex);
    }

    private NtHelperRecord.TVSeries_Detail_RES.Episodes? GetEpisodeItemInCollection(int seasonCollectionIndex, int expectEpisodeIndex) //expectEpisodeIndex:从0开始;
    {
        // 添加索引范围检查
        if (TVSeriesDetail?.seasons == null || seasonCollectionIndex < 0 || seasonCollectionIndex >= TVSeriesDetail.seasons.Count)
        {
            return null;
        }

        var currSeasons = TVSeriesDetail.seasons[seasonCollectionIndex];
        if (currSeasons?.versions == null)
        {
            return null;
        }

        // Counts down through file-bearing episodes only: with versions holding episodes A without
        // files, then B and C, position 1 returns C.
        int currIndex = expectEpisodeIndex;

        foreach (var subVers in currSeasons.versions)
        {
            var episodeItem = subVers?.episodes;

            foreach (var subItem in episodeItem ?? Enumerable.Empty<NtHelperRecord.TVSeries_Detail_RES.Episodes>())
            {
                // 没有文件的剧集不计数
                if(subItem.files == null || subItem.files.Count == 0)
                {
                    continue;
                }

                if (currIndex == 0)
                {
                    return subItem;
                }

                currIndex--;
            }
        }

        return null;
    }

    /// <summary>
    /// 设置电视剧剧集播放当前对象列表（点击剧集后）
    /// </summary>
    private async Task PlayCurrentSeasonEpisodeAsync()
    {
        // The raw episode supplies the file and poster; the matching entry in
        // SeasonEpisodeEmCollection supplies the titles and indexes.
        var currPageEp = GetSelectedEpisodeInfo();
        if (currPageEp == null)
        {
            LogService.Log("Can't get currSeason info");
            return;
        }

        if(CurrEpisodes_StartItemIndex < 0 || CurrEpisodes_StartItemIndex >= SeasonEpisodeEmCollection.Count)
        {
            LogService.Log($"Out of bounds access to collection items, CurrEpisodes_StartItemIndex:{CurrEpisodes_StartItemIndex}, SeasonEpisodeEmCollection.Count:{SeasonEpisodeEmCollection.Count}");
            return;
        }

        var currPageEpModel = SeasonEpisodeEmCollection[CurrEpisodes_StartItemIndex].Value;
        if (currPageEpModel == null)
        {
            LogService.Log($"Lazy load SeasonEpisodeEm failed. EpisodesIndex:{CurrEpisodes_StartItemIndex}");
            return;
        }

        if (currPageEp.files == null || currPageEp.files.Count == 0)
        {
            LogService.Log("SelectedSeriesEpisodeFile is null, SelectedEpisodeListFileInfo is null");
            return;
        }

        var base_file_info = currPageEp.files[0]; //目前每集只会有一个文件(也就是一个id)
        var filmId = base_file_info?.id ?? string.Empty;

        // When the file is already in the player's list, it is activated and nothing else changes.
        if (App.GetService<MainWindowManager>().ActivateItem(filmId, true))
        {
            LogService.Log($"The filmId, {filmId} already exists in the current PlayList at this time.");
            return;
        }

        // An item found by file id and tmdb id in the queue is played directly, leaving the queue
        // as it is.
        var firstPlayModel = App.GetService<MainWindowManager>().FindQueuedItem(filmId, TVSeriesDetail!.tmdb_id);
        if (firstPlayModel != null)
        {
            LogService.Log($"Play first, filmId:{filmId} already exists PlayList, tmdbId:{TVSeriesDetail.tmdb_id} play first, position on first.");
            await App.GetService<MainWindowManager>().ActivateWindowAsync(false);
            App.GetService<MainWindowManager>().PlayMedia(firstPlayModel);
            return;
        }

        //播放列表中没有时清空当前的播放列表
        App.GetService<MainWindowManager>().ClearQueue();
        await App.GetService<MainWindowManager>().ActivateWindowAsync(false);

        // The season id is passed as the media id; the false only-one-season flag is overwritten
        // by SetTVSeriesPlayListQueueToPlayer when this file is found during the series walk.
        MediaViewModel? currmedia = await NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(EmMediaType.EmMediaType_TVEPISODE, base_file_info ?? new NtHelperRecord.Base_File_Info(),
          string.IsNullOrEmpty(currPageEp.poster_image) ? null : new Uri(currPageEp.poster_image),
                                    currPageEpModel.PlayerTitle,
                                    TVSeriesDetail.tmdb_id,
                                    TVSeriesDetail.id,
                                    currPageEpModel.mediaId,
                                    currPageEpModel.seasonIndex,
                                    currPageEpModel.episodeIndex,
                                    false,
                                    sessionTitle: currPageEpModel.SessionTitle,
                                    sessionSubtitle:currPageEpModel.SessionSubtitle));
        if (currmedia == null)
        {
            LogService.Log("Failed to get currPlayModel");
            return;
        }

        App.GetService<MainWindowManager>().PlayMedia(currmedia);
        // Queues every playable episode of the series around the item just started.
        SetTVSeriesPlayListQueueToPlayer(this.TVSeriesDetail, currmedia);
    }

    #endregion

    /// <summary>
    /// 切换季集信息(剧集列表可见范围)
    /// </summary>
    /// <param name="selectedSeason">选择的季</param>
    /// <param name="selectedEpisode">选择的季中的剧集</param>
    public async Task SwitchSeasonEpisodeSelectionAsync(int selectedSeason, int selectedEpisode)
    {
        // 进行边界检查
        if (TVSeriesDetail?.seasons == null || TVSeriesDetail.seasons.Count == 0)
        {
            LogService.Log("SwitchSeasonEpisodeSelectionAsync failed, seasons == null");
            return;
        }

        if (selectedSeason < 0 || selectedSeason >= TVSeriesDetail.seasons.Count)
        {
            LogService.Log($"SwitchSeasonEpisodeSelectionAsync failed, Invalid season index: {selectedSeason}, max:{TVSeriesDetail.seasons.Count}");
            return;
        }

        // A negative episode value falls back to 0.
        if (selectedEpisode < 0)
        {
            LogService.Log($"Invalid episode index: {selectedEpisode}, set 0");
            selectedEpisode = 0;
        }
        var currSeasons = TVSeriesDetail.seasons[selectedSeason];
        if (currSeasons is null)
        {
            LogService.Log($"SwitchSeasonEpisodeSelectionAsync failed, seasons == null, season index:{selectedSeason}");
            return;
        }

        ViewModel.IsDoubanProvide = currSeasons.vote_provider == "douban";
        ViewModel.VideoTitle = MediaTitleBuilder.BuildLocalSeriesHeader(currSeasons.show_name);
        // The cover is the first non-empty of season background, season poster, series poster and
        // series background, or an empty string.
        var coverImageSource = new[] { currSeasons.background_image, currSeasons.poster_image, TVSeriesDetail.poster_image, TVSeriesDetail.background_image }
                    .FirstOrDefault(p => !string.IsNullOrEmpty(p)) ?? string.Empty;

        void RefershImageAction(string path)
        {
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(() =>
            {
                //封面已加载成功时不再替换
                if (TeleplayCoverPlaceholderImage.Tag == null || (bool)TeleplayCoverPlaceholderImage.Tag == false)
                {
                    ViewModel.VideoBgImage = path;
                }
            }));
        }

        void SetOriginalCoverAction()
        {
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(() =>
            {
                ViewModel.VideoBgImage = coverImageSource;
            }));
        }

        // A returned path means a cached file exists and is used at once; the two callbacks are
        // handed to the cache service.
        var filePath = await App.AppImageCacheService.GetImageFileAsync(coverImageSource, null, ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache, true, false, RefershImageAction, SetOriginalCoverAction);
        
        if (!string.IsNullOrEmpty(filePath))
        {
            ViewModel.VideoBgImage = filePath;
        }
        // Removing before adding keeps exactly one subscription of each handler across repeated
        // season switches.
        TeleplayCoverGrid_HeaderCoverImage.ImageFailed -= this.CoverImageFailedRoutedEventHandler;
        TeleplayCoverGrid_HeaderCoverImage.ImageFailed += this.CoverImageFailedRoutedEventHandler;
        TeleplayCoverGrid_HeaderCoverImage.ImageOpened -= this.CoverImageOpenedRoutedEventHandler;
        TeleplayCoverGrid_HeaderCoverImage.ImageOpened += this.CoverImageOpenedRoutedEventHandler;
        ViewModel.VideoScore = currSeasons.vote;
        ViewModel.VideoDate = currSeasons.date;     //上映日期
        ViewModel.VideoDescription = currSeasons.desc;
        
        // 清空当前集数列表
        SeasonEpisodeEmCollection.Clear();
        GetSeasonEpisodesVMList.Clear();
        CurrSeasonEpisodes_StartIndex = 0;
        LastSelectedEpisodeItem = null;

        // 积累编排集数范围值
        var index = 0;
        foreach (var version in currSeasons.versions ?? Enumerable.Empty<NtHelperRecord.TVSeries_Detail_RES.Versions>())
        {
            foreach (var item in version.episodes ?? Enumerable.Empty<NtHelperRecord.TVSeries_Detail_RES.Episodes>())
            {
                if (item.files == null || item.files.Count == 0)
                {
                    LogService.Log($"item.files is null, item.name:{item.name}");
                }
                else
                {
                    var base_file_item = item.files[0];
                    var watchedProgress = 0;
                    if (base_file_item.total_duration > 0)
                    {
                        // Progress as a percentage: 900 watched seconds of 3600 give 25; zero
                        // total duration leaves 0.
                        watchedProgress = (int)((double)base_file_item.watched_duration / (double)base_file_item.total_duration * 100d);
                    }

                    // Episodes without their own poster fall back to the season cover.
                    var NowItemImageUrlSource = !string.IsNullOrEmpty(item.poster_image) ? item.poster_image : coverImageSource;
                    var mediaTitles = MediaTitleBuilder.BuildLocalSeriesTitles(TVSeriesDetail.name, item);

                    var seasonEpiItemIndex = index++;

                    var seasonEpItem = new SeasonEpisodeInfo()
                    {
                        Name = item.name,
                        PlayerTitle = mediaTitles.PlayerTitle,
                        SessionTitle = mediaTitles.SessionTitle,
                        SessionSubtitle = mediaTitles.SessionSubtitle,
                        PlaybackProgressText =  base_file_item.watched_duration > 0? $"{Humanizer.ToDuration(base_file_item.watched_duration * 1000)} / {Humanizer.ToDuration(base_file_item.total_duration * 1000)}":$"{Humanizer.ToDuration(base_file_item.total_duration * 1000)}",
                        PlaybackProgressBar = watchedProgress,
                        Base_File_Info = base_file_item,
                        seasonIndex = currSeasons.index,
                        episodeIndex = item.index,
                        IsSelectedItem = false,
                        episodeStartIndex = seasonEpiItemIndex,
                        mediaId = currSeasons.id,
                        id = base_file_item.id
                    };

                    // 异步加载剧集图片数据，EpisodesImage通过FileCache后回调
                    _ = RegisterDelayEpisodesImageDataLoad(NowItemImageUrlSource, seasonEpItem);

                    // The entry is already built here, so Value simply returns it.
                    var lazyItem = new Lazy<SeasonEpisodeInfo>(() => seasonEpItem);
                    SeasonEpisodeEmCollection.Add(lazyItem);
                }
            }
        }


        // The episode area is hidden for a season without playable episodes.
        if (SeasonEpisodeEmCollection.Count > 0)
        {
            TeleleplayRelatedGrid.Visibility = Visibility.Visible;
        }
        else
        {
            TeleleplayRelatedGrid.Visibility = Visibility.Collapsed;
        }

        // 设置集数起始位置, 优先匹配剧集序号
        var validCurEpisodePos = 0;
        // The requested value is first matched against episode numbers, then used as a position:
        // with episode numbers 1, 2, 3 and 5, a request for 5 gives position 3, a request for 4
        // has no match and is clamped to 3, and 0 gives 0.
        if (SeasonEpisodeEmCollection.Count > 0)
        {
            int matchedIndex = -1;
            for (int i = 0; i < SeasonEpisodeEmCollection.Count; i++)
            {
                if (SeasonEpisodeEmCollection[i].Value.episodeIndex == selectedEpisode)
                {
                    matchedIndex = i;
                    break;
                }
            }

            validCurEpisodePos = matchedIndex >= 0 ? matchedIndex : Math.Clamp(selectedEpisode, 0, SeasonEpisodeEmCollection.Count - 1);
        }

        CurrEpisodes_StartItemIndex = validCurEpisodePos;
        this.CurrSeasonEpisodes_StartIndex = validCurEpisodePos;

        if (SeasonEpisodeEmCollection.Count > 0)
        {
            // The window was just cleared, so GetEpisodeListBoxStartItemIndex is 0 here and the
            // position is used as given when the list holds that many items.
            var currSeasonEpisodeCollectionStartIndex = validCurEpisodePos - GetEpisodeListBoxStartItemIndex;
            if(currSeasonEpisodeCollectionStartIndex >=0 && currSeasonEpisodeCollectionStartIndex < EpisodesHorizontalListView.Items.Count)
            {
                EpisodesHorizontalListView.SelectedIndex = currSeasonEpisodeCollectionStartIndex;
            }
        }
        
        // 标题
        this.ViewModel.EpisodeTotalShow = $"共 {currSeasons.season_episodes} 集 • 已更新 {currSeasons.total_episodes} 集";

        // 演职员表
        ActorAvatarEmCollection.Clear();
        // A new season's cast always starts from the first avatar.
        FirstActorAvatarActualWidthOffset = 0;

        foreach (var cast_item in currSeasons.crew ?? Enumerable.Empty<NtHelperRecord.TVSeries_Detail_RES.Crew>())
        {
            // Rule 1 gives the director label alone; any other rule gives the writer label for
            // rule 2 or the actor label, with play_as appended.
            var lastRelatedInfo = new RelatedActorInfo() { Name = cast_item.name, Identity = cast_item.rule == 1 ? global::Resources.Resources.CommonStrings.EmDirector : (cast_item.rule == 2 ? global::Resources.Resources.CommonStrings.EmWriter : global::Resources.Resources.CommonStrings.EmActor) + cast_item.play_as };

            // 头像下载完成后回调, 更新头像
            void RefershImageActionHandler(string path)
            {
                // Runs on the UI thread after the cache finishes a download; load errors are
                // logged and leave the current image.
                UIDispatcher.TryEnqueue(new DispatcherQueueHandler(async () =>
                {
                    try
                    {
                        var bitmap = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(path);
                        if (bitmap != null)
                        {
                            lastRelatedInfo.ActorImageSource = bitmap;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.Log($"Load actor avatar failed, error:{ex.Message}, path:{path}");
                    }
                }));
            }
            
            var avatarFilePath = await App.AppImageCacheService.GetImageFileAsync(cast_item.avatar, null, ImageCacheService.ImageCacheType.EmActorHeadImageCache, true, false, RefershImageActionHandler, null);

            BitmapImage? imageSource = null;
            // A cached file is preferred; without one, the remote avatar address is loaded
            // directly when it is not empty.
            if (!string.IsNullOrEmpty(avatarFilePath))
            {
                imageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(avatarFilePath);
            }
            if (imageSource == null && !string.IsNullOrEmpty(cast_item.avatar))
            {
                imageSource = new BitmapImage(new Uri(cast_item.avatar));
            }
            lastRelatedInfo.ActorImageSource = imageSource;
            // Avatars are added one at a time on the UI thread, each add awaited, so the cast
            // keeps the crew order.
            await UIDispatcher.EnqueueAsync(() =>
            {
                ActorAvatarEmCollection.Add(lastRelatedInfo);
            }, DispatcherQueuePriority.Normal);
        }
        
        if (ActorAvatarEmCollection.Count > 0)
        {
            CastGrid.Visibility = Visibility.Visible;
        }
        else
        {
            CastGrid.Visibility = Visibility.Collapsed;
        }

        // Lays out the new avatars before the size pass measures and pages them.
        ActorAvatarGridLineView.UpdateLayout();
        OnActorAvatarGridSizeChanged(this, null);        
        // Sets the page itself as the data context.
        this.DataContext = this;

        //显示选中集的播放状态
        var selectedItemInfo = GetEpisodeItemInCollection(selectedSeason, validCurEpisodePos);
        if (selectedItemInfo != null)
        {
            await UpdateSelectionEpisodeInfo(selectedItemInfo);
            MyGrid.UpdateLayout();
        }
    }

    // 异步加载剧集图片，图片缓存完成后回调设置
    private async Task RegisterDelayEpisodesImageDataLoad(string imageUrl, SeasonEpisodeInfo episodeInfo)
    {
        // An empty address loads nothing and leaves the episode without an image.
        if (string.IsNullOrEmpty(imageUrl))
        {
            return;
        }

        void RefreshEpisodeImageAction(string path)
        {
            // Used when the cache finishes a download later; the image is loaded on the UI thread.
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(async () =>
            {
                episodeInfo.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(path);
            }));
        }

        var filePath = await App.AppImageCacheService.GetImageFileAsync(imageUrl, null, ImageCacheService.ImageCacheType.EmSeasonEpisodeImageCache, true, false, RefreshEpisodeImageAction, null);
        // A cached file found right away is loaded at once on the UI thread.
        if (!string.IsNullOrEmpty(filePath))
        {
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(async () =>
            {
                episodeInfo.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(filePath);
            }));
        }
    }

}
