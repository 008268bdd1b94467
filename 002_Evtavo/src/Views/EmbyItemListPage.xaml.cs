/*
 * Shows one Emby library or folder as a paged, virtualized grid of cover images, and loads more
 * pages as the user reaches the bottom. Navigation supplies the library record, and OnGetItemList
 * then fetches the first page through GetFilmInfoWithImage, which fills the shared Images
 * collection. The scroll, wheel and scrollbar-visibility handlers request further pages, and
 * bLoadingNextPage and bLoadToTheEnd keep those requests from overlapping or running past the end.
 * Grid containers load their images in two phases: a thumbnail first, then possibly the original
 * image, with placeholder and error layers kept in step. Item width is recomputed from the page
 * width so that columns fill each row.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Behaviors;
using Evtavo.Contracts.ViewModels;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Evtavo.Views
{
    public sealed partial class EmbyItemListPage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Static reference to the most recently constructed page; the constructor overwrites it
        /// each time.
        /// </summary>
        public static EmbyItemListPage Current;

        /// <summary>
        /// Backing store for Images; the grid binds to it, and the loader appends to it one item at
        /// a time on the UI dispatcher.
        /// </summary>
        private readonly ObservableCollection<ImageFileInfo> imageFileInfoCollection = new();
        public ObservableCollection<ImageFileInfo> Images => imageFileInfoCollection;

        /// <summary>
        /// Page width used for the last layout calculation. UpdateItemSize compares against it to
        /// skip work when the width has not changed, and ResetItemSize sets it to 0 to force a
        /// recompute.
        /// </summary>
        private double currentWidth;
        private double _itemSizeWidth;
        private double _itemSizeHeight;
        /// <summary>
        /// Single dispatcher timer shared by all scrollbar-visibility changes, so a burst of
        /// changes collapses into one check.
        /// </summary>
        private readonly DispatcherQueueTimer _resizeDebounceTimer;
        /// <summary>
        /// Item the user last clicked or persisted; it is recorded here but not read anywhere on
        /// this page.
        /// </summary>
        private ImageFileInfo LastPersistedItem;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One-based number of the last page loaded into Images. It starts at 1, and the next-page
        /// handlers request nextPageStartIndex + 1, advancing it only when that request succeeds.
        /// </summary>
        private int nextPageStartIndex;
        /// <summary>
        /// Set once Images holds at least TotalRecordCount items; it stops further next-page
        /// requests until a full reload clears it.
        /// </summary>
        private bool bLoadToTheEnd;

        private const int PageSize = 50;

        /// <summary>
        /// Guards against overlapping fetches. GetFilmInfoWithImage sets it, and each caller clears
        /// it after awaiting.
        /// </summary>
        private bool bLoadingNextPage;
        /// <summary>
        /// Incremented on every fetch; it only tags log lines so that a request and its result can
        /// be matched.
        /// </summary>
        private int nextRequestToken;
        /// <summary>
        /// Last navigation parameter, passed back to the shell when the user retries from an error
        /// page.
        /// </summary>
        private object navigationParam;
        /// <summary>
        /// Cancellation source for the current full reload. A new reload cancels the previous one,
        /// so a stale reload stops before adding items. Next-page requests pass no token and cannot
        /// be cancelled.
        /// </summary>
        private CancellationTokenSource getFilmListCts;
        /// <summary>
        /// True when the page was reached with transition info; folder clicks then open through
        /// secondary navigation instead of replacing the top-level page.
        /// </summary>
        private bool bSecondary;
        private readonly BitmapImage _bpErrorImageObj = new BitmapImage(new Uri(ItemImageResourceMapping.search_error_image));
        private readonly BitmapImage _bpLackImage = new BitmapImage(new Uri(ItemImageResourceMapping.search_lack_image));

        private readonly BitmapImage _bpNoPic = new BitmapImage(new Uri(ItemImageResourceMapping.search_no_pic_image));
        /// <summary>
        /// Library or folder record whose items are listed; GetFilmInfoWithImage reads its
        /// credentials and item id, so it must be set before the first fetch.
        /// </summary>
        private EmbyItemViewModelRecord currentLibEmbyItemViewModel;
        private Microsoft.UI.Xaml.Controls.ScrollViewer? itemsScrollViewer;
        public EmbyItemListViewModel ViewModel { get; }
        /// <summary>
        /// RefreshPageHandler is hooked before InitializeComponent, while the size resources are
        /// read after it, because they come from the page's XAML resources and must be boxed ints
        /// for the casts to succeed.
        /// </summary>
        public EmbyItemListPage()
        {
            ViewModel = App.GetService<EmbyItemListViewModel>();
            this.ViewModel.RefreshPageHandler += OnRefreshPageData;
            this.InitializeComponent();
            Current = this;
            _itemSizeWidth = (int)Resources[ConstantField.JsonShowingItemContainerWidth];
            _itemSizeHeight = (int)Resources[ConstantField.JsonShowingItemContainerHeight];
            currentWidth = 0;
            nextPageStartIndex = 1;
            bLoadToTheEnd = false;
            bLoadingNextPage = false;
            this._resizeDebounceTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
        }

        /// <summary>
        /// Fires whenever the ScrollViewer's computed vertical scrollbar visibility changes. The
        /// 500 ms debounce restarts on each call, so only the state after the changes settle is
        /// acted on.
        /// </summary>
        private void ItemsListViewScrollViewerVisibilityChanged(DependencyObject sender, DependencyProperty dependencyProperty)
        {
            Visibility visibility = (Visibility)sender.GetValue(dependencyProperty);
            _resizeDebounceTimer.Debounce(
                () => DebouncedProcessingMethod(sender, visibility), TimeSpan.FromMilliseconds(500)
            );
        }

        /// <summary>
        /// A collapsed scrollbar means the content no longer fills the viewport, so no scroll event
        /// will ever request more data; running the bottom check directly lets the next page load
        /// anyway.
        /// </summary>
        private void DebouncedProcessingMethod(object sender, Visibility visibility)
        {
            if (visibility == Visibility.Collapsed)
            {
                ItemsListViewScrollViewerViewChanged(sender, null);
            }
        }

        /// <summary>
        /// Item width bound by the grid. Setting it clamps the value to the configured maximum and
        /// then derives ItemSizeHeight from it.
        /// </summary>
        public double ItemSizeWidth
        {
            get => _itemSizeWidth;
            set
            {
                if (_itemSizeWidth != value)
                {
                    _itemSizeWidth = value < (int)Resources[ConstantField.JsonShowingItemContainerWidthMax] ? value : (int)Resources[ConstantField.JsonShowingItemContainerWidthMax];
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
                    // Only the image part scales with width, and the rest of the container keeps
                    // its fixed height. For example, with a base width of 200, an image height of
                    // 300 and a container height of 350, a width of 240 gives 240*300/200 + 350 -
                    // 300 = 410.
                    ItemSizeHeight = _itemSizeWidth * (int)Resources[ConstantField.JsonFilmGridViewItemHeight] / (int)Resources[ConstantField.JsonShowingItemContainerWidth]
                        + (int)Resources[ConstantField.JsonShowingItemContainerHeight] - (int)Resources[ConstantField.JsonFilmGridViewItemHeight];
                }
            }
        }

        public double ItemSizeHeight
        {
            get => _itemSizeHeight;
            set
            {
                if (_itemSizeHeight != value)
                {
                    _itemSizeHeight = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
                }
            }
        }

        /// <summary>
        /// Forces a layout recompute after a reload, even if the page width is unchanged.
        /// </summary>
        private void ResetItemSize()
        {
            this.currentWidth = 0;
            UpdateItemSize();
        }

        private void UpdateItemSize()
        {
            if (this.currentWidth != this.ActualWidth)
            {
                this.currentWidth = this.ActualWidth;

                // Width available for items: the page width minus the left stack margin and the
                // list view's horizontal padding.
                double configurableWitdh =
                    this.ActualWidth
                    - (int)Resources[ConstantField.JsonStackPanelMarginLeft]
                    - this.ItemsListView.Padding.Right
                    - this.ItemsListView.Padding.Left
                    ;

                double itemTotalWidth = (int)Resources[ConstantField.JsonShowingItemContainerWidth]
                    + ((Thickness)Resources[ConstantField.JsonShowingItemContainerMargin]).Right
                    + ((Thickness)Resources[ConstantField.JsonShowingItemContainerMargin]).Left;

                // Column count comes from the unscaled item width plus its margins. Math.Max runs
                // before the int cast, so for example 960/210 = 4.57 gives 4 columns, and a
                // negative or tiny width still gives 1.
                int countColumn = (int)Math.Max(configurableWitdh / itemTotalWidth, 1);

                double totalMarginWidth = (((Thickness)Resources[ConstantField.JsonShowingItemContainerMargin]).Right
                    + ((Thickness)Resources[ConstantField.JsonShowingItemContainerMargin]).Left) * countColumn;
                // Remaining width shared by the columns. With 960 available, 4 columns and 10 of
                // margin each, this is 960 - 40 = 920, so each item becomes 230 wide.
                double itemWidth = configurableWitdh - totalMarginWidth;
                ItemSizeWidth = itemWidth / countColumn;
            }
        }

        /// <summary>
        /// First phase of incremental container loading. A recycled container gets its image, error
        /// layer and lack overlay cleared, so the previous item's picture does not flash on the new
        /// one.
        /// </summary>
        private void GridViewContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                FilmGridViewItem filmItem = (args.ItemContainer.ContentTemplateRoot as FilmGridViewItem);
                Microsoft.UI.Xaml.Controls.Image imageObj = filmItem?.FindName(ConstantField.FilmGridViewItemImageObjName) as Microsoft.UI.Xaml.Controls.Image;
                if (imageObj is not null)
                {
                    imageObj.Source = null;
                }
                // The image's DataContext is used as a second Image that acts as the placeholder
                // or error layer underneath the cover.
                Microsoft.UI.Xaml.Controls.Image errorImageObj = imageObj?.DataContext as Microsoft.UI.Xaml.Controls.Image;
                if (errorImageObj is not null && errorImageObj != null && errorImageObj.Source is null)
                {
                    // A Tag of true on the error layer was set during loading for items whose flag
                    // is explicitly false; those items show the no-picture image instead of the
                    // error image.
                    errorImageObj.Source = errorImageObj.Tag is true ? _bpNoPic : _bpErrorImageObj;
                }
                var targetImageObj = filmItem?.FindName(ConstantField.FilmGridViewItemImageObjLackResName) as Microsoft.UI.Xaml.Controls.Image;
                if (targetImageObj is not null)
                {
                    targetImageObj.Source = null;
                    targetImageObj.Visibility = Visibility.Collapsed;
                }
            }
            // Registering the callback and marking the event handled makes the list call
            // GridViewContainerContentLoadImage again at phase 1, so image work is deferred until
            // after the cheap first pass.
            if (args.Phase == 0)
            {
                args.RegisterUpdateCallback(this.GridViewContainerContentLoadImage);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Once a cover has opened, the placeholder layer underneath is cleared. Tag is set to
        /// null, which also makes the original-image callback in GridViewContainerContentLoadImage
        /// return early for this control.
        /// </summary>
        public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
        {
            Microsoft.UI.Xaml.Controls.Image sourceImage = sender as Microsoft.UI.Xaml.Controls.Image;
            if (sourceImage is not null)
            {
                Microsoft.UI.Xaml.Controls.Image errorImageObj = sourceImage.DataContext as Microsoft.UI.Xaml.Controls.Image;
                if (errorImageObj is not null && errorImageObj != null)
                {
                    errorImageObj.Source = null;
                }
                sourceImage.Tag = null;
            }
        }

        /// <summary>
        /// Second loading phase: it decides whether an item has a fetchable image, sets up one-shot
        /// success and failure handlers, and awaits a thumbnail. A later callback may supply the
        /// original image.
        /// </summary>
        private async void GridViewContainerContentLoadImage(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            // 当 Phase 为 1 时处理图片加载
            if (args.Phase == 1)
            {
                FilmGridViewItem filmItem = (args.ItemContainer.ContentTemplateRoot as FilmGridViewItem);
                Microsoft.UI.Xaml.Controls.Image imageObj = filmItem?.FindName(ConstantField.FilmGridViewItemImageObjName) as Microsoft.UI.Xaml.Controls.Image;
                if (imageObj is not null)
                {
                    object item = args.Item;
                    if (item is EmbyImageFileInfo fileInfo)
                    {
                        // True only when the related item exists and its flag is explicitly false;
                        // a missing EmbyRelatedInfo gives false.
                        bool isShouldEnterDetail = fileInfo.EmbyRelatedInfo?.Item.IsShouldEnterDetail == false;
                        BitmapImage errorPicSource = isShouldEnterDetail ? _bpNoPic : _bpErrorImageObj;
                        var imageObjLackImage = filmItem?.FindName(ConstantField.FilmGridViewItemImageObjLackResName) as Microsoft.UI.Xaml.Controls.Image;
                        // The caption is copied into Tag as an ownership marker. The
                        // original-image callback compares it with the item name to detect that
                        // the control has been recycled for another item.
                        imageObj.Tag = new string(filmItem.Caption.AsSpan());
                        // Links the item to this control, so the callback reaches the image
                        // through fileInfo rather than through the captured local.
                        fileInfo.ImageObj = imageObj;
                        try
                        {
                            if (imageObjLackImage is not null && imageObjLackImage.Visibility == Visibility.Visible)
                            {
                                imageObjLackImage.Visibility = Visibility.Collapsed;
                            }
                            // The error layer starts out showing its fallback image, and
                            // ItemImageOpenedRoutedEventHandler clears it once a real picture
                            // opens.
                            var errorImageObj = imageObj.DataContext as Microsoft.UI.Xaml.Controls.Image;
                            if (errorImageObj is not null && errorImageObj != null)
                            {
                                errorImageObj.Tag = isShouldEnterDetail;
                                errorImageObj.Source = errorPicSource;
                            }
                            // Removing before adding keeps a recycled control from getting the
                            // shared handler twice.
                            imageObj.ImageOpened -= this.ItemImageOpenedRoutedEventHandler;
                            imageObj.ImageOpened += this.ItemImageOpenedRoutedEventHandler;
                            // An image is fetched for items flagged false, for movies, or for
                            // anything with a primary image tag. All other items go straight to
                            // the no-picture image.
                            if (!isShouldEnterDetail || fileInfo.EmbyRelatedInfo?.Item.Type == ConstantField.JsonTypeMovie || !string.IsNullOrEmpty(fileInfo.EmbyRelatedInfo?.Item.ImageTags?.Primary))
                            {
                                // Set by the failure handler so that the opened handler does not
                                // show the lack overlay on an image that actually failed.
                                bool failed = false;
                                ExceptionRoutedEventHandler? imageFailedHandler = null;
                                RoutedEventHandler? imageOpenedHandler = null;
                                // Both handlers detach themselves on first use, so each load
                                // reacts to exactly one failure or open event.
                                imageFailedHandler = (s, ex) =>
                                {
                                    ((Image)s).ImageFailed -= imageFailedHandler;
                                    failed = true;
                                    ((Image)s).Source = errorPicSource;
                                };
                                imageOpenedHandler = (s, ex) =>
                                {
                                    ((Image)s).ImageOpened -= imageOpenedHandler;
                                    if (isShouldEnterDetail && !failed && imageObjLackImage is not null)
                                    {
                                        imageObjLackImage.Source = _bpLackImage;
                                        imageObjLackImage.Visibility = Visibility.Visible;
                                    }
                                };
                                imageObj.ImageFailed -= imageFailedHandler;
                                imageObj.ImageFailed += imageFailedHandler;
                                imageObj.ImageOpened -= imageOpenedHandler;
                                imageObj.ImageOpened += imageOpenedHandler;
                                var imageObjCopy = imageObj;
                                // The callback delivers the original image asynchronously. It may
                                // run after the container has been recycled, hence the Tag checks
                                // before assigning.
                                BitmapImage img = await fileInfo.GetImageThumbnailAsync(originalImage =>
                                {
                                    // 检查标记，确保对象尚未被置空或复用后不再匹配当前 fileInfo
                                    if (fileInfo.ImageObj.Tag == null) return;
                                    // If the control now shows a different item, or the caption
                                    // differs from the item name, the original image is dropped.
                                    if ((string)fileInfo.ImageObj.Tag != fileInfo.EmbyRelatedInfo.Item.Name) return;
                                    // 安全地赋值
                                    fileInfo.ImageObj.Source = originalImage;
                                    if (isShouldEnterDetail && imageObjLackImage is not null)
                                    {
                                        // An original image arrived, so any earlier failure is
                                        // overridden and the lack overlay is shown for items
                                        // flagged false.
                                        failed = false;
                                        imageObjLackImage.Source = _bpLackImage;
                                        imageObjLackImage.Visibility = Visibility.Visible;
                                    }
                                });
                                // The returned thumbnail goes to the container captured at the
                                // start, only while that container still shows this item. The
                                // callback above may later replace it with the original image.
                                if (ReferenceEquals(sender.ItemFromContainer(args.ItemContainer), fileInfo))
                                {
                                    imageObjCopy.Source = img;
                                }
                                imageObjCopy = null;
                            }
                            else
                            {
                                imageObj.Source = _bpNoPic;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while preparing or fetching falls back to the error or
                            // no-picture image chosen above.
                            imageObj.Source = errorPicSource;
                        }
                    }
                }
            }
        }


        /*********************************/
        /*** XAML Event Handlers Region ***/
        /*********************************/
        public void UpdatePersistedItem(ImageFileInfo item)
        {
            LastPersistedItem = item;
        }

        /// <summary>
        /// Retry action given to the error pages. It sets the refresh flag so that OnNavigatedTo
        /// reloads instead of keeping the existing list, then navigates back with the stored
        /// parameter.
        /// </summary>
        public void OnRetryGetEmbyItemList(object sender)
        {
            GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = true;
            ShellPage.ShellNavigateToPage(sender, typeof(EmbyItemListViewModel).FullName, navigationParam, false);
        }

        /// <summary>
        /// Full reload from page one. It is skipped entirely while another fetch is in progress, so
        /// a refresh during a next-page load does nothing.
        /// </summary>
        async public Task OnGetItemList(string reason = "")
        {
            if (!bLoadingNextPage)
            {
                getFilmListCts?.Cancel(); // 取消上一个请求
                getFilmListCts = new CancellationTokenSource(); // 创建新的取消令牌源
                nextPageStartIndex = 1; // 重置当前页数
                Images.Clear(); // 清空当前图片列表

                bLoadToTheEnd = false;
                ViewModel.IsShowLoadingProgress = true;
                // The result is ignored, because failure cases already navigate away inside
                // GetFilmInfoWithImage. The loading flag is cleared and the item size recomputed
                // either way.
                bool pageResult = await GetFilmInfoWithImage(nextPageStartIndex, PageSize, getFilmListCts.Token, reason);
                bLoadingNextPage = false; // 重置加载下一页标志
                ResetItemSize();
            }
        }

        /// <summary>
        /// Fetches one page, converts each item for display and appends it to Images. It returns
        /// true only when items were added without cancellation. On the first page it also routes
        /// failures to the network, no-resources or load-error pages. Callers must clear
        /// bLoadingNextPage afterwards.
        /// </summary>
        private async Task<bool> GetFilmInfoWithImage(int startPage, int pageSize, CancellationToken? cToken = null, string reason = "")
        {
            if ((cToken?.IsCancellationRequested) == true)
            {
                return false;
            }
            bLoadingNextPage = true;
            // Pre-increment so each call gets a distinct number for its log lines.
            var nextRequestTokenCached = ++nextRequestToken;
            LogService.Log($"h{nextRequestTokenCached}：Emby获取首页影片资源反射方法，参数值为：{startPage}，{pageSize}，{reason}");
            // Pages are one-based: page 1 starts at index 0, and page 3 with 50 per page starts at
            // index 100.
            int startIndex = (startPage - 1) * pageSize;

            // Cached lookup keyed by user and library id. Item1 holds previously cached data, and
            // Item2 holds the fresh result from the supplied fetch.
            var resultCached = await NtHelper.GetMediaLibraryListCached(
                $@"U{currentLibEmbyItemViewModel.EmbyCredentials.user_id}:{currentLibEmbyItemViewModel.Item?.Id}", startIndex, pageSize,
                () => NetDiskHelper.EmbyNetDisk.GetMediaLibraryList(currentLibEmbyItemViewModel.EmbyCredentials, currentLibEmbyItemViewModel.Item, startIndex, pageSize, false));
            var result = resultCached.Item2;
            // Cached data replaces a failed fetch only for the first page, so the list can still
            // show content when the live request fails.
            if (result == null && startIndex == 0 && resultCached.Item1 != null)
            {
                LogService.Log("emby获取影片资源失败，使用缓存数据。");
                result = resultCached.Item1;
            }
            LogService.Log($"h{nextRequestTokenCached}：Emby获取首页影片资源反射方法，参数值为：{startPage}，{pageSize}，{reason}，返回值为：{result?.Items?.Count}，{result?.TotalRecordCount}");
            // A reload cancelled during the fetch returns without touching the progress indicator
            // or Images; the newer reload owns them.
            if ((cToken?.IsCancellationRequested) == true)
            {
                return false;
            }
            ViewModel.IsShowLoadingProgress = false;
            if (result == null)
            {
                // A failed next-page fetch just returns false, leaving the existing list in place;
                // only a failed first page leaves this page.
                if (startPage == 1)
                {
                    LogService.Log("emby获取影片资源为空，导航到无网络连接页面。");
                    ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetEmbyItemList), false);
                }
                return false;
            }
            else if (startPage == 1 && result.TotalRecordCount == 0)
            {
                Images.Clear();
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(OnRetryGetEmbyItemList), false);
                return false;
            }
            else if ((result.Items?.Count ?? 0) == 0)
            {
                if (startPage == 1)
                {
                    ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(OnRetryGetEmbyItemList), false);
                }
                return false;
            }
            // Unsupported item types are removed before conversion, which is why Images can end up
            // with fewer entries than the server reported.
            result.Items.RemoveAll(item => NetDiskHelper.FnosNetDisk.IsUnsupportTypeInItemList(item));

            // User name is looked up once per page and shared by every item built below.
            string userName = await NetDiskHelper.GetNetDiskUserName(ConstantField.JsonDriveTypeEmby, currentLibEmbyItemViewModel.EmbyCredentials.user_id);
            foreach (var item in result.Items)
            {
                // Checked per item, so a cancelled reload stops appending partway through a page.
                if ((cToken?.IsCancellationRequested) == true)
                {
                    return false;
                }
                string itemName = item.Name;
                string subTitle = NetDiskHelper.EmbyNetDisk.GetEmbySubTitle(item);
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item, out uint duration, out uint totalduration);

                var baseFile = new NtHelperRecord.Base_File_Info
                {
                    drive_path_info = new NtHelperRecord.Drive_Path_Info
                    {
                        drive_type = ConstantField.JsonDriveTypeEmby
                    },
                    watched_duration = duration,
                    total_duration = totalduration,
                    id = item.Id,
                };
                string fileName = item.Name;

                var relatedInfo = new EmbyRelatedInfo(currentLibEmbyItemViewModel.EmbyCredentials, item, userName, string.Empty, string.Empty);

                // SeriesId is preferred over Id when present, so episodes are associated with
                // their series.
                var info = new EmbyImageFileInfo(fileName, string.Empty, baseFile, item.SeriesId ?? item.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type),
                    subTitle, itemName, userName, relatedInfo, null, null);
                // Items are added on the UI dispatcher because Images is bound to the grid; the
                // image URI is set afterwards on the same object.
                await UIDispatcher.EnqueueAsync(() => Images.Add(info), DispatcherQueuePriority.Normal);
                string imageUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(currentLibEmbyItemViewModel.EmbyCredentials, item, Evtavo.Helpers.EmbyRecord.ImageType.Primary, 342, null);
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    info.ImageUri = new Uri(imageUrl);
                }
            }
            // End-of-list test. For example, with 120 total records and 50 per page, the third
            // page brings Images to 120 and sets the flag.
            if (Images.Count >= result.TotalRecordCount)
            {
                bLoadToTheEnd = true; // 标记已加载到最后一页

            }

            return true;
        }

        /// <summary>
        /// Called when the view model requests a refresh; it performs a full reload.
        /// </summary>
        private async void OnRefreshPageData()
        {
            await OnGetItemList("refresh");
        }

        /// <summary>
        /// The existing list is kept when coming back to the page, unless the refresh flag is set
        /// or nothing was loaded. The flag is cleared before loading, so one request causes one
        /// reload.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh || Images.Count <= 0)
            {
                GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = false;
                Images.Clear();
                if (e.Parameter is EmbyItemViewModelRecord currentVM)
                {
                    LoadLibraryItems(currentVM);
                }
            }
            base.OnNavigatedTo(e);
            navigationParam = e.Parameter;
            // Transition info being present is what selects secondary navigation later in
            // ItemGridViewItemClickHandler.
            bSecondary = e.NavigationTransitionInfo is not null;
        }

        /// <summary>
        /// The record is stored first because GetFilmInfoWithImage reads it; the header shows the
        /// library name.
        /// </summary>
        private async void LoadLibraryItems(EmbyItemViewModelRecord currentVM)
        {
            currentLibEmbyItemViewModel = currentVM;
            NavigationViewHeaderBehavior.SetHeaderContext(this,
                currentVM.Name
            );
            await OnGetItemList(ConstantField.emby_loadReasonTitleReload);
        }

        /// <summary>
        /// Playable items and movies open the detail page. Folders open another item list for that
        /// folder.
        /// </summary>
        private async void ItemGridViewItemClickHandler(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem is ImageFileInfo)
            {
                LastPersistedItem = e.ClickedItem as ImageFileInfo;
            }
            else
            {
                LogService.Log(ConstantField.nfGetEmbyMediaClickTargetIsNotImgFile);
                return;
            }
            var imageFileInfo = e.ClickedItem as EmbyImageFileInfo;
            if (imageFileInfo != null)
            {
                // Non-folders and movies count as playable; a missing EmbyRelatedInfo falls
                // through to the folder path.
                if (imageFileInfo.EmbyRelatedInfo?.Item.IsFolder == false || imageFileInfo.EmbyRelatedInfo?.Item.Type == ConstantField.JsonTypeMovie)
                {
                    ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName, imageFileInfo, true);
                }
                else
                {
                    // Set so that the list page reached by the navigation below loads the folder
                    // instead of reusing its current items.
                    GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = true;
                    IList<Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials> result = await NetDiskHelper.GetEmbyCredentialsAsync();
                    string targetPageTitle = imageFileInfo.ImageName;
                    // With more than one Emby credential, the user name is appended to the title
                    // to tell accounts apart.
                    if (result?.Count > 1)
                    {
                        string targetUserName = await NetDiskHelper.GetNetDiskUserName(ConstantField.JsonDriveTypeEmby, currentLibEmbyItemViewModel.EmbyCredentials.user_id);
                        targetPageTitle = targetPageTitle + ConstantField.nfGetEmbyItemListJointStrWLinqLine + targetUserName;
                    }
                    EmbyItemViewModelRecord targetVM = new EmbyItemViewModelRecord(targetPageTitle, imageFileInfo.EmbyRelatedInfo!.Credential, imageFileInfo.EmbyRelatedInfo!.Item);
                    if (bSecondary)
                    {
                        // 用二级导航
                        ShellPage.ShellNavigateToPage(this, typeof(SecondaryViewModel).FullName,
                            new SecondaryParam(typeof(EmbyItemListViewModel).FullName, targetVM), false);
                    }
                    else
                    {
                        // 重走一级页面流程
                        ShellPage.ShellNavigateToPage(this, typeof(EmbyItemListViewModel).FullName, targetVM, false);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the next page when the view is at the bottom. It is also called directly with null
        /// args from the Loaded and visibility handlers.
        /// </summary>
        private async void ItemsListViewScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            if (sender is ScrollViewer sv)
            {
                double offset = sv.VerticalOffset;
                double viewport = sv.ViewportHeight;
                double extent = sv.ExtentHeight;
                // When the content is shorter than the viewport, extent minus viewport is zero or
                // negative, so an offset of 0 also counts as the bottom.
                if (offset >= extent - viewport)
                {
                    Console.WriteLine($"h{this.nextPageStartIndex}：滚动到底部" + $"(offset={offset}, max={extent - viewport})" + $", " + $"(viewport={viewport}, extent={extent})");
                    if (!bLoadToTheEnd && !bLoadingNextPage)
                    {
                        // 加载下一页
                        ViewModel.IsLoadingNextPageProgress = true;
                        // No cancellation token is passed, so a full reload cannot stop this
                        // request; the page counter advances only on success.
                        if (await this.GetFilmInfoWithImage(this.nextPageStartIndex + 1, PageSize, null, ConstantField.emby_loadNextPageForNFGetEmbyItemList) == true)
                        {
                            this.nextPageStartIndex++;
                        }
                        bLoadingNextPage = false;
                        ViewModel.IsLoadingNextPageProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, because it removes itself first. The ScrollViewer lives in the list view's
        /// template and may not exist yet, so it is polled every 100 ms until found.
        /// </summary>
        private async void ItemsListViewLoaded(object sender, RoutedEventArgs e)
        {
            ItemsListView.Loaded -= this.ItemsListViewLoaded;
            while (this.itemsScrollViewer == null)
            {
                this.itemsScrollViewer = ItemsListView.FindDescendant<ScrollViewer>();
                await Task.Delay(100);
            }
            this.itemsScrollViewer.ViewChanged += this.ItemsListViewScrollViewerViewChanged;
            this.itemsScrollViewer.RegisterPropertyChangedCallback(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, ItemsListViewScrollViewerVisibilityChanged);
            // handledEventsToo is true, so the wheel handler still runs when the list or
            // ScrollViewer has already handled the event.
            this.ItemsListView.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(ScrollViewerMouseWheelChangeOnAutoRequestPageDataHandler), true);
            // Runs an initial bottom check right after hooking up, so the next page is requested
            // at once when the condition holds.
            if (this.itemsScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            {
                this.ItemsListViewScrollViewerViewChanged(this.itemsScrollViewer, null);
            }
        }

        /// <summary>
        /// When the vertical scrollbar is collapsed there is nothing to scroll, so ViewChanged
        /// never fires; a downward wheel turn then requests the next page instead.
        /// </summary>
        async private void ScrollViewerMouseWheelChangeOnAutoRequestPageDataHandler(object sender, PointerRoutedEventArgs e)
        {
            if (this.itemsScrollViewer == null) return;
            if (this.itemsScrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Collapsed) return;
            var scrollDelta = e.GetCurrentPoint(this.ItemsListView).Properties.MouseWheelDelta;
            // A negative wheel delta means scrolling down.
            if (scrollDelta < 0)
            {
                if (!bLoadToTheEnd && !bLoadingNextPage)
                {
                    // 加载下一页
                    ViewModel.IsLoadingNextPageProgress = true;
                    bool requestResult = await this.GetFilmInfoWithImage(this.nextPageStartIndex + 1, PageSize, null, ConstantField.emby_loadNextPageViaPointerWheelForNFGetEmbyItemList);
                    if (requestResult)
                    {
                        this.nextPageStartIndex++;
                    }
                    bLoadingNextPage = false;
                    ViewModel.IsLoadingNextPageProgress = false;
                }
            }
        }
    }
}
