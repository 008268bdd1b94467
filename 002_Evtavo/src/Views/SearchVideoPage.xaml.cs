using CommunityToolkit.WinUI;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged
{
    #region 属性变更事件
    public event PropertyChangedEventHandler? PropertyChanged;
    #endregion

    #region 私有字段
    private string keyword = string.Empty;
    private readonly ObservableCollection<ImageFileInfo> mediaImages = [];
    private readonly ObservableCollection<ImageFileInfo> othersImages = [];
    private readonly BitmapImage mediaPlaceholderImage;
    private readonly BitmapImage othersPlaceholderImage;
    private readonly BitmapImage mediaErrorImage;
    private readonly BitmapImage othersErrorImage;
    private double posterWidth;
    private double posterHeight;
    private double thumbWidth;
    private double thumbHeight;
    private double mediaScrollOffset;
    /// <summary>
    /// Starts true so the first search call does the full reset and search; after that call it
    /// stays false.
    /// </summary>
    private bool hasMediaResults = true;
    private bool isMediaLoadingNextPage;
    private bool isOthersLoadingNextPage;
    private bool isRefreshRequested;
    private bool isMediaLoadPending;
    private bool isMediaLoadStarted;
    private readonly DispatcherQueueTimer mediaLoadTimer;
    private CancellationTokenSource? mediaLoadCancellation;
    private Task? mediaLoadTask;
    private bool isOthersLoadPending;
    private bool isOthersLoadStarted;
    private readonly DispatcherQueueTimer othersLoadTimer;
    private CancellationTokenSource? othersLoadCancellation;
    private Task? othersLoadTask;
    /// <summary>
    /// Page numbering starts at 1, not 0.
    /// </summary>
    private int mediaPageIndex = 1;
    private int othersPageIndex = 1;
    private const int mediaPageSize = 30;
    private const int othersPageSize = 30;
    /// <summary>
    /// Insertion position for source radio buttons. It moves forward with each insert and resets
    /// when the panel has two children.
    /// </summary>
    private int insertIndex;
    private ObservableCollection<SearchEmbyRelatedInfo> embyRelatedInfos = [];
    private ObservableCollection<SearchJellyfinRelatedInfo> jellyfinRelatedInfos = [];
    private ObservableCollection<SearchFnosRelatedInfo> fnosRelatedInfos = [];
    private ObservableCollection<SearchZspaceRelatedInfo> zspaceRelatedInfos = [];
    private readonly SearchVideoViewModel viewModel;
    private ScrollViewer? mediaScrollViewer;
    private ScrollViewer? othersScrollViewer;
    private bool isMediaScrolling;
    private bool isOthersScrolling;
    private LoadState mediaLoadState;
    #endregion

    #region 公开属性
    public bool IsMediaLoadingNextPage
    {
        get => isMediaLoadingNextPage;
        set
        {
            if (isMediaLoadingNextPage != value)
            {
                isMediaLoadingNextPage = value;
                PropertyChanged?.Invoke(this, new(nameof(IsMediaLoadingNextPage)));
            }
        }
    }

    public bool IsOthersLoadingNextPage
    {
        get => isOthersLoadingNextPage;
        set
        {
            if (isOthersLoadingNextPage != value)
            {
                isOthersLoadingNextPage = value;
                PropertyChanged?.Invoke(this, new(nameof(IsOthersLoadingNextPage)));
            }
        }
    }

    public ObservableCollection<ImageFileInfo> ImagesOfMedia => mediaImages;
    public ObservableCollection<ImageFileInfo> ImagesOfOthers => othersImages;
    public ObservableCollection<SearchEmbyRelatedInfo> SearchEmbyRelatedInfoList
    {
        get => embyRelatedInfos;
        set => embyRelatedInfos = value;
    }
    public ObservableCollection<SearchJellyfinRelatedInfo> SearchJellyfinRelatedInfoList
    {
        get => jellyfinRelatedInfos;
        set => jellyfinRelatedInfos = value;
    }
    public ObservableCollection<SearchFnosRelatedInfo> SearchFnosRelatedInfoList
    {
        get => fnosRelatedInfos;
        set => fnosRelatedInfos = value;
    }
    public ObservableCollection<SearchZspaceRelatedInfo> SearchZspaceRelatedInfoList
    {
        get => zspaceRelatedInfos;
        set => zspaceRelatedInfos = value;
    }
    public SearchVideoViewModel ViewModel => viewModel;
    #endregion

    public SearchVideoPage()
    {
        viewModel = App.GetService<SearchVideoViewModel>();
        // Subscribed before the component initializes, so a refresh can reach this page as soon as
        // the view model raises it.
        viewModel.RefreshPageHandler += RunPageLoadAsync;

        InitializeComponent();
        // The resource values are cast to int, so these resources must be integers; a resource
        // stored as a double would make this cast throw.
        posterWidth = (int)Resources["DefaultMediaImageWidth"];
        posterHeight = (int)Resources["DefaultMediaImageHeight"];
        thumbWidth = (int)Resources["DefaultOthersImageWidth"];
        thumbHeight = (int)Resources["DefaultOthersImageHeight"];
        mediaScrollOffset = 0;

        // The placeholder and error images are loaded once from the app's install folder and
        // shared by every grid item.
        mediaPlaceholderImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, "Assets\\image_unavailable.png"))
        };
        othersPlaceholderImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, "Assets\\image_unavailable_34.png"))
        };
        mediaErrorImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, "Assets\\image_unavailable_other.png"))
        };
        othersErrorImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, "Assets\\image_error_other.png"))
        };

        // Both timers come from the dispatcher of the constructing thread, so their ticks run on
        // the UI thread.
        mediaLoadTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
        othersLoadTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    [SuppressMessage("Performance", "CA1822:将成员标记为 static")]
    public async Task OnSearchAllVideoList()
    {
        // When the stored page size is below the per-page image count of the search page, three
        // more than that count are requested. A stored size of zero falls back to the default page
        // size. With the count at 30, a stored size of 20 requests 33 items and a stored size of
        // 50 requests 50.
        var jellyfinPageSize = DBService.GetPageSize() < Const.GetImageNumPerPageOfSearchPage
            ? Const.GetImageNumPerPageOfSearchPage + 3
            : (DBService.GetPageSize() == 0 ? Const.DEFAULT_PAGE_SIZE : (int)DBService.GetPageSize());
        // Stays empty when no source check matches, so the grid is cleared and nothing new is
        // added.
        var media = Array.Empty<ImageFileInfo>();
        if (Const.IsWebMedia())
        {
            media = await AllInOneService.SearchAllIntergratedImageFromWebAsync(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsLocalMedia())
        {
            media = await IntergratedImageService.SearchLocalMediaFilesAsync(keyword);
        }
        else if (Const.IsJellyfin())
        {
            media = await AllInOneService.SearchAllImageFromJellyfinAsync(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsEmby())
        {
            media = await AllInOneService.SearchAllImageFromEmbyAsync(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsFnos())
        {
            media = await AllInOneService.SearchAllImageFromFnosAsync(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsZspace())
        {
            media = await AllInOneService.SearchAllImageFromZspaceAsync(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsCloud189())
        {
            media = await AllInOneService.SearchAllIntergratedImageFromCloud189Async(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsCloudDrive())
        {
            media = await AllInOneService.SearchAllIntergratedImageFromCloudDrive2Async(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsOpenList())
        {
            media = await AllInOneService.SearchAllIntergratedImageFromWebDavAsync(keyword, 1, jellyfinPageSize);
        }
        else if (Const.IsCloud115())
        {
            media = await AllInOneService.SearchAllIntergratedImageFromCloud115Async(keyword, 1, jellyfinPageSize);
        }
        // Existing items are removed one by one from a snapshot copy, so each removal raises its
        // own change notification; the copy also avoids changing the collection while it is being
        // enumerated.
        mediaImages.ToList().ForEach(image => mediaImages.Remove(image));
        othersImages.ToList().ForEach(image => othersImages.Remove(image));

        // Only the media grid is filled again here; the other-files grid is left empty after the
        // clear above.
        media.ToList().ForEach(mediaImages.Add);
    }

    #region 事件处理程序

    private void OnRefreshRequested(object sender, RoutedEventArgs e)
    {
        isRefreshRequested = true;
    }

    /// <summary>
    /// Resetting the offset before the width recalculation makes the layout start from the top.
    /// </summary>
    private void ResetMediaScroll()
    {
        mediaScrollOffset = 0;
        OnActualWidthChanged();
    }

    private RadioButton? FindRadioButton(string? content = null)
    {
        RadioButton? firstRadioButton = null;
        foreach (var child in radioButtonPanel.Children)
        {
            if (child is RadioButton radioButton)
            {
                // A button whose content matches the requested text wins over a checked one that
                // appears later in the panel. The content must be a string for this cast to work.
                if (!string.IsNullOrEmpty(content) && (string)radioButton.Content == content)
                    return radioButton;
                if (radioButton.IsChecked == true)
                    return radioButton;
                // Used only when nothing matches and nothing is checked. The result is null when
                // the panel holds no radio buttons.
                firstRadioButton ??= radioButton;
            }
        }
        return firstRadioButton;
    }

    private void InsertRadioButton(RadioButton radioButton)
    {
        // When the panel holds exactly two children, insertion restarts at the front. After that,
        // each new button goes right after the previously inserted one, which keeps the insertion
        // order.
        if (radioButtonPanel.Children.Count == 2)
            insertIndex = 0;
        radioButtonPanel.Children.Insert(insertIndex++, radioButton);
    }

    /// <summary>
    /// The first call does a full reset and search. Later calls try each logged-in server whose
    /// result list is still empty, stopping at the first matching branch. The method always returns
    /// false, so callers cannot use the result to tell whether more pages exist.
    /// </summary>
    public async Task<bool> OnSearchMediaVideoList(int page, int pageSize)
    {
        IsMediaLoadingNextPage = true;
        // After the first call clears this flag, the full search runs again only for the web or
        // local source, and only when search text is set.
        if (hasMediaResults)
        {
            hasMediaResults = false;
            // The reset is awaited before the search so the search starts from the reset state.
            await App.ForceReset();
            await OnSearchAllVideoList();
        }
        else if (App.IsJellyfinLogin() && SearchJellyfinRelatedInfoList.Count == 0)
        {
            try
            {
                await OnSearchJellyfinVideoList();
            }
            catch
            {
                // A failed server search is retried once off the UI thread after the retry delay.
                // A second failure is not caught here, so it propagates to the caller.
                await Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(Const.RETRY_SECONDS));
                    await OnSearchJellyfinVideoList();
                });
            }
        }
        else if (App.IsEmbyLogin() && SearchEmbyRelatedInfoList.Count == 0)
        {
            try
            {
                await OnSearchEmbyVideoList();
            }
            catch
            {
                await Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(Const.RETRY_SECONDS));
                    await OnSearchEmbyVideoList();
                });
            }
        }
        else if (Const.IsWebMedia() && !string.IsNullOrEmpty(Const.GetSearchText()))
        {
            await OnSearchAllVideoList();
        }
        else if (Const.IsLocalMedia() && !string.IsNullOrEmpty(Const.GetSearchText()))
        {
            await OnSearchAllVideoList();
        } 
        else if (App.IsFnosLogin() && SearchFnosRelatedInfoList.Count == 0)
        {
            try
            {
                await OnSearchFnosVideoList();
            }
            catch
            {
                await Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(Const.RETRY_SECONDS));
                    await OnSearchFnosVideoList();
                });
            }
        }
        else if (App.IsZspaceLogin() && SearchZspaceRelatedInfoList.Count == 0)
        {
            try
            {
                await OnSearchZspaceVideoList();
            }
            catch
            {
                await Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(Const.RETRY_SECONDS));
                    await OnSearchZspaceVideoList();
                });
            }
        }
        // The page reload and the clearing of the loading flag run after every branch, including
        // when no branch matched.
        await App.GetService<MainWindowViewModel>().ReloadSearchVideoPageAsync();
        IsMediaLoadingNextPage = false;
        return false;
    }

    private void OnMediaItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // A recycled container drops its image source before reuse, so a stale poster from another
        // item does not show while the new one loads.
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            // Restores the placeholder only when the bound element has no source, so an image that
            // has already loaded is not overwritten.
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        // Phase 0 defers image work to a later phase and marks the event handled, so the default
        // phase-0 handling is skipped and the first layout is kept cheap.
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ApplyItemImageAsync);
            args.Handled = true;
        }
    }

    private void OnMediaListItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ApplyItemImageAsync);
            args.Handled = true;
        }
    }

    private void OnPosterItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ApplyItemImageAsync);
            args.Handled = true;
        }
    }

    private void OnBackdropItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ApplyItemImageAsync);
            args.Handled = true;
        }
    }

    private void OnSeasonItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ApplyItemImageAsync);
            args.Handled = true;
        }
    }

    private void OnEpisodeItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        if (args.Phase == 0)
        {
            // Episode items use the other-files update callback and placeholder instead of the
            // media image callback.
            args.RegisterUpdateCallback(ApplyOthersItemImage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// Runs in phase 1, after phase 0 registered it. The placeholder is set only when the container
    /// root is the other-files item type, and any other root is ignored.
    /// </summary>
    private void ApplyOthersItemImage(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.Phase == 1)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchOtherVideoGridViewItem)?.FindName("VideoImage");
            if (image == null)
                return;
            image.Source = othersPlaceholderImage;
        }
    }
    #endregion
}
