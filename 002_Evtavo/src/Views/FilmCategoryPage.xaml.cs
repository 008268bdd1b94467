/*
 * Shows one film category as a paged grid of film and TV series cards that keeps loading as the
 * user scrolls. Navigation hands in the clicked category, and its album info drives QueryAlbums.
 * QueryAlbums fetches pages of 50, appends typed entries to Images, and sends the shell to error,
 * login or empty-state pages when a load fails. Reaching the bottom, or wheeling down when there
 * is no vertical scrollbar, requests the next page, guarded by _IsLoading and
 * _IsReachedMaxContent. Card width and height are recomputed from the page width and XAML
 * resources and raised through PropertyChanged, while container recycling clears posters and loads
 * thumbnails in a second phase.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml.Media.Imaging;
using CommunityToolkit.WinUI;
using System.IO;
using Evtavo.Behaviors;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using System.ComponentModel;
using Microsoft.UI.Xaml.Navigation;
using CommunityToolkit.Mvvm.Input;

namespace Evtavo.Views
{
    public partial class FilmCategoryPage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Static reference to the most recently constructed page, set in the constructor; each new
        /// instance overwrites it.
        /// </summary>
        public static FilmCategoryPage Current;
        
        /// <summary>
        /// Backing list bound to the grid; it is cleared on a fresh load and appended to by each
        /// page query.
        /// </summary>
        readonly ObservableCollection<ImageFileInfo> _Images = [];
        public ObservableCollection<ImageFileInfo> Images => _Images;

        /// <summary>
        /// Category taken from the navigation parameter; its album_info supplies the query
        /// arguments, and QueryAlbums stops early while any required part of it is null.
        /// </summary>
        protected CategoryFileInfo _CategoryInfo;
        /// <summary>
        /// Kept so a retry can navigate back here with the same argument that first opened the
        /// page.
        /// </summary>
        ItemClickEventArgs _ItemClickEventArgs;

        private double itemSizeWidth;
        private double itemSizeHeight;
        /// <summary>
        /// Last width used for layout; a value of 0 forces the next size pass to recompute, which
        /// ResetWidthAndReloadAlbums relies on.
        /// </summary>
        private double parentGridViewWidth;
        /// <summary>
        /// One timer shared by the debounce calls, so a burst of scrollbar visibility changes
        /// collapses into a single check.
        /// </summary>
        private readonly DispatcherQueueTimer _resizeTimer;
        public event PropertyChangedEventHandler? PropertyChanged;
        private BitmapImage DefaultBitmapImage;

        /// <summary>
        /// Last page number loaded successfully; it only advances after a query returns true, so a
        /// failed next-page request is retried with the same number.
        /// </summary>
        private int page_number;
        const int page_size = 50;

        /// <summary>
        /// Set when the collection count reaches the server's total count; it blocks further
        /// next-page requests until a fresh load resets it.
        /// </summary>
        bool _IsReachedMaxContent;
        /// <summary>
        /// Set at the start of QueryAlbums and cleared by the callers after the await, so
        /// overlapping scroll or wheel events don't start a second query.
        /// </summary>
        bool _IsLoading;

        public FilmCategoryViewModel ViewModel { get; }

        public FilmCategoryPage()
        {
            // Subscribed before InitializeComponent so a refresh request from the view model
            // reloads the list from page one.
            ViewModel = App.GetService<FilmCategoryViewModel>();
            ViewModel.RefreshPageHandler += OnRefreshFilmCategoryList;

            InitializeComponent();

            FilmCategoryPage.Current = this;
            // Starts with the maximum sizes from XAML resources; Page_OnSizeChanged later shrinks
            // the width to fit the available columns.
            itemSizeWidth = (int)Resources["MAX_ITEM_SIZE_WIDTH"];
            itemSizeHeight = (int)Resources["MAX_ITEM_SIZE_HEIGHT"];
            parentGridViewWidth = 0;
            page_number = 1;
            _IsReachedMaxContent = false;
            _IsLoading = false;

            // Fallback poster used when an image fails or a recycled container's image has no
            // source.
            DefaultBitmapImage = new BitmapImage();
            DefaultBitmapImage.UriSource =
                new Uri(System.IO.Path.Combine(AppContext.BaseDirectory,
                    @"Controls/FilmGridViewItem/Assets/006_no_image.png"));

            // Created on the current thread's dispatcher queue, so debounced callbacks run on the
            // thread that owns the controls.
            this._resizeTimer = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread().CreateTimer();
        }


        #region OnLoading


        /// <summary>
        /// Runs when the scroll viewer's computed vertical scrollbar visibility changes. A
        /// collapsed scrollbar means the items don't fill the viewport, so no scroll event would
        /// ever ask for more. After a 500 ms quiet period the bottom check is therefore run
        /// directly to load the next page.
        /// </summary>
        void ScrollViewer_OnPropertyChanged(DependencyObject sender, DependencyProperty dp)
        {
            var visibility = (Visibility)sender.GetValue(dp);
            _resizeTimer.Debounce(() =>
            {
                // The visibility is the value captured when the change fired, not a fresh read
                // when the timer elapses.
                if (visibility == Visibility.Collapsed)
                {
                    ScrollViewer_OnChanged(sender, null);
                }
            }, TimeSpan.FromMilliseconds(500), false);
        }

        #endregion OnLoading


        #region OnUnloaded 

        public async void OnRetryGetFilmCategoryList(object sender)
        {
            // Reopens this page through the shell with the original click arguments; error pages
            // receive this as their retry command.
            ShellPage.ShellNavigateToPage(sender, typeof(FilmCategoryViewModel).FullName, _ItemClickEventArgs, false);
        }

        private async void OnRefreshFilmCategoryList()
        {
            await OnGetFilmCategoryList();
        }

        /// <summary>
        /// Full reload that resets the page counter, the items and the end-of-content flag before
        /// requesting page one. It clears _IsLoading itself, because QueryAlbums leaves it set, and
        /// then forces the card sizes to be recomputed.
        /// </summary>
        public async Task OnGetFilmCategoryList()
        {
            this.page_number = 1;
            this._Images.Clear();
            _IsReachedMaxContent = false;

            ViewModel.IsShowLoadingProgress = true;

            var isSuccess = await QueryAlbums(this.page_number, FilmCategoryPage.page_size);

            this._IsLoading = false;
            this.ResetWidthAndReloadAlbums();
        }

        /// <summary>
        /// Fetches one page and appends its albums, returning true only when the server sent a
        /// non-empty list. It sets _IsLoading but leaves clearing it to the caller.
        /// </summary>
        private async Task<bool> QueryAlbums(int pageNumber, int pageSize)
        {
            _IsLoading = true;

            // The null-conditional access means a missing _CategoryInfo also ends up on this path.
            if (_CategoryInfo?.album_info.album_type == null
                || _CategoryInfo?.album_info.album_id == null
                || _CategoryInfo?.album_info.sort_type == null
                || _CategoryInfo?.album_info.is_ascending == null)
            {
                LogService.Log("Category album info is incomplete");
                return false;
            }

            LogService.Log($"Query albums, page: {pageNumber}, size: {pageSize}");
            var albums = await NtHelper.Query_Albums(_CategoryInfo.album_info.album_type,
                                                     _CategoryInfo.album_info.album_id,
                                                     _CategoryInfo.album_info.album_type,
                                                     pageNumber,
                                                     pageSize,
                                                     _CategoryInfo.album_info.sort_type,
                                                     _CategoryInfo.album_info.is_ascending);

            LogService.Log($"Query albums result, page: {pageNumber}, size: {pageSize}, code: {albums?.code}, count: {albums?.data?.list?.Count}");

            // The first-load spinner is hidden once the request completes, whatever the result.
            ViewModel.IsShowLoadingProgress = false;

            // A null result counts as a network failure. Only page one moves to the network error
            // page; a later page fails quietly, so the items already shown stay visible.
            if (albums == null)
            {
                if (pageNumber == 1)
                {
                    LogService.Log("Query albums failed, network unavailable");
                    ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetFilmCategoryList), false);
                }
                return false;
            }

            // Code 10011 is handled as an expired login: the account is signed out and the shell
            // moves to the logged-out page.
            if (albums?.code == 10011)
            {
                LogService.Log("Query albums failed, login expired");
                GlobalSetting.Instance.ExitLoginAccount();
                ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName, null, false);
                return false;
            }

            // Only an empty first page (code 0, total count 0) shows the no-resources page.
            if (pageNumber == 1 && albums?.code == 0 && albums?.data?.count == 0)
            {
                LogService.Log("Query albums returned no resources");
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetFilmCategoryList), false);
                return false;
            }

            var albumList = albums?.data?.list;
            if (albumList != null && albumList.Count > 0)
            {
                foreach (var album in albumList)
                {
                    // Type 2 becomes a film card and type 3 a TV series card; any other type is
                    // logged and skipped, so a page can add fewer items than page_size.
                    switch (album.type)
                    {
                        case 2:
                            // Missing strings become empty and a missing file list becomes a new
                            // Base_File_Info, so the card constructors are not given null values.
                            Images.Add(new FilmImageFileInfo(album.title ?? string.Empty,
                                                             album.background_image ?? string.Empty,
                                                             album.tmdb_id ?? string.Empty,
                                                             album.subtitle ?? string.Empty,
                                                             album.vote ?? string.Empty,
                                                             album.files?.FirstOrDefault() ?? new NtHelperRecord.Base_File_Info()));
                            break;
                        case 3:
                            Images.Add(new TVSeriesImageFileInfo(album.title ?? string.Empty,
                                                                 album.background_image ?? string.Empty,
                                                                 album.tmdb_id ?? string.Empty,
                                                                 album.subtitle ?? string.Empty,
                                                                 album.vote ?? string.Empty,
                                                                 album.files?.FirstOrDefault() ?? new NtHelperRecord.Base_File_Info()));
                            break;
                        default:
                            LogService.Log($"Unknown album type: {album.type}");
                            break;
                    }
                }

                // Compares the loaded count with the server's total. With a total of 120 and pages
                // of 50, the end is reached after the third page (50 + 50 + 20). When the total is
                // null the comparison is false and the flag stays unset.
                if (Images.Count >= albums?.data?.count)
                    _IsReachedMaxContent = true;
            }
            else
            {
                LogService.Log($"Query albums returned an empty list: {PageRoot}");
                // An empty list on page one leads to the load-error page; on a later page it just
                // returns false.
                if (pageNumber == 1)
                {
                    ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetFilmCategoryList), false);
                }
                return false;
            }

            return true;
        }

        #endregion OnUnloaded


        #region ShellNavigation

        /// <summary>
        /// Loading happens only for a CategoryFileInfo click that is not a back navigation, so
        /// going back keeps the existing items without querying again.
        /// </summary>
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            if (e.Parameter is ItemClickEventArgs _IsItemClickEventArgs)
            {
                this._ItemClickEventArgs = _IsItemClickEventArgs;
                if (_IsItemClickEventArgs.ClickedItem.GetType() == typeof(CategoryFileInfo)
                    && e.NavigationMode != NavigationMode.Back)
                {
                    this._CategoryInfo = (_IsItemClickEventArgs.ClickedItem as CategoryFileInfo)!;

                    // The header shows ImageName, falling back to subtitle, then to an empty
                    // string.
                    NavigationViewHeaderBehavior.SetHeaderContext(this, _CategoryInfo?.ImageName
                                   ?? _CategoryInfo?.subtitle
                                   ?? string.Empty);

                    await this.OnGetFilmCategoryList();
                }
            }
            base.OnNavigatedTo(e);
        }

        #endregion ShellNavigation


        #region Card 点击

        /// <summary>
        /// Opens the detail page that matches the card type, checking TV series first; other items
        /// are ignored.
        /// </summary>
        private void GridView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (e.ClickedItem is TVSeriesImageFileInfo)
            {
                ShellPage.ShellNavigateToPage(this, typeof(TVSeriesVideoDetailViewModel).FullName, e.ClickedItem as TVSeriesImageFileInfo, true);
            }
            else if (e.ClickedItem is FilmImageFileInfo)
            {
                ShellPage.ShellNavigateToPage(this, typeof(FilmVideoDetailViewModel).FullName, e.ClickedItem as FilmImageFileInfo, true);
            }
        }

        #endregion Card 点击


        #region ScrollViewChanged

        /// <summary>
        /// The ScrollViewer inside the GridView template; it is found after load and used by the
        /// scroll and wheel handlers.
        /// </summary>
        ScrollViewer _IsParentScollViewer = null;
        /// <summary>
        /// Detaches itself so it runs once, then polls every 100 ms until the template's
        /// ScrollViewer exists. After that it hooks the scroll, scrollbar-visibility and wheel
        /// events.
        /// </summary>
        private async void Page_OnLoad(object sender, RoutedEventArgs e)
        {
            this.GridView.Loaded -= Page_OnLoad;

            while (_IsParentScollViewer == null)
            {
                this._IsParentScollViewer = this.GridView.FindDescendant<ScrollViewer>();
                await Task.Delay(100);
            }

            if (_IsParentScollViewer != null)
            {
                this._IsParentScollViewer.ViewChanged += ScrollViewer_OnChanged;
                _IsParentScollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, ScrollViewer_OnPropertyChanged);
                // Passing true for handledEventsToo lets wheel events that the scroll viewer
                // already handled still reach GridView_OnScroll.
                GridView.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(GridView_OnScroll), true);
            }

            if (_IsParentScollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            {
                ScrollViewer_OnChanged(_IsParentScollViewer, null);
            }
        }

        /// <summary>
        /// Recomputes the card width only when ActualWidth changed. Columns = available width /
        /// (max width + left and right margins), truncated, with a minimum of 1; the width left
        /// after margins is shared equally. Example: available 1000, max width 200, margins 5 + 5
        /// gives 4 columns and (1000 − 40) / 4 = 240, which the setter then caps.
        /// </summary>
        private void Page_OnSizeChanged()
        {
            if (this.parentGridViewWidth != base.ActualWidth)
            {
                this.parentGridViewWidth = base.ActualWidth;
                var gridViewMaxWidth = base.ActualWidth - (int)Resources["GRIDVIEW_ITEM_CAPTION_HEIGHT"] - GridView.Padding.Right - GridView.Padding.Left;
                var ItemSizeMargin = (int)Resources["MAX_ITEM_SIZE_WIDTH"] + ((Thickness)Resources["MAX_GRIDVIEW_ITEM_THICKNESS"]).Right + ((Thickness)Resources["MAX_GRIDVIEW_ITEM_THICKNESS"]).Left;
                int ItemsCount = (int)Math.Max(gridViewMaxWidth / ItemSizeMargin, 1);

                var gridViewItemMargin = gridViewMaxWidth - ItemsCount * (((Thickness)Resources["MAX_GRIDVIEW_ITEM_THICKNESS"]).Right + ((Thickness)Resources["MAX_GRIDVIEW_ITEM_THICKNESS"]).Left);

                this.ItemSizeWidth = gridViewItemMargin / ItemsCount;

            }
        }

        /// <summary>
        /// Loads the next page when the view sits at the bottom, meaning the offset is at least
        /// extent − viewport. With an extent of 3000 and a viewport of 800, an offset of 2200
        /// triggers it. It is also called directly with null event args.
        /// </summary>
        private async void ScrollViewer_OnChanged(object? sender, ScrollViewerViewChangedEventArgs? e)
        {
            if (sender is ScrollViewer e1)
            {
                var verticalOffset = e1.VerticalOffset;
                var height = e1.ViewportHeight;
                var extentHeight = e1.ExtentHeight;

                if (verticalOffset >= extentHeight - height)
                {
                    Console.WriteLine($@"verticalOffset {page_number}: {verticalOffset} >= {extentHeight - height}  {height} {extentHeight}");

                    if (_IsReachedMaxContent || _IsLoading)
                        return;

                    ViewModel.IsLoadingNextPageProgress = true;
                    // Requests page_number + 1 and only advances page_number when the query
                    // reports success.
                    var isSuccess = await QueryAlbums(page_number + 1, FilmCategoryPage.page_size);
                    if (isSuccess) 
                        this.page_number++;
                    _IsLoading = false;

                    ViewModel.IsLoadingNextPageProgress = false;

                }
            }
        }


        /// <summary>
        /// Covers content that doesn't fill the viewport, where no scrolling can happen. A downward
        /// wheel turn (negative delta) asks for the next page, with the same guards as the scroll
        /// handler.
        /// </summary>
        private async void GridView_OnScroll(object sender, PointerRoutedEventArgs e)
        {
            if (_IsParentScollViewer != null)
            {
                if (_IsParentScollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
                {
                    if (e.GetCurrentPoint(this.GridView).Properties.MouseWheelDelta < 0)
                    {
                        if (_IsReachedMaxContent || _IsLoading)
                            return;

                        ViewModel.IsLoadingNextPageProgress = true;
                        var isSuccess = await QueryAlbums(this.page_number + 1, FilmCategoryPage.page_size);
                        if (isSuccess) 
                            this.page_number++;
                        _IsLoading = false;

                        ViewModel.IsLoadingNextPageProgress = false;

                    }
                }
            }
        }



        #endregion ScrollViewChanged




        #region ResourceField

        /// <summary>
        /// The setter caps the width at GRIDVIEW_ITEM_POSTER_WIDTH, notifies bindings, then derives
        /// the height as the poster height scaled by the width ratio plus the fixed non-poster
        /// part. With max width 200, poster height 300, max item height 360 and a width of 150: 150
        /// * 300 / 200 + 360 − 300 = 285.
        /// </summary>
        public double ItemSizeWidth
        {
            get => itemSizeWidth;

            set
            {
                if (itemSizeWidth != value)
                {
                    itemSizeWidth = value < (int)Resources["GRIDVIEW_ITEM_POSTER_WIDTH"]
                                  ? value
                                  : (int)Resources["GRIDVIEW_ITEM_POSTER_WIDTH"];
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));

                    ItemSizeHeight = itemSizeWidth * (int)Resources["MAX_GRIDVIEW_ITEM_POSTER_HEIGHT"]
                                                / (int)Resources["MAX_ITEM_SIZE_WIDTH"]
                           + (int)Resources["MAX_ITEM_SIZE_HEIGHT"]
                           - (int)Resources["MAX_GRIDVIEW_ITEM_POSTER_HEIGHT"];
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public double ItemSizeHeight
        {
            get => itemSizeHeight;
            set
            {
                if (itemSizeHeight != value)
                {
                    itemSizeHeight = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
                }
            }
        }

        /// <summary>
        /// Zeroing the cached width defeats the equality check in Page_OnSizeChanged, so sizes are
        /// recalculated even when the page width is unchanged.
        /// </summary>
        private void ResetWidthAndReloadAlbums()
        {
            this.parentGridViewWidth = 0;
            this.Page_OnSizeChanged();
        }

        #endregion ResourceField

        #region OnContainerContentChanging
        /// <summary>
        /// 处理列表项容器内容更改事件。
        /// 
        /// 参考资料：
        /// https://github.com/microsoft/WindowsAppSDK-Samples/blob/main/Samples/ListView/SampleCode/cs-winui3-packaged/ItemsRepeaterRecyclingScenario.xaml.cs
        /// </summary>
        /// <param name="sender">事件发送者。</param>
        /// <param name="args">事件参数。</param>


        void GridView_OnContainerContentChanging(Microsoft.UI.Xaml.Controls.ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            // 当容器进入回收队列时执行的逻辑
            if (args.InRecycleQueue)
            {
                // On recycling, the card's ItemImage poster is cleared so a stale picture isn't
                // shown when the container is reused.
                var image = ((args.ItemContainer as ContentControl)!.ContentTemplateRoot as FilmGridViewItem)?.FindName("ItemImage") as Image;
                if (image != null)
                {
                    // 清除图片源以释放资源
                    image.Source = null;
                }

                // 这部分代码处理DataContext可能已经被更改，但ItemImageControl没有被回收的情况
                Microsoft.UI.Xaml.Controls.Image? img = image?.DataContext as Microsoft.UI.Xaml.Controls.Image;
                // If the image's DataContext is itself an Image with no source, that image gets
                // the default picture.
                if (img != null && img != null && img.Source == null)
                {
                    // 清除源
                    img.Source = DefaultBitmapImage;
                }
            }

            // 如果是初始绑定阶段，则注册回调函数
            if (args.Phase == 0)
            {
                // Phase 0 only registers the callback, which moves poster loading to phase 1 and
                // keeps the first layout pass light.
                args.RegisterUpdateCallback(GridView_OnUpdateContainerContent);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Phase 1 work: stamps the image's Tag with the card caption, links the image to its item,
        /// hooks the load events and asks the item for its thumbnail.
        /// </summary>
        async void GridView_OnUpdateContainerContent(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            if (args.Phase != 1)
                return;

            // 确保容器有内容
            if (((args.ItemContainer as ContentControl)!.ContentTemplateRoot as FilmGridViewItem) is FilmGridViewItem root
               && root.FindName("ItemImage") is Image ItemImageControl
               && args.Item is ImageFileInfo fileInfo)
            {
                try
                {
                    // 设置图片的Tag以避免重复设置
                    ItemImageControl.Tag = new string(root.Caption);
                    // ImageObj lets the thumbnail callback reach the Image control that currently
                    // shows this item.
                    fileInfo.ImageObj = ItemImageControl;

                    // 为图片的 DataContext 是 Image类型的对象赋值 DefaultBitmapImage
                    Microsoft.UI.Xaml.Controls.Image? img = ItemImageControl.DataContext as Microsoft.UI.Xaml.Controls.Image;
                    if (img != null && img != null && img.Source == null)
                    {
                        // 清除源
                        img.Source = DefaultBitmapImage;
                    }

                    // 添加事件处理器
                    ItemImageControl.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                    // Removing before adding keeps a single subscription for each event when the
                    // container is reused.
                    ItemImageControl.ImageFailed += ItemImageExceptionRoutedEventHandler;
                    ItemImageControl.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                    ItemImageControl.ImageOpened += ItemImageOpenedRoutedEventHandler;

                    var _CacheItemImageControl = ItemImageControl;
                    // The callback sets the source only while Tag still equals the item's
                    // ImageName. Once Tag is cleared (by an opened image) or the control shows
                    // another card, late results are dropped.
                    var SetEmbyImageSource = await fileInfo.GetImageThumbnailAsync(bitmapImage =>
                    {
                        if (fileInfo.ImageObj!.Tag == null)
                            return;

                        if (fileInfo.ImageObj!.Tag as string != fileInfo.ImageName)
                            return;

                        fileInfo.ImageObj.Source = bitmapImage;
                    });

                    // The returned image is applied only if the container still holds this item,
                    // since it may have been recycled during the await.
                    if (ReferenceEquals((args.ItemContainer as ContentControl)?.Content, fileInfo))
                        _CacheItemImageControl!.Source = SetEmbyImageSource!;
                    _CacheItemImageControl = null;

                }
                catch (Exception Exception)
                {
                    // Any failure while loading leaves the default picture in place.
                    ItemImageControl.Source = DefaultBitmapImage;
                }
                ItemImageControl = null;
            }
        }

        /// <summary>
        /// When a poster fails to load, an empty DataContext image falls back to the default
        /// picture.
        /// </summary>
        public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
        {
            var img = (sender as Microsoft.UI.Xaml.Controls.Image)!.DataContext as Microsoft.UI.Xaml.Controls.Image;
            if (img != null && img != null && img.Source == null)
            {
                img.Source = DefaultBitmapImage;
            }
        }

        /// <summary>
        /// After a successful open, this clears the DataContext image's source and the Tag, so the
        /// thumbnail callback's Tag check skips any later result.
        /// </summary>
        public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
        {
            if (sender is Microsoft.UI.Xaml.Controls.Image img)
            {
                var _img = img.DataContext as Microsoft.UI.Xaml.Controls.Image;
                if (_img != null)
                {
                    _img.Source = null;
                }
                img.Tag = null;
            }
        }

        #endregion OnContainerContentChanging




    }
}
