/*
 * Shows the recent-play list in a GridView, sizes its tiles to the page width, loads more data as
 * the user reaches the bottom, and starts playback when a tile is clicked. The constructor
 * subscribes to the view model's refresh and new-item events, and navigation decides whether the
 * view model queries again and whether it is active. Once the GridView has loaded, offset changes,
 * vertical scroll bar visibility changes and downward mouse wheel input on its inner ScrollViewer
 * all lead to the view model's LoadPrevPage, guarded by its end-reached and querying flags.
 * Thumbnails load in a second container phase, and each tile's Tag is compared with the item's
 * name so a reused tile does not show another item's picture. Tile width is recomputed only when
 * the page width differs from a cached width, and a new item resets that cache to force a
 * recomputation.
 */
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System.ComponentModel;
using Evtavo.Helpers;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Media;
using CommunityToolkit.WinUI.Converters;
using Path = System.IO.Path;
using Microsoft.UI.Xaml.Markup;
using WinRT;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media.Animation;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml.Input;
using Evtavo.Controls;
using Evtavo.Services;
using Evtavo.Converters.Extra;

namespace Evtavo.Views;

public sealed partial class RecentPlayPage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Weak reference, so the static accessor does not keep a page alive after it is gone; each
    /// constructed page replaces it.
    /// </summary>
    private static WeakReference<RecentPlayPage> _instance;
    /// <summary>
    /// Null when no page has been set, when OnNavigatedFrom cleared the reference, or when the page
    /// has been collected.
    /// </summary>
    public static RecentPlayPage Current => _instance?.TryGetTarget(out var target) == true ? target : null;

    /// <summary>
    /// Raised by the ItemSizeWidth setter so bindings to the tile width refresh.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public RecentPlayViewModel ViewModel
    {
        get;
    }

    /// <summary>
    /// 线程锁
    /// </summary>
    private readonly object _queryContiniumLock = new object();

    // =====================================================
    double currentectualWidth;
    /// <summary>
    /// These backing fields start from the extra-small size and extended-height resources; later,
    /// only the ItemSizeWidth setter derives the height from the width.
    /// </summary>
    double itemSizeWidth;
    double itemSizeHeight;

    /// <summary>
    /// Created on the constructing thread's dispatcher queue and shared by every debounced
    /// visibility change, so a burst of changes yields one check.
    /// </summary>
    private readonly Microsoft.UI.Dispatching.DispatcherQueueTimer _debounceQueryRecentPlayTimer;
    /// <summary>
    /// Placeholder shown in a tile while its thumbnail is missing, has failed, or the container is
    /// recycled.
    /// </summary>
    private readonly BitmapImage _transparentImage;
    /// <summary>
    /// The delegates are kept in fields, so the page holds the same instances that were added to
    /// the view model's events.
    /// </summary>
    private INavigationApiCall.RefreshPageEventHandler runtefreshpageEventHandlerobj;
    private RecentPlayViewModel.NewRecentItemAddedEventHandler _recentNewItemRequestHandlerobj;
    /// <summary>
    /// Token returned when the vertical scroll bar visibility callback is registered in
    /// GridView_Loaded.
    /// </summary>
    private long _computeVerticalScrollBarVisibleChangedToken;
    /// <summary>
    /// Set once GridView_Loaded finds the GridView's inner ScrollViewer. It is null before that,
    /// and the wheel handler returns early in that case.
    /// </summary>
    private ScrollViewer _scrollViewer;

    public RecentPlayPage()
    {
        // Assigned before InitializeComponent, so markup created there already sees a non-null
        // ViewModel.
        ViewModel = App.GetService<RecentPlayViewModel>();
        InitializeComponent();

        _instance = new WeakReference<RecentPlayPage>(this);

        currentectualWidth = 0f;

        // Resources are unboxed as int, so these entries must be integer resources or the casts
        // throw.
        itemSizeWidth = (int)Resources[ConstantDisplayStrings._recentitemSizeHxtraSmall];
        itemSizeHeight = (int)Resources[ConstantDisplayStrings._recentitemExtraSmallExtendHeight];

        runtefreshpageEventHandlerobj = OnRefreshPage;

        _recentNewItemRequestHandlerobj = OnNewRecentItemAdded;

        ViewModel.RefreshPageHandler += runtefreshpageEventHandlerobj;
        ViewModel.NewRecentItemAddedEvent += _recentNewItemRequestHandlerobj;


        // 创建透明图片并加载
        _transparentImage = new BitmapImage();
        // The image path is resolved against the application's base directory.
        _transparentImage.UriSource = new Uri(Path.Combine(AppContext.BaseDirectory, ConstantDisplayStrings._transparentImage));

        // GetForCurrentThread needs a dispatcher queue on the constructing thread, so the page
        // must be built on a UI thread.
        _debounceQueryRecentPlayTimer = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread().CreateTimer();

    }

    /// <summary>
    /// Reloads the whole list with forceRestart set.
    /// </summary>
    private async void OnRefreshPage()
    {
        await OnGetRecentPlayedList(true);
    }

    /// <summary>
    /// 有新的最近播放项目时，重新计算项目尺寸
    /// </summary>
    private void OnNewRecentItemAdded()
    {
        NotifyRecentItemAdded();
    }


    /// <summary>
    /// The vertical bar appears or disappears as items are added or the page is resized. The check
    /// is debounced for 500 ms with trailing execution (immediate is false), so only the last
    /// change in a burst runs. When the bar is visible, the bottom test in
    /// _scrollViewer_ViewChanged runs against the ScrollViewer that raised the change.
    /// </summary>
    private void _scrollViewer_ComputedVerticalScrollBarVisibleChanged(DependencyObject sender, DependencyProperty dp)
    {
        // Visibility is captured when the callback fires, not when the debounced action later
        // runs.
        var visibility = (Visibility)sender.GetValue(dp);
        DispatcherQueueTimerExtensions.Debounce(_debounceQueryRecentPlayTimer, () =>
        {
            if (visibility == Visibility.Visible)
            {
                _scrollViewer_ViewChanged(sender, null);
            }
        }, TimeSpan.FromMilliseconds(500), false);
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // The global flag is consumed here. It is reset before the query, so only this one
        // navigation forces a restart.
        var needRefresh = GlobalSetting.Instance._bRecentPageResourceNeedRefresh;
        if (needRefresh)
        {
            GlobalSetting.Instance._bRecentPageResourceNeedRefresh = false;
        }

        ILocalSettingsService _LocalSettingsService = App.GetService<ILocalSettingsService>();
        // Nothing is queried or activated when no account is logged in.
        if (_LocalSettingsService.IsUerAccountLogged)
        {
            //如果当前最近页面未曾加载或者需要刷新，则加载数据
            if (needRefresh || ViewModel.Images.Count == 0)
            {
                var forceRestart = needRefresh;
                // Not awaited, so navigation completes while the query is still running.
                ViewModel.QueryRecentPlayedList(ViewModel.Images, forceRestart); //设置显示最近播放数据
            }

            ViewModel.IsActive = true;
        }


        // A non-null transition info marks the page as having been reached as a secondary page.
        ViewModel._bIsSecondaryPage = e.NavigationTransitionInfo != null;

        base.OnNavigatedTo(e);


    }


    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {


        try
        {
            // StopTracking halts compiled-binding updates while the page is away; any failure is
            // only logged.
            Bindings?.StopTracking();
        }
        catch (Exception exp)
        {
            LogService.Log($"变更SpyHookWndMessage监视数量异常: " + exp.Message);
        }

        //销毁
        if (ViewModel != null)
        {
            try
            {
                ViewModel.IsActive = false;
            }
            catch (Exception exp)
            {
                LogService.Log($"异常 {exp.Message}");
            }
        }

        // 清除静态引用，防止内存泄漏
        if (_instance != null && _instance.TryGetTarget(out var currentTarget) && currentTarget == this)
        {
            // The static reference is cleared only if it still points to this page, because a
            // newer page may already have replaced it.
            _instance = null;
        }
        base.OnNavigatedFrom(e);
    }


    /// <summary>
    /// Reloads into the view model's Images collection; forceRestart defaults to false.
    /// </summary>
    public async Task OnGetRecentPlayedList(bool forceRestart = false)
    {
        await ViewModel.QueryRecentPlayedList(ViewModel.Images, forceRestart);
    }

    private async void GridView_Loaded(object sender, RoutedEventArgs e)
    {

        // Unsubscribing first means a later Loaded event, for example on re-entering the visual
        // tree, does not hook the ScrollViewer a second time.
        this.GridView.Loaded -= GridView_Loaded;

        // 如果没找到，可能UI还没完全加载完成，等待后重试
        while (_scrollViewer == null)
        {
            // The ScrollViewer comes from the GridView template and may not exist yet, so the
            // search repeats every 100 ms until it is found; the delay also runs once after it is
            // found.
            _scrollViewer = this.GridView.FindDescendant<ScrollViewer>();
            await Task.Delay(100);
        }

        _scrollViewer.ViewChanged += _scrollViewer_ViewChanged;
        // The wheel handler below is added with handledEventsToo set to true, so it still receives
        // wheel input that the ScrollViewer has already handled.
        _computeVerticalScrollBarVisibleChangedToken = _scrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, _scrollViewer_ComputedVerticalScrollBarVisibleChanged);
        //特别对WindowMWHeel消息处理
        GridView.AddHandler(PointerWheelChangedEvent, new PointerEventHandler(_GridView_PointerWheelChanged), true);

        // If the computed horizontal bar visibility is already Visible at load, the bottom check
        // runs once immediately, with this ScrollViewer as sender.
        if (_scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
        {
            _scrollViewer_ViewChanged(_scrollViewer, null);
        }
    }

    /// <summary>
    /// 针对鼠标滚轮特殊处理，当鼠标滚轮向下滚动时，尝试查询下一页数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void _GridView_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
        // Any downward wheel turn while the vertical bar is visible requests data, whatever the
        // offset. This covers turns at the bottom that leave the offset unchanged and therefore
        // raise no ViewChanged.
        if (_scrollViewer == null)
            return;

        // 仅在垂直滚动条可见时处理
        if (_scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
        {
            var pointerPoint = e.GetCurrentPoint((UIElement)GridView);
            // A negative delta means the wheel was rotated toward the user, that is, a scroll
            // down.
            var mouseWheelDelta = pointerPoint.Properties.MouseWheelDelta;
            // 向下滚动
            if (mouseWheelDelta < 0)
            {
                // 数据未全部加载且未在查询中
                if (!ViewModel._bQueryDataHaveReachEnd && !ViewModel._bDataQuerying)
                {
                    // 查询下一页数据
                    await ViewModel.LoadPrevPage(ViewModel.Images);
                }
            }
        }

    }

    /// <summary>
    /// 点击最近播放项目，开始播放并设置播放队列
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void GridView_ItemClick(object sender, ItemClickEventArgs e)
    {
        var recentItem = e.ClickedItem as RecentPlayImageFileInfo;
        if (recentItem == null)
        {
            LogService.Log("点击的项目不是最近播放项目");
            return;
        }

        // Items without a file id cannot be matched in the play queue, so the click is logged and
        // ignored.
        var fileId = recentItem.Base_File_Info?.id ?? string.Empty;
        if (string.IsNullOrEmpty(fileId))
        {
            LogService.Log("最近播放项目缺少文件ID: " + recentItem.ToString());
            return;
        }

        // True means the file is already queued. It is activated, and nothing else happens: no
        // reordering and no new queue.
        if (App.GetService<MainWindowManager>().ActivateItem(fileId, true))
        {
            LogService.Log("视频 " + fileId + " 已在播放队列中，直接激活");
            return;
        }

        // Otherwise the queue is emptied and the window is activated before the new media is
        // built.
        App.GetService<MainWindowManager>().ClearQueue();
        await App.GetService<MainWindowManager>().ActivateWindowAsync(false);

        // Missing values get defaults: an empty Base_File_Info, an empty collection id, and season
        // and episode 0. The title prefers PlayerTitle and falls back to ImageName.
        var playRelatedInfo = new PlayRelatedInfo(
            recentItem.MediaType,
            recentItem.Base_File_Info ?? new NtHelperRecord.Base_File_Info(),
            recentItem.ImageUri,
            !string.IsNullOrEmpty(recentItem.PlayerTitle) ? recentItem.PlayerTitle : recentItem.ImageName,
            recentItem.ImageTmdbId,
            recentItem.CollectionId ?? string.Empty,
            recentItem.MediaId,
            recentItem.SeasonIndex.GetValueOrDefault(),
            recentItem.EpisodeIndex.GetValueOrDefault(),
            false,
            recentItem.EmbyRelatedInfo,
            recentItem.JellyfinRelatedInfo,
            recentItem.FnosRelatedInfo,
            recentItem.ZspaceRelatedInfo,
            recentItem.SessionTitle,
            recentItem.SessionSubtitle);

        // On failure the handler stops before playback, leaving the list order and the queue
        // untouched.
        var mediaViewModel = await NetDiskHelper.CreateNewMediaViewModel(playRelatedInfo);
        if (mediaViewModel == null)
        {
            LogService.Log("创建播放媒体失败");
            return;
        }

        App.GetService<MainWindowManager>().PlayMedia(mediaViewModel);

        // 将点击的项目移到最前
        lock (_queryContiniumLock)
        {
            // Items are matched by file id. For example, clicking C in [A, B, C] gives [C, A, B],
            // while clicking A leaves the list as it is. The remove and insert happen under the
            // page's lock.
            var existItem = ViewModel.Images.FirstOrDefault(item => (item as RecentPlayImageFileInfo)?.Base_File_Info?.id == recentItem.Base_File_Info?.id);
            if (existItem != null && ViewModel.Images[0] != existItem)
            {
                ViewModel.Images.Remove(existItem);
                ViewModel.Images.Insert(0, existItem);
            }
        }

        // 剧集时设置播放队列
        if (recentItem.MediaType != EmMediaType.EmMediaType_TVEPISODE)
            return;

        // For TV episodes the rest of the series is queued. The first non-null server info among
        // Emby, Jellyfin, Fnos and Zspace is used, in that order, and the TMDB path is used
        // otherwise. Each branch uses SeriesId, falling back to the item's own Id, and stops with
        // a log if both are empty or the lookup returns null.
        if (recentItem.EmbyRelatedInfo != null)
        {
            var credential = recentItem.EmbyRelatedInfo.Credential;
            var seriesId = recentItem.EmbyRelatedInfo.Item.SeriesId ?? recentItem.EmbyRelatedInfo.Item.Id;
            if (string.IsNullOrEmpty(seriesId))
            {
                LogService.Log("剧集ID为空");
                return;
            }

            var (seasonInfo, episodes) = await EmbyVideoDetailPage.GetEmbyTvSeriesRelatedInfo(credential, seriesId);
            if (seasonInfo == null || episodes == null)
            {
                LogService.Log($"获取Emby剧集信息失败, seriesId = {seriesId}");
                return;
            }

            await EmbyVideoDetailPage.SetEmbyPlayListQueueToPlayer(credential, mediaViewModel, episodes);
        }
        else if (recentItem.JellyfinRelatedInfo != null)
        {
            var credential = recentItem.JellyfinRelatedInfo.Credential;
            var seriesId = recentItem.JellyfinRelatedInfo.Item.SeriesId ?? recentItem.JellyfinRelatedInfo.Item.Id;
            if (string.IsNullOrEmpty(seriesId))
            {
                LogService.Log("剧集ID为空");
                return;
            }

            var (seasonInfo, episodes) = await JellyfinVideoDetailPage.GetJellyfinTvSeriesRelatedInfo(credential, seriesId);
            if (seasonInfo == null || episodes == null)
            {
                LogService.Log($"获取Jellyfin剧集信息失败, seriesId = {seriesId}");
                return;
            }

            await JellyfinVideoDetailPage.SetJellyfinPlayListQueueToPlayer(credential, mediaViewModel, episodes);
        }
        else if (recentItem.FnosRelatedInfo != null)
        {
            var credential = recentItem.FnosRelatedInfo.Credential;
            var seriesId = recentItem.FnosRelatedInfo.Item.SeriesId ?? recentItem.FnosRelatedInfo.Item.Id;
            if (string.IsNullOrEmpty(seriesId))
            {
                LogService.Log("剧集ID为空");
                return;
            }

            var (seasonInfo, episodes) = await FnosVideoDetailPage.GetFnosTvSeriesRelatedInfo(credential, seriesId);
            if (seasonInfo == null || episodes == null)
            {
                LogService.Log($"获取Fnos剧集信息失败, seriesId = {seriesId}");
                return;
            }

            await FnosVideoDetailPage.SetFnosPlayListQueueToPlayer(credential, mediaViewModel, episodes);
        }
        else if (recentItem.ZspaceRelatedInfo != null)
        {
            var credential = recentItem.ZspaceRelatedInfo.Credential;
            var seriesId = recentItem.ZspaceRelatedInfo.Item.SeriesId ?? recentItem.ZspaceRelatedInfo.Item.Id;
            if (string.IsNullOrEmpty(seriesId))
            {
                LogService.Log("Zspace剧集ID为空");
                return;
            }

            var (seasonInfo, episodes) = await ZspaceVideoDetailPage.GetZspaceTvSeriesRelatedInfo(credential, seriesId);
            if (seasonInfo == null || episodes == null)
            {
                LogService.Log($"获取Zspace剧集信息失败, seriesId = {seriesId}");
                return;
            }

            await ZspaceVideoDetailPage.SetZspacePlayListQueueToPlayer(credential, mediaViewModel, episodes);
        }
        else
        {
            // Items with no server info look the series up by ImageTmdbId, and the queue is set
            // only when the returned code is 0.
            var seriesDetail = await NtHelper.Query_TVSeriesDetails(recentItem.ImageTmdbId);
            if (seriesDetail != null && seriesDetail.code == 0)
            {
                TVSeriesVideoDetailPage.SetTVSeriesPlayListQueueToPlayer(seriesDetail?.data, mediaViewModel);
            }
        }
    }

    /// <summary>
    /// Zeroing the cached width makes the width comparison in CalcRecentItemSize fail, so sizes are
    /// recomputed even when the page width has not changed.
    /// </summary>
    private void NotifyRecentItemAdded()
    {
        currentectualWidth = 0;
        CalcRecentItemSize();
    }

    /// <summary>
    /// 窗口视图变化事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void _scrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
    {
        if (sender is not ScrollViewer scrollViewer)
            return;

        // Bottom test: with an extent of 2000 and a viewport of 800, any offset of 1200 or more
        // triggers. When the content is shorter than the viewport, for example an extent of 600,
        // the limit is -200, so any offset triggers and another page is requested.
        var verticalOffset = scrollViewer.VerticalOffset;
        var viewportHeight = scrollViewer.ViewportHeight;
        var extentHeight = scrollViewer.ExtentHeight;

        //滚动到底部时执行
        if (verticalOffset >= extentHeight - viewportHeight)
        {
            // Diagnostic console output of the flags and scroll metrics.
            System.Console.WriteLine($"_bQueryDataHaveReachEnd = {ViewModel._bQueryDataHaveReachEnd}, _bDataQuerying = { ViewModel._bDataQuerying} , 窗口垂直偏移量 = {verticalOffset}, 最大可滚动距离 = {extentHeight - viewportHeight}, 视口高度 = {viewportHeight}, 滚动内容总高度 = {extentHeight}");

            //数据已全部加载或正在查询时不再执行查询
            if (ViewModel._bQueryDataHaveReachEnd || ViewModel._bDataQuerying)
                return;

            // 查询下一页数据
            await ViewModel.LoadPrevPage(ViewModel.Images);
        }


    }

    /// <summary>
    /// A changed width raises PropertyChanged and derives the height as width × Small ÷ HxtraSmall
    /// + (ExtendHeight − Small), computed in doubles. For example, if Small were 200, HxtraSmall
    /// 160, ExtendHeight 260 and the width 180, this gives 225 + 60 = 285.
    /// </summary>
    public double ItemSizeWidth
    {
        get => itemSizeWidth;
        set
        {
            if (itemSizeWidth != value)
            {
                itemSizeWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));

                ItemSizeHeight = itemSizeWidth * (int)Resources[ConstantDisplayStrings._recentitemSizeSmall] / (int)Resources[ConstantDisplayStrings._recentitemSizeHxtraSmall] + (int)Resources[ConstantDisplayStrings._recentitemExtraSmallExtendHeight] - (int)Resources[ConstantDisplayStrings._recentitemSizeSmall];
            }
        }
    }
    /// <summary>
    /// Stores the value without raising PropertyChanged. CalcRecentItemSize reads it after setting
    /// ItemSizeWidth and copies it to RecentPlayViewModel.NormalItemSizeHeight and to each item.
    /// </summary>
    public double ItemSizeHeight
    {
        get => itemSizeHeight;
        set
        {
            if (itemSizeHeight != value)
            {
                itemSizeHeight = value;
            }
        }
    }

    /// <summary>
    /// Phase 0 only registers a phase 1 callback and marks the event handled, so the template shows
    /// first and the thumbnail loads later in _ContainerContentChanging.
    /// </summary>
    private void GridView_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {

        // On recycling, the thumbnail source is cleared, and the placeholder Image held in its
        // DataContext is reset to transparent if that placeholder has no source.
        if (args.InRecycleQueue)
        {
            // 当容器被回收时也清除，防止内存泄漏
            var recentItem = (args.ItemContainer.ContentTemplateRoot as RecentPlayGridViewItem)?.FindName(ConstantDisplayStrings._thumbImage) as Image;
            if (recentItem != null)
            {
                recentItem.Source = null;
            }

            // 重置为透明图片，防止显示之前的图片
            if (recentItem?.DataContext is Image image && image != null && image.Source == null)
            {
                image.Source = _transparentImage;
            }
        }

        if (args.Phase == 0)
        {
            // 注册下一阶段回调，异步加载缩略图
            args.RegisterUpdateCallback(_ContainerContentChanging);
            args.Handled = true;
        }

    }

    /// <summary>
    /// 图片加载出错时，设置默认图片
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // Only the placeholder Image in the thumbnail's DataContext is touched, and only while it
        // has no source.
        if (sender is Image image && image.DataContext is Image target && target != null && target.Source == null)
        {
            // 设置透明图片
            target.Source = _transparentImage;
        }
    }

    /// <summary>
    /// After a successful load the placeholder is emptied and Tag is set to null. While Tag is
    /// null, thumbnail callbacks for this tile are rejected until phase 1 sets Tag again.
    /// </summary>
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // 图片加载完成后清除占位图和标签
        if (sender is Image image)
        {
            if (image.DataContext is Image target && target != null)
                target.Source = null;

            image.Tag = null;
        }

    }

    /// <summary>
    /// 图片异步加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private async void _ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Only phase 1 does any work here; phase 0 registered this callback.
        if (args.Phase != 1)
            return;

        var recentItem = (args.ItemContainer.ContentTemplateRoot as RecentPlayGridViewItem);
        var thumbImage = recentItem?.FindName(ConstantDisplayStrings._thumbImage) as Image;
        if (thumbImage == null)
        {
            return;
        }

        try
        {
            // 更新图片的标签为moviename，这个用于启用线程加载图片时，防止因为启用线程导致异步数据不同步出错（这个很重要，没有这个会导致非常严重的问题，图片会出现重合现象）
            var fileInfo = args.Item as ImageFileInfo;
            if (fileInfo == null)
                return;

            // Tag holds a copy of the caption, and the assignments below compare it with
            // fileInfo.ImageName. A thumbnail is therefore applied only while the tile still
            // carries that name, and not after the container has been reused for another item.
            thumbImage.Tag = new string(recentItem.Caption);
            // The item keeps a reference to its current tile, so the callback writes to whichever
            // Image it is shown in now.
            fileInfo.ImageObj = thumbImage;

            // 设置默认图片/null
            if (thumbImage.DataContext is Image target && target != null && target.Source == null)
            {

                target.Source = _transparentImage;
            }



            // 注册图片加载失败/成功事件
            thumbImage.ImageFailed -= ItemImageExceptionRoutedEventHandler;
            // Each handler is removed before being added, so a reused container entering phase 1
            // again does not get duplicate handlers.
            thumbImage.ImageFailed += ItemImageExceptionRoutedEventHandler;
            thumbImage.ImageOpened -= ItemImageOpenedRoutedEventHandler;
            thumbImage.ImageOpened += ItemImageOpenedRoutedEventHandler;


            var imageFile = thumbImage;
            // The callback may run after the container has been reused, so it checks the Tag of
            // fileInfo.ImageObj before assigning.
            var bitmap = await fileInfo.GetImageThumbnailAsync(bitmap =>
            {
                // 确保图片的标签与当前文件名匹配
                if (fileInfo.ImageObj.Tag == null || (string)fileInfo.ImageObj.Tag != fileInfo.ImageName)
                {
                    return;
                }

                // 将缩略图设置到 imageFile.Source
                fileInfo.ImageObj.Source = bitmap;
            });

            // The returned bitmap is assigned directly as well when the tile still shows this
            // item, which covers the case where the callback never fires.
            if (imageFile.Tag != null && (string)imageFile.Tag == fileInfo.ImageName)
            {
                imageFile.Source = bitmap;
            }
            imageFile = null;
        }
        catch (Exception)
        {
            // 设置默认图片/null
            thumbImage.Source = _transparentImage;
        }

    }


    /// <summary>
    /// 判定并计算当前界面能够显示的image数量
    /// </summary>
    private void CalcRecentItemSize()
    {
        // Recomputes only when the width has changed since the last run, or when
        // NotifyRecentItemAdded has zeroed the cache.
        if (currentectualWidth != this.ActualWidth)
        {
            // Example: an ActualWidth of 1000, a scroll margin of 20 and padding of 10 and 10 give
            // totalW 960. With HxtraSmall 160 and item margins of 4 and 4, the minimum slot is
            // 168. 960 / 168 is 5.71, truncated to 5 per row. Subtracting 5 × 8 leaves 920, so
            // each tile is 184 wide. The floor of 1 keeps a single tile per row when the page is
            // narrower than one slot.
            currentectualWidth = ActualWidth;

            // 可用宽
            double totalW = this.ActualWidth - (int)Resources[ConstantDisplayStrings._recentScrollRightMargin] - GridView.Padding.Right - GridView.Padding.Left;

            // 最小宽
            double defaultItemActualWidth = (int)Resources[ConstantDisplayStrings._recentitemSizeHxtraSmall] + ((Thickness)Resources[ConstantDisplayStrings._recentGridViewItemMargin]).Right + ((Thickness)Resources[ConstantDisplayStrings._recentGridViewItemMargin]).Left;

            // 计算每行可放多少
            int numPerRow = (int)Math.Max(totalW / defaultItemActualWidth, 1);

            // 扣除边距后的实际可用宽
            double actualW = totalW - numPerRow * (((Thickness)Resources[ConstantDisplayStrings._recentGridViewItemMargin]).Right + ((Thickness)Resources[ConstantDisplayStrings._recentGridViewItemMargin]).Left);

            // 设置宽度、高度
            ItemSizeWidth = actualW / numPerRow;



            // With one or two items, the width is capped at the ExtraSmall resource.
            if (ViewModel.Images.Count == 1 || ViewModel.Images.Count == 2)
                this.ItemSizeWidth = Math.Min(this.ItemSizeWidth, (int)Resources[ConstantDisplayStrings._recentitemSizeExtraSmall]);


            // The shared normal height is set first. Each recent item then gets that height, plus
            // 18 when IsExtendHeight is set.
            RecentPlayViewModel.NormalItemSizeHeight = ItemSizeHeight;
            foreach (var fileItem in ViewModel.Images)
            {
                if (fileItem is RecentPlayImageFileInfo recentPlayImageFile)
                {
                    recentPlayImageFile.ItemSizeHeight = ItemSizeHeight + ((recentPlayImageFile.IsExtendHeight) ? 18 : 0);
                }

            }
        }

    }
}
