/*
 * Code-behind for the video search page, holding two result sections ("media" and "others") as
 * observable image collections. Each section has its own pagination and load state: a pending
 * flag, a started flag, a dispatcher timer, a cancellation source, a running task and a page
 * index. The constructor wires the page to the view model's refresh callback and prepares shared
 * placeholder and error bitmaps. Item-container handlers clear images on recycled containers and
 * defer image assignment to a later rendering phase, so scrolling stays responsive while pictures
 * load.
 */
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
    /// <summary>
    /// The two loading-flag setters raise this with their property names so bindings on the page
    /// update.
    /// </summary>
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
    private bool hasMediaResults = true;
    private bool isMediaLoadingNextPage;
    private bool isOthersLoadingNextPage;
    /// <summary>
    /// Set by OnRefreshRequested, which only records the request.
    /// </summary>
    private bool isRefreshRequested;
    private bool isMediaLoadPending;
    private bool isMediaLoadStarted;
    /// <summary>
    /// Created in the constructor from the constructing thread's dispatcher queue, so its ticks run
    /// on that thread.
    /// </summary>
    private readonly DispatcherQueueTimer mediaLoadTimer;
    private CancellationTokenSource? mediaLoadCancellation;
    private Task? mediaLoadTask;
    private bool isOthersLoadPending;
    private bool isOthersLoadStarted;
    private readonly DispatcherQueueTimer othersLoadTimer;
    private CancellationTokenSource? othersLoadCancellation;
    private Task? othersLoadTask;
    /// <summary>
    /// Page indexes are one-based: the first page requested is 1.
    /// </summary>
    private int mediaPageIndex = 1;
    private int othersPageIndex = 1;
    /// <summary>
    /// Each section pages in chunks of 30 items.
    /// </summary>
    private const int mediaPageSize = 30;
    private const int othersPageSize = 30;
    /// <summary>
    /// Next position in radioButtonPanel where InsertRadioButton places a button; it resets
    /// whenever the panel holds exactly two children.
    /// </summary>
    private int insertIndex;
    /// <summary>
    /// The four related-info collections can be swapped through their property setters, which
    /// assign the field without raising PropertyChanged.
    /// </summary>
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
        // Notifies only when the value actually changes, so setting true twice raises one event.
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

    /// <summary>
    /// Returns the readonly instance, so bindings always see the same collection object and react
    /// to its item changes.
    /// </summary>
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
        // Resolved from the application's service container; the refresh handler is attached
        // before InitializeComponent, so the view model can call it as soon as the page exists.
        viewModel = App.GetService<SearchVideoViewModel>();
        viewModel.RefreshPageHandler += RunPageLoadAsync;

        InitializeComponent();
        // Each resource must be a boxed int: the cast unboxes it and the value widens to double,
        // and a resource of any other type throws InvalidCastException here.
        posterWidth = (int)Resources["DefaultMediaImageWidth"];
        posterHeight = (int)Resources["DefaultMediaImageHeight"];
        thumbWidth = (int)Resources["DefaultOthersImageWidth"];
        thumbHeight = (int)Resources["DefaultOthersImageHeight"];
        mediaScrollOffset = 0;

        // Bitmaps are loaded from the Assets folder under the application base directory; the
        // media and others sections use different placeholder and error files.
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

        // GetForCurrentThread returns null on a thread without a dispatcher queue, so the page
        // must be constructed on the UI thread.
        mediaLoadTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
        othersLoadTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();
    }

    #region 事件处理程序

    private void OnRefreshRequested(object sender, RoutedEventArgs e)
    {
        isRefreshRequested = true;
    }

    private void ResetMediaScroll()
    {
        // The offset is zeroed first so OnActualWidthChanged runs against the top position.
        mediaScrollOffset = 0;
        OnActualWidthChanged();
    }

    /// <summary>
    /// Returns the first button that either matches content or is checked, whichever comes first in
    /// panel order, else the first button. Example: children [A unchecked, B checked, C "x"] with
    /// content "x" returns B, because B is reached before C.
    /// </summary>
    private RadioButton? FindRadioButton(string? content = null)
    {
        RadioButton? firstRadioButton = null;
        foreach (var child in radioButtonPanel.Children)
        {
            if (child is RadioButton radioButton)
            {
                // When content is non-empty, each button's Content must be a string or null,
                // otherwise the cast throws.
                if (!string.IsNullOrEmpty(content) && (string)radioButton.Content == content)
                    return radioButton;
                if (radioButton.IsChecked == true)
                    return radioButton;
                firstRadioButton ??= radioButton;
            }
        }
        return firstRadioButton;
    }

    /// <summary>
    /// Inserts new buttons ahead of existing ones in insertion order. Example: with 2 children the
    /// index resets to 0, so the first button lands at 0 and the next at 1, leaving the original
    /// two after them.
    /// </summary>
    private void InsertRadioButton(RadioButton radioButton)
    {
        if (radioButtonPanel.Children.Count == 2)
            insertIndex = 0;
        radioButtonPanel.Children.Insert(insertIndex++, radioButton);
    }

    /// <summary>
    /// On recycling, clears the VideoImage of the SearchCommonVideoGridViewItem template so a
    /// reused container does not flash the previous item's picture. At phase 0 it registers
    /// ApplyItemImageAsync for a later phase and marks the event handled.
    /// </summary>
    private void OnMediaItemChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var image = (Image?)(args.ItemContainer.ContentTemplateRoot as SearchCommonVideoGridViewItem)?.FindName("VideoImage");
            if (image != null)
                image.Source = null;
            // If the found image's DataContext is itself an Image with no source, that image
            // receives the media placeholder.
            if (image?.DataContext is Image boundImage && boundImage.Source == null)
                boundImage.Source = mediaPlaceholderImage;
        }
        if (args.Phase == 0)
        {
            args.RegisterUpdateCallback(ApplyItemImageAsync);
            args.Handled = true;
        }
    }

    /// <summary>
    /// Same recycle and phase-0 steps as OnMediaItemChanging.
    /// </summary>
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

    /// <summary>
    /// Same recycle and phase-0 steps as OnMediaItemChanging.
    /// </summary>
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

    /// <summary>
    /// Same recycle and phase-0 steps as OnMediaItemChanging.
    /// </summary>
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

    /// <summary>
    /// Same recycle and phase-0 steps as OnMediaItemChanging.
    /// </summary>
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

    /// <summary>
    /// Recycling still looks up SearchCommonVideoGridViewItem and uses the media placeholder, but
    /// phase 0 registers ApplyOthersItemImage instead of ApplyItemImageAsync.
    /// </summary>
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
            args.RegisterUpdateCallback(ApplyOthersItemImage);
            args.Handled = true;
        }
    }

    /// <summary>
    /// Acts only at phase 1, looking up VideoImage in a SearchOtherVideoGridViewItem template. If
    /// the root is another type or has no VideoImage, it returns without changes. It registers no
    /// further phase, so the others placeholder is the last image it assigns.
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
