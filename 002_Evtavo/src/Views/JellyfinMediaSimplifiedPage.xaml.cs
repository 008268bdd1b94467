/*
 * Shows a grid of media libraries for one Jellyfin credential, which arrives as a navigation
 * record, and sizes the grid items to fit the page width. OnNavigatedTo loads the list when the
 * user is logged in and the collection is empty; a refresh flag, or the view model's refresh
 * event, also forces a reload. OnGetJellyfinMediaList fetches the library list, falling back to a
 * cached copy, removes unsupported items, and adds one entry per library on the UI dispatcher. It
 * starts each poster URL lookup without waiting for it, then recomputes the columns. If loading
 * fails, it navigates to an error page whose retry command sets the refresh flag and navigates
 * back with the saved parameter. Thumbnails load in a second container phase and are applied only
 * while the control's tag still matches the item name.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using CommunityToolkit.Mvvm.Input;

using Evtavo.Contracts.ViewModels;
using Evtavo.Services;
using Evtavo.ViewModels;
using Windows.UI.StartScreen;
using Microsoft.UI.Dispatching;
using Evtavo.Helpers;
using Evtavo.Contracts.Services;
using Evtavo.Controls;
using Evtavo.Behaviors;
using System.ComponentModel;
using Resources;

namespace Evtavo.Views;

public sealed partial class JellyfinMediaSimplifiedPage : Page, INotifyPropertyChanged
{
    public JellyfinMediaSimplifiedViewModel ViewModel
    {
        get;
    }

    /// <summary>
    /// Last page width used for the column layout; resetting it to zero forces the next ResizeItems
    /// call to recompute.
    /// </summary>
    private double itemLastWidth;
    private double itemSizeWidth;
    private double itemSizeHeight;
    private JellyfinMediaViewModelRecord? _viewModelRecord;

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Fallback image, loaded from a file under the app's base directory, shown when a thumbnail is
    /// missing or fails.
    /// </summary>
    private readonly BitmapImage itemOnFailedTmpImage = new(new Uri(Path.Combine(AppContext.BaseDirectory, StringPool.mt())));

    public double ItemSizeWidth
    {
        get => itemSizeWidth;
        set
        {
            if (itemSizeWidth != value)
            {
                itemSizeWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(StringPool.GetString63()));
                // Height follows width by the ratio of two integer resources, plus a fixed 46 (28
                // + 18) below the image. For example, ratio resources 3 and 2 with width 200 give
                // 200*3/2 + 46 = 346. Setting it through the property also raises its change
                // notification.
                ItemSizeHeight = (itemSizeWidth * (int)Resources[StringPool.mg()] / (int)Resources[StringPool.me()]) + 28 + 18;
            }
        }
    }

    public double ItemSizeHeight
    {
        get => itemSizeHeight;
        set
        {
            if (itemSizeHeight != value)
            {
                itemSizeHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(StringPool.GetString62()));
            }
        }
    }

    public JellyfinMediaSimplifiedPage()
    {
        // The refresh handler is subscribed before InitializeComponent runs.
        ViewModel = App.GetService<JellyfinMediaSimplifiedViewModel>();
        ViewModel.RefreshPageHandler += RefreshPageHandler;
        InitializeComponent();
        itemLastWidth = 0;
        // The backing fields are set directly, so no PropertyChanged is raised here and the height
        // is not derived from the ratio.
        itemSizeWidth = (int)Resources[StringPool.nB()];
        itemSizeHeight = (int)Resources[StringPool.nb()];
    }

    /// <summary>
    /// Reentrancy guard for OnGetJellyfinMediaList; the counter numbers each load so its start and
    /// end log lines can be matched.
    /// </summary>
    private bool resourceNeedReload = false;
    private int resourceReloadCount = 0;
    private object? NavigatedToParameter;

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // A pending refresh request from a retry empties the list, so the load condition below is
        // met.
        if (GlobalSetting.Instance._bJellyfinMediaSimplifiedPageResourceNeedRefresh == true)
        {
            GlobalSetting.Instance._bJellyfinMediaSimplifiedPageResourceNeedRefresh = false;
            ViewModel.JellyfinMediaImages.Clear();
        }

        if (e.Parameter is JellyfinMediaViewModelRecord record)
        {
            _viewModelRecord = record;
            NavigationViewHeaderBehavior.SetHeaderContext(this, record.Name);

            // Loads only when logged in and nothing is shown yet, so returning to the page keeps
            // the existing list.
            if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && ViewModel.JellyfinMediaImages.Count == 0)
            {
                await OnGetJellyfinMediaList(StringPool.ud());
            }
        }

        base.OnNavigatedTo(e);
        // Stored so a retry can navigate back with the same record.
        NavigatedToParameter = e.Parameter;
    }

    public void OnRetryGetJellyfinMediaList(object sender)
    {
        // Setting the flag makes the next OnNavigatedTo clear the list and load it again.
        GlobalSetting.Instance._bJellyfinMediaSimplifiedPageResourceNeedRefresh = true;
        ShellPage.ShellNavigateToPage(sender, typeof(JellyfinMediaSimplifiedViewModel).FullName!, NavigatedToParameter, false);
    }

    private async void RefreshPageHandler()
    {
        await OnGetJellyfinMediaList(StringPool.Uz());
    }

    public async Task OnGetJellyfinMediaList(string reason = "")
    {
        // A call made while another load is running returns at once rather than queuing; the
        // finally block clears the flag even if loading throws.
        if (resourceNeedReload)
        {
            return;
        }
        resourceNeedReload = true;
        var reloadCount = ++resourceReloadCount;

        try
        {
            LogService.Log($"{StringPool.Xe()}{reloadCount}{StringPool.VA()}{reason}", StringPool.XF(), StringPool.XE(), 88);
            ViewModel.JellyfinMediaImages.Clear();

            ViewModel.IsShowLoadingProgress = true;
            // Assumes OnNavigatedTo has already stored a record.
            var jfCredential = _viewModelRecord!.JellyfinCredentials;

            // Yields both a cached and a freshly fetched list; the fresh one wins, and the cached
            // one is used only when the fetch gave null.
            var (cachedLibrary, latestLibrary) = await NtHelper.GetMediaLibraryListCached(StringPool.Xf() + jfCredential.user_id, 0, 0, () => NetDiskHelper.JellyfinNetDisk.GetMediaLibraryList(jfCredential));
            var mediaLibrary = latestLibrary;
            if (mediaLibrary == null && cachedLibrary != null)
            {
                LogService.Log(StringPool.XG(), StringPool.XF(), StringPool.XE(), 101);
                mediaLibrary = cachedLibrary;
            }

            ViewModel.IsShowLoadingProgress = false;
            // With no usable list, control passes to the network-unconnected page, carrying a
            // retry command bound to OnRetryGetJellyfinMediaList.
            if (mediaLibrary?.Items == null)
            {
                LogService.Log(StringPool.Xg() + jfCredential.user_id + StringPool.Vc(), StringPool.XF(), StringPool.XE(), 107);
                ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName!, new RelayCommand<object>(OnRetryGetJellyfinMediaList), false);
                return;
            }

            // Unsupported items are removed with the Fnos helper's predicate; if nothing is left,
            // the lack-of-resources page is shown instead.
            mediaLibrary?.Items.RemoveAll(NetDiskHelper.FnosNetDisk.IsUnsupportTypeInMediaItemList);
            if (mediaLibrary!.Items!.Count == 0)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName!, new RelayCommand<object>(OnRetryGetJellyfinMediaList), false);
                return;
            }

            var User = await NetDiskHelper.GetNetDiskUserName(StringPool.Sv(), jfCredential.user_id);
            // 获取配置中的Jellyfin认证
            var credentials = await NetDiskHelper.GetJellyfinCredentialsAsync();

            var userCount = credentials?.Count;
            foreach (var item in mediaLibrary.Items)
            {
                // Each entry starts with an empty image path; its poster URI is set later by
                // LoadImageUrlAsync.
                var mediaImg = new JellyfinMediaImageFileInfo(item.Name!, string.Empty, jfCredential, item);

                // Adding through the dispatcher keeps changes to the bound collection on the UI
                // thread.
                await UIDispatcher.EnqueueAsync(() =>
                {
                    ViewModel.JellyfinMediaImages.Add(mediaImg);
                });

                // Not awaited, so entries appear before their poster URIs are set.
                _ = LoadImageUrlAsync(jfCredential, item, mediaImg);
            }
            // Resets the remembered width so the columns are recomputed for the new item count.
            SetItemColumnList();

            LogService.Log($"{StringPool.XH()}{reloadCount}{StringPool.VA()}{reason}", StringPool.XF(), StringPool.XE(), 146);
        }
        finally
        {
            resourceNeedReload = false;
        }
    }

    internal static async Task LoadImageUrlAsync(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credentials, EmbyRecord.Item item, JellyfinMediaImageFileInfo imageInfo)
    {
        // Yielding first lets the caller's loop continue before the URL is built. The Primary
        // image is requested at size 342, and an empty URL leaves ImageUri unchanged.
        await Task.Yield();
        string picUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl(credentials, item, EmbyRecord.ImageType.Primary, 342);
        if (!string.IsNullOrEmpty(picUrl))
        {
            imageInfo.ImageUri = new Uri(picUrl);
        }
    }

    private async void ItemClick(object _, ItemClickEventArgs args)
    {
        var clickedItem = args.ClickedItem;
        var imageInfo = clickedItem as JellyfinMediaImageFileInfo;

        if (imageInfo == null)
        {
            LogService.Log(StringPool.mr(), StringPool.wU(), StringPool.XE(), 158);
            return;
        }

        // Marks the item-list page for refresh. When more than one credential is configured, a
        // separator and the account's user name are appended to the title.
        GlobalSetting.Instance._bJellyfinItemListPageResourceNeedRefresh = true;

        var mediaTitle = imageInfo.ImageName;
        // 获取配置中的Jellyfin认证
        var credentials = await NetDiskHelper.GetJellyfinCredentialsAsync();
        if (credentials?.Count > 1)
        {
            var User = await NetDiskHelper.GetNetDiskUserName(StringPool.Sv(), imageInfo.Credential.user_id);
            mediaTitle += StringPool.rY() + User;
        }
        var JellyfinItemListRecord = new JellyfinItemViewModelRecord(mediaTitle, imageInfo.Credential, imageInfo.Item);

        ShellPage.ShellNavigateToPage(this, typeof(JellyfinItemListViewModel).FullName!, JellyfinItemListRecord, false);
    }

    private void ResizeItems()
    {
        if (itemLastWidth != ActualWidth)
        {
            itemLastWidth = ActualWidth;
            var pagePadding = (Thickness)Resources[StringPool.nC()];
            // Columns come from the available width divided by one item's full footprint, its base
            // width plus horizontal margins, truncated, with a minimum of one. Example: width
            // 1000, reserved 40, padding 20+20, item 200 with margins 10+10 give 920 / 220 = 4.18,
            // so 4 columns.
            double availableWidth = ActualWidth - (int)Resources[StringPool.mH()] - pagePadding.Right - pagePadding.Left;
            var itemMargin = (Thickness)Resources[StringPool.mh()];
            double itemWidth = (int)Resources[StringPool.nB()] + itemMargin.Right + itemMargin.Left;
            int columns = (int)Math.Max(availableWidth / itemWidth, 1);
            int itemCount = ViewModel.JellyfinMediaImages.Count;
            ApplyItemColumns(itemCount, columns, itemWidth, availableWidth);
        }
    }

    private void ApplyItemColumns(int itemCount, int columns, double itemWidth, double availableWidth)
    {
        // When there are fewer items than columns, columns drop to the item count and the width
        // becomes one extra footprint. Example: 2 items with footprint 220 give 660 - 2*20 = 620,
        // so each item is 310 wide before the cap below.
        if (columns > itemCount && itemCount > 0)
        {
            columns = itemCount;
            availableWidth = itemWidth * (columns + 1);
        }
        var itemMargin = (Thickness)Resources[StringPool.mh()];
        // In the general case: 920 - 4*20 = 840, so each of 4 items is 210 wide. With zero items,
        // the computed column count is kept.
        double contentWidth = availableWidth - columns * (itemMargin.Right + itemMargin.Left);
        ItemSizeWidth = contentWidth / columns;
        // With one or two items, the width is capped by a maximum-width resource so the few items
        // don't stretch across the page.
        if (itemCount == 1 || itemCount == 2)
        {
            if (ItemSizeWidth > (int)Resources[StringPool.nc()])
            {
                ItemSizeWidth = (int)Resources[StringPool.nc()];
            }
        }
    }

    private void SetItemColumnList()
    {
        itemLastWidth = 0;
        ResizeItems();
    }

    public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // The fallback is assigned to the Image found as the data context, not to the sender, and
        // only when its Source is empty.
        if (sender is Image image && image.DataContext is Image imageInfo && imageInfo != null)
        {
            // 先显示内置资源
            if (imageInfo.Source == null)
            {
                imageInfo.Source = itemOnFailedTmpImage;
            }
        }
    }

    // 图片加载成功——用于释放图片资源
    public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is not Image image)
        {
            return;
        }

        // Clears the data-context image's source and the sender's Tag. Because the thumbnail
        // callback in ShowImage requires Tag to equal the item name, any later callback for this
        // control is skipped.
        if (image.DataContext is Image imageInfo)
        {
            if (imageInfo != null)
            {
                imageInfo.Source = null;
            }
        }
        image.Tag = null;
    }


    private void ContainerContentChanging(ListViewBase sender, Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
    {
        // When a container enters the recycle queue, its image source is cleared so the old
        // thumbnail doesn't show on the next item bound to it.
        if (args.InRecycleQueue)
        {
            var imageControl = (Image?)(args.ItemContainer.ContentTemplateRoot as MediaGridViewItem)?.FindName(StringPool.mI());
            if (imageControl != null)
            {
                imageControl.Source = null;
            }
            if (((imageControl as FrameworkElement)?.DataContext is Microsoft.UI.Xaml.Controls.Image recycledImage) && recycledImage!= null)
            {
                if (recycledImage.Source == null)
                {
                    recycledImage.Source = itemOnFailedTmpImage;
                }
            }
        }

        // In phase 0, ShowImage is registered for the next phase and the event is marked handled.
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ShowImage);
            args.Handled = true;
        }
    }

    private async void ShowImage(ListViewBase sender, Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        {
            if (args.ItemContainer.ContentTemplateRoot is MediaGridViewItem mediaGridItem && mediaGridItem?.FindName(StringPool.mI()) is Image imageControl)
            {
                try
                {
                    if(args.Item is not ImageFileInfo imageInfo)
                    {
                        return;
                    }

                    // Tag holds a copy of the caption. Both the progress callback and the final
                    // assignment apply a thumbnail only while Tag still equals the item's
                    // ImageName, so a container rebound during the await keeps its new item's
                    // image.
                    imageControl.Tag = new string(mediaGridItem.Caption.AsSpan());
                    imageInfo.ImageObj = imageControl;
                    if (imageControl.DataContext is Image dataImage && dataImage.Source == null)
                    {
                        dataImage.Source = itemOnFailedTmpImage;
                    }

                    // Removing each handler before adding it stops repeated phases from attaching
                    // duplicates.
                    imageControl.ImageFailed -= ItemImageExceptionRoutedEventHandler;
                    imageControl.ImageFailed += ItemImageExceptionRoutedEventHandler;
                    imageControl.ImageOpened -= ItemImageOpenedRoutedEventHandler;
                    imageControl.ImageOpened += ItemImageOpenedRoutedEventHandler;

                    var bitmapImage = await imageInfo.GetImageThumbnailAsync(thumbnail =>
                    {
                        if (imageInfo.ImageObj.Tag == null)
                        {
                            return;
                        }
                        if ((string)imageInfo.ImageObj.Tag != imageInfo.ImageName)
                        {
                            return;
                        }
                        imageInfo.ImageObj.Source = thumbnail;
                    });
                    if (imageControl.Tag is string shownTag && shownTag == imageInfo.ImageName)
                    {
                        imageControl.Source = bitmapImage;
                    }
                }
                catch (Exception) // 处理图像创建异常
                {
                    // Any exception while creating the thumbnail shows the fallback image.
                    imageControl.Source = itemOnFailedTmpImage;
                }
            }
        }
    }
}
