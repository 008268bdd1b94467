/*
 * Code-behind for the home page: it pulls the HomeViewModel from the app's service container,
 * hooks its refresh and card-sizing callbacks, and builds placeholder bitmaps from files under the
 * app base directory. Resize events are throttled in two stages: HandleSizeChanged queues at most
 * one low-priority TryRefreshPage, and UpdateItemSizes ignores width changes under a tolerance.
 * Pointer handlers slide hyperlinks with a storyboard, and click handlers navigate through
 * ShellPage, sometimes after setting a GlobalSetting refresh flag. List container handlers clear
 * recycled thumbnails and fall back to placeholders. A single user guide window is held statically
 * and centred over the main window.
 */
using CommunityToolkit.Mvvm.Input;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Windows.Graphics;
using WinUIEx;
using static Resources.StringPool;
using static Evtavo.Helpers.WindowHelper;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    /// <summary>
    /// Backing value for GetIconToggled; SetIconToggled writes it and also swaps which of two named
    /// children inside themeButton is visible.
    /// </summary>
    private bool isIconToggled;
    private Button? themeButton;
    /// <summary>
    /// Static, so every HomePage instance shares one flag; the Loaded and Unloaded handlers flip it
    /// through _bIsPageUnloaded.
    /// </summary>
    private static bool isPageUnloaded;
    /// <summary>
    /// Set in the constructor after InitializeComponent, so it refers to the most recently
    /// constructed page.
    /// </summary>
    public static HomePage Current;
    private PropertyChangedEventHandler? propertyChangedHandler;
    /// <summary>
    /// Static so at most one guide window is tracked at a time; the window's Closed handler resets
    /// it to null.
    /// </summary>
    private static WindowEx? userGuideWindow;
    private CancellationTokenSource? refreshCancellation;
    /// <summary>
    /// These readonly delegates start as null and get their single target attached with += in the
    /// constructor, the only place a readonly field may be assigned.
    /// </summary>
    private readonly RecentPlayViewModel.NewRecentItemAddedEventHandler? othersRecentItemAddedHandler;
    private readonly RecentPlayViewModel.NewRecentItemAddedEventHandler? othersRecentItemAddedAsyncHandler;
    private readonly RecentPlayViewModel.NewRecentItemAddedEventHandler? secondaryRecentItemHandler;
    private readonly RecentPlayViewModel.NewRecentItemAddedEventHandler? secondaryRecentItemAsyncHandler;
    private readonly HomeViewModel homeViewModel;
    private readonly BitmapImage bannerImage;
    private readonly BitmapImage embyMediaImagePlaceholder;
    private readonly BitmapImage embyImagePlaceholder;
    private readonly BitmapImage thumbnailImage;
    private readonly BitmapImage jellyfinMediaImagePlaceholder;
    private readonly BitmapImage jellyfinImagePlaceholder;
    private readonly BitmapImage wideCardFallbackImage;
    private readonly BitmapImage fnosMediaImagePlaceholder;
    private readonly BitmapImage fnosImagePlaceholder;
    private readonly BitmapImage squareImage;
    private readonly BitmapImage mediaPlaceholderImage;
    private readonly BitmapImage circleImage;
    private readonly BitmapImage circleFallbackImage;
    private readonly BitmapImage emptyPlaceholderImage;
    private readonly BitmapImage categoryPlaceholderImage;
    /// <summary>
    /// Unlike the images built in the constructor, these four take their URI string as is, without
    /// combining it with AppContext.BaseDirectory.
    /// </summary>
    private readonly BitmapImage introImage = new(new Uri(mM()));
    private readonly BitmapImage introImageAlt = new(new Uri(NN()));
    private readonly BitmapImage loadingImage = new(new Uri(Ni()));
    private readonly BitmapImage loadingImageAlt = new(new Uri(Nn()));
    /// <summary>
    /// True while a low-priority TryRefreshPage is queued, so a burst of SizeChanged events
    /// produces only one queued refresh.
    /// </summary>
    private bool isSizeChangePending;
    /// <summary>
    /// A negative value means no width has been recorded, so the first UpdateItemSizes call always
    /// recalculates.
    /// </summary>
    private double lastKnownWidth = -1d;
    /// <summary>
    /// For example, with lastKnownWidth 1000 a new width of 1008 is skipped, while 1012 triggers a
    /// recalculation.
    /// </summary>
    private const double widthTolerance = 10d;
    private int lastSectionIndex;
    private readonly object syncLock = new();

    public static bool _bIsPageUnloaded
    {
        get => isPageUnloaded;
        set => isPageUnloaded = value;
    }

    /// <summary>
    /// Subscribers go into propertyChangedHandler instead of a compiler-generated backing field.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => propertyChangedHandler += value;
        remove => propertyChangedHandler -= value;
    }

    public static WindowEx? UserGuideWindow
    {
        get => userGuideWindow;
        private set => userGuideWindow = value;
    }

    public HomeViewModel ViewModel => homeViewModel;

    /// <summary>
    /// The view model must come from the container before its events are hooked; the StartLoadAsync
    /// task is discarded, so the refresh handler returns without awaiting the load.
    /// </summary>
    public HomePage()
    {
        homeViewModel = App.GetService<HomeViewModel>();
        ViewModel.RefreshPageHandler += () => _ = StartLoadAsync();
        ViewModel._DetermineRecentPlayItemSizeHandler += RefreshRecentCardWidth;
        othersRecentItemAddedHandler += SyncRecentImagesFirst;
        othersRecentItemAddedAsyncHandler += SyncRecentImagesSecond;
        secondaryRecentItemHandler += SyncRecentImagesThird;
        secondaryRecentItemAsyncHandler += SyncRecentImagesFourth;
        InitializeComponent();
        Current = this;
        // Several of these bitmaps point to the same relative file, but each field holds its own
        // BitmapImage instance.
        bannerImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mt()))
        };
        embyMediaImagePlaceholder = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mt()))
        };
        embyImagePlaceholder = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mf()))
        };
        thumbnailImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mn()))
        };
        jellyfinMediaImagePlaceholder = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mt()))
        };
        jellyfinImagePlaceholder = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mf()))
        };
        wideCardFallbackImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, NO()))
        };
        fnosMediaImagePlaceholder = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mt()))
        };
        fnosImagePlaceholder = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mf()))
        };
        squareImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, No()))
        };
        mediaPlaceholderImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mt()))
        };
        circleImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mf()))
        };
        circleFallbackImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, NP()))
        };
        emptyPlaceholderImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, mf()))
        };
        categoryPlaceholderImage = new()
        {
            UriSource = new(Path.Combine(AppContext.BaseDirectory, Np()))
        };
    }

    private void OnPageLoaded(object sender, RoutedEventArgs e)
    {
        _bIsPageUnloaded = false;
    }

    private void OnPageUnloaded(object sender, RoutedEventArgs e)
    {
        _bIsPageUnloaded = true;
    }

    /// <summary>
    /// The action is dropped without notice when there is no main window or dispatcher, and the
    /// TryEnqueue result is ignored, so a failed enqueue is dropped as well.
    /// </summary>
    private static void RunOnUIThread(Action action, DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
    {
        DispatcherQueue? dispatcherQueue = App.MainWindow?.DispatcherQueue;
        if (dispatcherQueue == null)
        {
            return;
        }

        dispatcherQueue.TryEnqueue(priority, () =>
        {
            action();
        });
    }

    private void OnHyperlinkPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        AnimateHyperlink(sender, e, 13);
    }

    private void OnHyperlinkPointerExited(object sender, PointerRoutedEventArgs e)
    {
        AnimateHyperlink(sender, e, 0);
    }

    /// <summary>
    /// Takes the storyboard stored under the NQ() resource key and treats its first child as the
    /// DoubleAnimation to retarget.
    /// </summary>
    private void AnimateHyperlink(object sender, PointerRoutedEventArgs e, int offset)
    {
        if (sender is HyperlinkButton button)
        {
            if (button.Resources.ContainsKey(NQ()))
            {
                // 获取 X 轴平移特效资源
                var storyboard = button.Resources[NQ()] as Storyboard;
                if (storyboard != null)
                {
                    // 获取 Storyboard 中的目标属性（例如提取对 X 坐标的 DoubleAnimation）
                    var doubleAnimation = storyboard.Children[0] as DoubleAnimation;
                    if (doubleAnimation != null)
                    {
                        var translateTransformX = button.FindName(Nq()) as TranslateTransform; // 获取 x 轴当前坐标
                        if (translateTransformX != null)
                        {
                            // Starting from the current X avoids a jump when the pointer leaves
                            // mid-slide: entering animates 0 to 13, and exiting at X = 6 animates
                            // 6 to 0.
                            doubleAnimation.From = translateTransformX.X; // 设置动画的起始坐标为 x 轴当前坐标
                            doubleAnimation.To = offset;
                        }
                    }
                    // 开启特效
                    try
                    {
                        storyboard.Begin();
                    }
                    catch (COMException comex)
                    {
                        LogService.Log(NR() + comex.Message, Nr(), NS(), 376);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the first event in a burst gets through; the rest return early until the pending flag
    /// is cleared.
    /// </summary>
    private void HandleSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (isSizeChangePending)
        {
            return;
        }

        isSizeChangePending = true;
        DispatcherQueue? queue = App.MainWindow?.DispatcherQueue;
        // Without a dispatcher nothing can be queued, so the flag is cleared at once to let a
        // later resize try again.
        if (queue == null)
        {
            isSizeChangePending = false;
            return;
        }

        // TryEnqueue returning false means no refresh was scheduled, so the flag is reset for the
        // same reason.
        if (!queue.TryEnqueue(DispatcherQueuePriority.Low, TryRefreshPage))
        {
            isSizeChangePending = false;
        }
    }

    /// <summary>
    /// Sizes every section from the page's ActualWidth, then lets the vertical poster and
    /// horizontal media coordinators recalculate from the new item sizes.
    /// </summary>
    private void UpdateItemSizes()
    {
        double width = ActualWidth;
        if (lastKnownWidth >= 0d && Math.Abs(lastKnownWidth - width) < widthTolerance)
        {
            return;
        }

        lastKnownWidth = width;

        try
        {
            // ToList takes a snapshot, so changes to SectionPanelList during the loop cannot break
            // the enumeration.
            foreach (HomeSectionViewModel section in ViewModel.SectionPanelList.ToList())
            {
                section.DetermineItemSize(width);
            }

            VerticalPosterWidthCoordinator.RecalculateAndApply();
            HorizontalMediaWidthCoordinator.RecalculateAndApply();
        }
        catch (Exception ex)
        {
            LogService.Log(Ns() + ex.GetType().Name + GetString184() + ex.Message, NT(), NS(), 1665);
        }
    }

    private bool GetIconToggled()
    {
        return isIconToggled;
    }

    /// <summary>
    /// true collapses the FontIcon and shows the Image; false does the reverse. If themeButton is
    /// null, only the flag is stored.
    /// </summary>
    private void SetIconToggled(bool bTipStatus)
    {
        isIconToggled = bTipStatus;

        FontIcon? gh = (FontIcon?)themeButton?.FindName(Nt());
        Image? vt = (Image?)themeButton?.FindName(NU());

        if (gh != null)
        {
            gh.Visibility = (bTipStatus
                             ? Visibility.Collapsed
                             : Visibility.Visible);
        }

        if (vt != null)
        {
            vt.Visibility = (bTipStatus
                             ? Visibility.Visible
                             : Visibility.Collapsed);
        }
    }

    /// <summary>
    /// The refresh flag is set before navigating, and the call passes a new RelayCommand wrapping
    /// this same method.
    /// </summary>
    private void NavigateToHome(object? parameter)
    {
        GlobalSetting.Instance._bHomePageResourceNeedRefresh = true;
        ShellPage.ShellNavigateToPage(parameter, typeof(HomeViewModel).FullName!, new RelayCommand<object>(NavigateToHome), false);
    }

    public void OnPopupGuidTeachingTipDlg()
    {
        OnPopupGuidTeachingTipBtn_Click(null, null);
    }

    /// <summary>
    /// A guide window that is still active is reused; otherwise a fixed-size 804 by 486 window is
    /// built, themed and placed.
    /// </summary>
    public void OnPopupGuidTeachingTipBtn_Click(object? sender, RoutedEventArgs? arg)
    {
        if (!IsWindowStillActive(UserGuideWindow))
        {
            var lpwin = CreateWindow();

            lpwin.ExtendsContentIntoTitleBar = true;
            lpwin.AppWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, GetString195()));
            lpwin.Title = Nu();
            lpwin.IsMinimizable = false;
            lpwin.IsMaximizable = false;
            lpwin.IsResizable = false;
            lpwin.Width = 804;
            lpwin.Height = 486;

            // Content extends into the title bar, so the 33-unit top margin keeps the frame below
            // that strip.
            Frame fm = new()
            {
                Margin = new Microsoft.UI.Xaml.Thickness(0, 33, 0, 0)
            };

            SettingsPage.UpdateTitleBar(lpwin, ViewModel._themeSelectorService.Theme);

            lpwin.Content = fm;
            fm.RequestedTheme = ViewModel._themeSelectorService.Theme;
            // The current theme is sent as the navigation parameter and also applied to the frame
            // and to the page it creates.
            fm.Navigate(typeof(UserGuidePage), ViewModel._themeSelectorService.Theme, new DrillInNavigationTransitionInfo());
            if (fm.Content is Page child)
            {
                child.RequestedTheme = ViewModel._themeSelectorService.Theme;
            }

            // Window sizes are scaled by the DPI factor before offsetting the pixel position.
            // Example: main window at (100, 50), size 1200 by 800, scale 1.5 gives x = 100 + 900 -
            // 603 = 397 and y = 50 + 600 - 364 = 286.
            float dpi = WindowPresenterService.GetDpiScale();
            PointInt32 position = App.MainWindow.AppWindow.Position;
            int x = position.X + (int)(App.MainWindow.Width * dpi / 2) - (int)(804 * dpi / 2);
            int y = position.Y + (int)(App.MainWindow.Height * dpi / 2) - (int)(486 * dpi / 2);
            WinUIEx.WindowExtensions.Move(lpwin, x, y);

            UserGuideWindow = lpwin;
            // Clearing the static reference on close makes the next call build a fresh window.
            UserGuideWindow.Closed += (s, e) => UserGuideWindow = null; // 窗体关闭时释放引用
        }

        // Runs on both paths, so an existing window is brought forward as well as a new one shown.
        UserGuideWindow!.Activate();
    }

    private void OnCategoryItemClick(object sender, ItemClickEventArgs e)
    {
        ShellPage.ShellNavigateToPage(this, typeof(FilmCategoryViewModel).FullName!, e, false);
    }

    /// <summary>
    /// The clicked item goes through an as-cast, so an item that is not OtherVideosFileInfo is
    /// passed on as null.
    /// </summary>
    private void OnOtherVideoItemClick(object sender, ItemClickEventArgs e)
    {
        // Navigate to the detail page
        ShellPage.ShellNavigateToPage(this, typeof(OtherVideoDetailViewModel).FullName!, e.ClickedItem as OtherVideosFileInfo, false);
    }

    /// <summary>
    /// A recycled container has its named thumbnail cleared so a reused container does not show the
    /// previous item's image.
    /// </summary>
    private void OnVideoContainerChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var thumbImagePart = (args.ItemContainer.ContentTemplateRoot as FrameworkElement)?.FindName(mI()) as Microsoft.UI.Xaml.Controls.Image;
            if (thumbImagePart != null)
            {
                thumbImagePart.Source = null;
            }

            Microsoft.UI.Xaml.Controls.Image? item = (thumbImagePart)?.DataContext as Microsoft.UI.Xaml.Controls.Image; // 此时会提取到图片元素
            if (item != null && item.Source == null)
            {
                item.Source = emptyPlaceholderImage;
            }
        }

        // In phase 0 the image work is deferred to a later phase callback, and Handled marks the
        // phase as processed.
        if (args.Phase == 0)
        {
            // register a callback for the next phase.
            args.RegisterUpdateCallback(OnVideoContainerChangingAsync);
            args.Handled = true;
        }
    }

    /// <summary>
    /// 捕获首页媒体项中的图片异常
    /// </summary>
    public void VideoItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        // The placeholder is applied only when the sender's DataContext is an Image that has no
        // source yet.
        Microsoft.UI.Xaml.Controls.Image? item = ((Microsoft.UI.Xaml.Controls.Image)sender).DataContext as Microsoft.UI.Xaml.Controls.Image; // 公用的图片元素

        // item 是 ((Microsoft.UI.Xaml.Controls.Image)sender) 的 DataContext
        if (item != null && item.Source == null)
        {
            item.Source = emptyPlaceholderImage;
        }
    }

    /// <summary>
    /// Same recycling and phasing as the video list, but it looks for a CategoryGridViewItem root
    /// and falls back to categoryPlaceholderImage.
    /// </summary>
    private void OnCategoryContainerChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        if (args.InRecycleQueue)
        {
            var thumbImagePart = (args.ItemContainer.ContentTemplateRoot as CategoryGridViewItem)?.FindName(mI()) as Microsoft.UI.Xaml.Controls.Image;
            if (thumbImagePart != null)
            {
                thumbImagePart.Source = null;
            }

            Microsoft.UI.Xaml.Controls.Image? item = (thumbImagePart)?.DataContext as Microsoft.UI.Xaml.Controls.Image; // 此时会提取到图片元素
            if (item != null && item.Source == null)
            {
                item.Source = categoryPlaceholderImage;
            }
        }

        if (args.Phase == 0)
        {
            // register a callback for the next phase.
            args.RegisterUpdateCallback(OnCategoryContainerChangingAsync);
            args.Handled = true;
        }
    }

    /// <summary>
    /// 捕获首页分类项中的图片异常
    /// </summary>
    public void CategoryItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
    {
        Microsoft.UI.Xaml.Controls.Image? item = ((Microsoft.UI.Xaml.Controls.Image)sender).DataContext as Microsoft.UI.Xaml.Controls.Image; // 公用的图片元素

        // item 是 ((Microsoft.UI.Xaml.Controls.Image)sender) 的 DataContext
        if (item != null && item.Source == null)
        {
            item.Source = categoryPlaceholderImage;
        }
    }

    /// <summary>
    /// Clears the source of the Image held in the unloaded image's DataContext, and the image's own
    /// Tag.
    /// </summary>
    private void OnImageUnloaded(object sender, RoutedEventArgs e)
    {
        if (sender != null && sender is Microsoft.UI.Xaml.Controls.Image image)
        {
            Microsoft.UI.Xaml.Controls.Image? anthorImage = image.DataContext as Microsoft.UI.Xaml.Controls.Image;
            if (anthorImage != null)
            {
                anthorImage.Source = null;
            }

            image.Tag = null;
        }
    }

    /// <summary>
    /// The Others refresh flag is set before navigation; the target view model name travels inside
    /// a SecondaryParam with a null second argument.
    /// </summary>
    private void OpenOthersPage(object sender, RoutedEventArgs e)
    {
        // 直接更新状态
        GlobalSetting.Instance._bOthersPageResourceNeedRefresh = true;

        ShellPage.ShellNavigateToPage(this, typeof(SecondaryViewModel).FullName!, new SecondaryParam(typeof(OthersViewModel).FullName!, null), false);

        OnHyperlinkPointerExited(this, null!);
    }
}
