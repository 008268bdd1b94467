/*
 * Hosts the app shell: the custom title bar, the NavigationView with its search box and
 * announcement notice, and two frames, shellFrame and scrollpageFrame, that the navigation
 * service's Frame is switched between. Every navigation through the service passes
 * ShellPage_Navigated. It redirects logged-out users to the unlogged page, prunes status pages and
 * repeated entries from the back stack, and syncs the back button, whose visual state
 * ShellPage_PropertyChanged then updates. Layout events, the AI-skills message and the dismiss
 * button all feed one visibility check for the notice. The constructor must run on the UI thread,
 * because the debounce timer and window wiring depend on it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using App.Callbacks;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;
using Windows.System;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;
using DispatcherQueuePriority = Microsoft.UI.Dispatching.DispatcherQueuePriority;
using DispatcherQueueTimer = Microsoft.UI.Dispatching.DispatcherQueueTimer;

namespace Evtavo.Views;

public sealed partial class ShellPage : Page
{
    /// <summary>
    /// Set by ShellPage_Navigated to the arguments of the latest navigation to a top-level category
    /// page. It is reset to null when a logged-out user is redirected to the unlogged page.
    /// </summary>
    public NavigationEventArgs _LastNavigationEventArgsParam
    {
        get;
        set;
    }

    public ShellViewModel ViewModel
    {
        get;
    }

    /// <summary>
    /// Height reserved below the menu for the notice in the overlap check. It starts at 140 and
    /// only ever grows: a notice grid measured at 180 raises it to 180, and a later measure of 100
    /// leaves it at 180.
    /// </summary>
    private double _cachedNavPaneFooterHeight = 140;

    /// <summary>
    /// Recorded when the update dialog is shown. ContentDialogButton_Click reads it to choose
    /// between hiding the dialog and exiting.
    /// </summary>
    private UpdateService.UpdateType _visibleUpdateType = UpdateService.UpdateType.SilentUpdate;
    /// <summary>
    /// A single timer shared by every keystroke in the search box, so each new input replaces the
    /// suggestion search that is still pending.
    /// </summary>
    private readonly DispatcherQueueTimer _searchDebounceTimer;

    public ShellPage(ShellViewModel viewModel)
    {
        ViewModel = viewModel;
        // Must come first. The named XAML elements used below (shellFrame, NavigationView,
        // AppTitleBar, scrollpageFrame) are only assigned by InitializeComponent.
        InitializeComponent();

        // 初始化登录状态
        ViewModel.IsUserLoggedIn = App.GetService<ILocalSettingsService>().IsUerAccountLogged;
        // GetForCurrentThread returns null off a UI thread, so creating this page anywhere else
        // fails at CreateTimer.
        _searchDebounceTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();

        NavigationView.BackRequested += OnBackPreRequested;

        // shellFrame is the starting target. SetNavigationServiceFrame later moves the service
        // between it and scrollpageFrame.
        ViewModel.NavigationService.Frame = shellFrame;
        ViewModel.NavigationViewService.Initialize(NavigationView);

        ViewModel.PropertyChanged += ShellPage_PropertyChanged;
        // Gives scrollpageFrame a BlankPage as its base content before the service can ever be
        // pointed at it.
        scrollpageFrame.Navigate(typeof(BlankPage), null);
        // Subscribed after Frame is assigned, so every later service navigation goes through the
        // login gate and the back-stack pruning.
        ViewModel.NavigationService.Navigated += ShellPage_Navigated;

        App.MainWindow.ExtendsContentIntoTitleBar = true;
        // AppTitleBar becomes the window's draggable caption area once content is extended into
        // the title bar.
        App.MainWindow.SetTitleBar(AppTitleBar);
        App.MainWindow.Activated += OnMainWindowActivated;
        AppTitlebarText.Text = "SampleAppUI".GetLocalized();
        // WeakReferenceMessenger keeps only a weak reference to this page. The static lambda
        // receives the page as a parameter instead of capturing it, so the registration itself
        // does not keep the page alive.
        WeakReferenceMessenger.Default.Register<ShellPage, AISkillsEnabledChangedMessage>(this, static (page, message) => page.OnAISkillsEnabledChanged(message.IsEnabled));
    }

    /// <summary>
    /// The notice follows the skills switch. Switching the skills on also takes them from the
    /// backend's config (or the bundled copy) and links them into the supported agents' folders;
    /// the settings page removes those links when they are switched off.
    /// </summary>
    private void OnAISkillsEnabledChanged(bool isEnabled)
    {
        UpdateAnnouncementNoticeTipsVisibility();
        if (isEnabled)
        {
            // Runs on the thread pool and is not awaited, so the handler returns before the
            // download and install finish.
            _ = Task.Run(InstallAISkillsAsync);
        }
    }

    /// <summary>
    /// Awaits the config service's Initialized task first, so the skills download info and the
    /// agent list are read only after configs are loaded. The download then completes before the
    /// install starts.
    /// </summary>
    private static async Task InstallAISkillsAsync()
    {
        var netConfigsService = App.GetService<INetConfigsService>();
        await netConfigsService.Initialized;
        await App.GetService<AISkillsDownloadService>().DownloadSkillsIfNeededAsync(netConfigsService.GetSkillsDownloadInfo());
        await App.GetService<AISkillInstallerService>().InstallAsync(netConfigsService.GetSupportedAgents());
    }

    public void ShowNavigationFrame(Visibility visible)
    {
        // Only shellFrame's visibility changes; scrollpageFrame is left as it is.
        shellFrame.Visibility = visible;
    }

    /// <summary>
    /// With true, it returns to shellFrame. First it trims the active frame's back stack to its
    /// oldest entry, then goes back until nothing is left. For example, a back stack of [Blank, A,
    /// B] with C showing becomes [Blank], and one GoBack leaves Blank showing with an empty stack.
    /// Only then is the service repointed. With false, shellFrame is hidden and the service targets
    /// scrollpageFrame, whose content is kept.
    /// </summary>
    public async Task SetNavigationServiceFrame(bool bNavigationFrame)
    {
        if (bNavigationFrame)
        {
            if (ViewModel.NavigationService.Frame != shellFrame)
            {
                // Removing the newer entries directly means at most one GoBack is needed in the
                // loop below, instead of one per page.
                while (ViewModel.NavigationService.Frame.BackStack.Count > 1)
                {
                    ViewModel.NavigationService.Frame.BackStack.RemoveAt(ViewModel.NavigationService.Frame.BackStack.Count - 1);
                }

                while (ViewModel.NavigationService.CanGoBack)
                {
                    await ViewModel.NavigationService.GoBack();
                }

                ShowNavigationFrame(Visibility.Visible);
                ViewModel.NavigationService.Frame = shellFrame;
            }
        }
        else
        {
            if (ViewModel.NavigationService.Frame != scrollpageFrame)
            {
                ShowNavigationFrame(Visibility.Collapsed);
                ViewModel.NavigationService.Frame = scrollpageFrame;
            }
        }
    }

    private void UpdateAnnouncementNoticeTipsVisibility()
    {
        ILocalSettingsService localSettingsService = App.GetService<ILocalSettingsService>();
        // The notice is hidden when the user dismissed it, when AI skills are on, or when the
        // pane's menu would run into it.
        bool hideTips = localSettingsService.IsHideAnnouncementNoticeTips || localSettingsService.EnableAISkills;
        if (!hideTips && IsMenuOverlappingNotice())
        {
            hideTips = true;
        }

        ViewModel.IsShowAnnouncementNoticeTips = !hideTips;
    }

    /// <summary>
    /// Returns false whenever it cannot measure: elements missing, pane closed, or not laid out
    /// yet. Example: a view 800 high, a bottom margin of 40 and a footer height of 140 leave 620. A
    /// last menu item ending at 650 counts as overlap.
    /// </summary>
    private bool IsMenuOverlappingNotice()
    {
        if (AnnouncementNoticeGrid == null || NavigationView == null)
        {
            return false;
        }

        if (!NavigationView.IsPaneOpen)
        {
            return false;
        }

        if (NavigationView.ActualHeight <= 0)
        {
            return false;
        }

        // Ratchets the reserved height up to the largest notice height seen so far.
        if (AnnouncementNoticeGrid.ActualHeight > _cachedNavPaneFooterHeight)
        {
            _cachedNavPaneFooterHeight = AnnouncementNoticeGrid.ActualHeight;
        }

        // This bottom margin is kept equal to the settings item's height by ResizeSettingsMargin
        // in OnNavigationViewLoaded.
        double bottomMargin = AnnouncementNoticeGrid.Margin.Bottom;
        double availableHeight = NavigationView.ActualHeight - bottomMargin - _cachedNavPaneFooterHeight;
        double menuBottom = GetLastVisibleMenuItemBottom();
        // A result of 0 means no item was measured or the transform failed, and that counts as no
        // overlap.
        if (menuBottom <= 0)
        {
            return false;
        }

        return menuBottom > availableHeight;
    }

    /// <summary>
    /// Walks MenuItems from the end and returns the first visible, measured FrameworkElement's
    /// bottom edge in NavigationView coordinates. Entries that are not FrameworkElements are
    /// skipped, and earlier items are never looked at once a match is found.
    /// </summary>
    private double GetLastVisibleMenuItemBottom()
    {
        var menuItems = NavigationView?.MenuItems;
        if (menuItems == null)
        {
            return 0;
        }

        for (int index = menuItems.Count - 1; index >= 0; index--)
        {
            if (menuItems[index] is FrameworkElement element && element.Visibility == Visibility.Visible && element.ActualHeight > 0)
            {
                try
                {
                    Point bottomPoint = element.TransformToVisual(NavigationView).TransformPoint(new Point(0, element.ActualHeight));
                    return bottomPoint.Y;
                }
                catch
                {
                    // Any failure while mapping coordinates gives 0, which callers read as
                    // "nothing to compare".
                    return 0;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Handle Layout SizeChanged event
    /// </summary>
    private void OnNavigationViewSizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateAnnouncementNoticeTipsVisibility();
    }

    private void OnAnnouncementNoticeGridSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Changes in the notice's own height also matter, because they can raise the cached footer
        // height.
        UpdateAnnouncementNoticeTipsVisibility();
    }

    /// <summary>
    /// 删除登录的时候压入到栈中的数据
    /// </summary>
    private void RefreshBackStacks()
    {
        // Iterates a ToList copy so that entries can be removed from BackStack inside the loop.
        // Every entry of the four status pages is dropped.
        foreach (PageStackEntry entryItem in ViewModel.NavigationService.Frame.BackStack.ToList())
        {
            if (entryItem.SourcePageType.FullName.Equals(typeof(UnLoggedPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(LackResPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(NetWorkUnConnectedPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(LoadDataErrorPage).FullName))
            {
                ViewModel.NavigationService.Frame.BackStack.Remove(entryItem);
            }
        }

        // This second pass walks oldest to newest and removes an entry whose page type matches the
        // entry just before it in the copy, including entries that were removed. [Home, Film,
        // Film, Film] becomes [Home, Film], keeping the oldest. The listed types (BlankPage,
        // SecondaryPage and the item-list pages) keep consecutive repeats.
        PageStackEntry sourceItem = null;
        foreach (PageStackEntry entryItem in ViewModel.NavigationService.Frame.BackStack.ToList())
        {
            if (sourceItem != null && entryItem.SourcePageType.FullName.Equals(sourceItem.SourcePageType.FullName)
                && entryItem.SourcePageType != typeof(BlankPage)
                && entryItem.SourcePageType != typeof(SecondaryPage)
                && entryItem.SourcePageType != typeof(EmbyItemListPage)
                && entryItem.SourcePageType != typeof(JellyfinItemListPage)
                && entryItem.SourcePageType != typeof(FnosItemListPage)
                && entryItem.SourcePageType != typeof(ZspaceItemListPage))
            {
                ViewModel.NavigationService.Frame.BackStack.Remove(entryItem);
            }

            sourceItem = entryItem;
        }
    }

    /// <summary>
    /// Uses the same two passes as RefreshBackStacks, but walks newest to oldest. It also drops
    /// category and detail pages, and it exempts no type from the duplicate pass, so in a run such
    /// as [Home, A, A] the newest A survives.
    /// </summary>
    public void RemoveNoneMainPageBackStacks()
    {
        foreach (PageStackEntry entryItem in
                 ViewModel.NavigationService.Frame.BackStack.Reverse())
        {
            if (entryItem.SourcePageType.FullName.Equals(typeof(UnLoggedPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(LackResPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(NetWorkUnConnectedPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(LoadDataErrorPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(FilmCategoryPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(OtherVideoDetailPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(FilmVideoDetailPage).FullName) ||
                entryItem.SourcePageType.FullName.Equals(typeof(TVSeriesVideoDetailPage).FullName))
            {
                ViewModel.NavigationService.Frame.BackStack.Remove(entryItem);
            }
        }

        PageStackEntry sourceItem = null;
        foreach (PageStackEntry entryItem in
                 ViewModel.NavigationService.Frame.BackStack.Reverse())
        {
            if (sourceItem != null && entryItem.SourcePageType.FullName.Equals(sourceItem.SourcePageType.FullName))
            {
                ViewModel.NavigationService.Frame.BackStack.Remove(entryItem);
            }

            sourceItem = entryItem;
        }
    }

    /// <summary>
    /// Handle when Back button gets clicked
    /// </summary>
    public void OnBackPreRequested(NavigationView sender, NavigationViewBackRequestedEventArgs args)
    {
        // The view model's ToString is compared with type full names. This relies on the default
        // object.ToString, which returns the type's full name.
        object currentpagevm = ViewModel.NavigationService.Frame?.GetPageViewModel();
        if (currentpagevm != null)
        {
            if (typeof(UnLoggedViewModel).FullName.Equals(currentpagevm.ToString()) ||
                typeof(LackResViewModel).FullName.Equals(currentpagevm.ToString()) ||
                typeof(LoadDataErrorViewModel).FullName.Equals(currentpagevm.ToString()) ||
                typeof(NetWorkUnConnectedViewModel).FullName.Equals(currentpagevm.ToString()))
            {
                if (ViewModel.NavigationService.Frame.BackStack.Count > 0)
                {
                    // A lone BlankPage entry is left in place so the stack is not emptied.
                    if (ViewModel.NavigationService.Frame.BackStack.Count == 1 &&
                        ViewModel.NavigationService.Frame.BackStack[0].SourcePageType.FullName
                            .Equals(typeof(BlankPage).FullName))
                    {
                    }
                    else
                    {
                        // On a status page, the newest back entry is dropped, so a following back
                        // navigation goes one step further than the page that led to the status
                        // page.
                        ViewModel.NavigationService.Frame.BackStack.RemoveAt(
                            ViewModel.NavigationService.Frame.BackStack.Count - 1);
                    }
                }
            }
        }

        if (ViewModel.NavigationService.Frame.BackStack.Count == 0)
        {
            // Once the stack is empty, the back button follows the service's CanGoBack.
            ViewModel.IsBackButtonVisible = ViewModel.IsBackEnabled = ViewModel.NavigationService.CanGoBack;
        }
    }

    private void ShellPage_Navigated(object sender, NavigationEventArgs e)
    {
        if (e != null)
        {
            // Ordinary pages are gated by login; the status pages and BlankPage skip the gate.
            if (!e.SourcePageType.FullName.Equals(typeof(UnLoggedPage).FullName) &&
                !e.SourcePageType.FullName.Equals(typeof(LackResPage).FullName) &&
                !e.SourcePageType.FullName.Equals(typeof(NetWorkUnConnectedPage).FullName) &&
                !e.SourcePageType.FullName.Equals(typeof(LoadDataErrorPage).FullName) &&
                !e.SourcePageType.FullName.Equals(typeof(BlankPage).FullName))
            {
                // Logged-out users are sent to the unlogged page from any page except Settings,
                // which stays reachable.
                if (!App.GetService<ILocalSettingsService>().IsUerAccountLogged && !e.SourcePageType.FullName.Equals(typeof(SettingsPage).FullName))
                {
                    ViewModel.NavigationService.NavigateTo(typeof(UnLoggedViewModel).FullName);
                    RefreshBackStacks();
                    // After a redirect, back is enabled only when more than one entry remains, the
                    // same threshold as for status pages.
                    if (ViewModel.NavigationService.Frame.BackStack.Count > 1)
                    {
                        ViewModel.IsBackButtonVisible = ViewModel.IsBackEnabled = true;
                    }
                    else
                    {
                        ViewModel.IsBackButtonVisible = ViewModel.IsBackEnabled = false;
                    }

                    ViewModel.SearchQuery = string.Empty;
                    _LastNavigationEventArgsParam = null;
                    return;
                }

                RefreshBackStacks();
                // Ordinary pages enable back as soon as any entry remains.
                ViewModel.IsBackButtonVisible = ViewModel.IsBackEnabled = ViewModel.NavigationService.Frame.BackStack.Count > 0;
            }
            else
            {
                RefreshBackStacks();
                if (ViewModel.NavigationService.Frame.BackStack.Count > 1)
                {
                    ViewModel.IsBackButtonVisible = ViewModel.IsBackEnabled = true;
                }
                else
                {
                    ViewModel.IsBackButtonVisible = ViewModel.IsBackEnabled = false;
                }
            }

            // Landing on a top-level category page clears the search text and remembers these
            // arguments.
            if (e.SourcePageType.FullName.Equals(typeof(HomePage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(RecentPlayPage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(FilmPage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(TVSeriesPage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(TVShowPage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(AninePage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(DocumentaryPage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(MusicPage).FullName) ||
                               e.SourcePageType.FullName.Equals(typeof(OthersPage).FullName))
            {
                ViewModel.SearchQuery = string.Empty;
                _LastNavigationEventArgsParam = e;
            }
        }
    }

    private void UpdateShellContentMargin()
    {
        // Only the Minimal display mode is adjusted. Content is pushed down 48 when the header is
        // null or has empty text, and sits flush at the top when there is header text.
        if (NavigationView.DisplayMode == NavigationViewDisplayMode.Minimal)
        {
            bool bShowFullNavigationStatus = NavigationView.Header != null && !string.IsNullOrEmpty(NavigationView.Header.ToString());
            ShellContentGrid.Margin = bShowFullNavigationStatus ? new Thickness { Left = 0, Top = 0, Right = 0, Bottom = 0 } : new Thickness { Left = 0, Top = 48, Right = 0, Bottom = 0 };
        }
    }

    private void OnMainWindowActivated(object sender, WindowActivatedEventArgs args)
    {
        App.AppTitlebar = AppTitlebarText;
    }

    /// <summary>
    /// Static entry point for navigating the shell from any code. It runs inline when the current
    /// thread has a dispatcher queue and is otherwise queued on UIDispatcher. Failing to obtain the
    /// shell page is logged and the request dropped.
    /// </summary>
    public static void ShellNavigateToPage(object sender, string PageKey, object param = null, bool isNavigateNoCheck = false)
    {
        void CommonNavigate()
        {
            ShellPage shellpage;
            try
            {
                shellpage = App.MainWindow.Content as ShellPage;
            }
            catch (COMException ex)
            {
                LogService.Log("Get Shellpage error.:" + ex.Message, MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber());
                return;
            }

            if (shellpage == null)
            {
                LogService.Log("DownLoadTVSeriesPage shellpage is empty", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber());
                return;
            }

            // Unless isNavigateNoCheck is set, a request from a sender that is not the current
            // page goes through only in two cases. One is when the page type found for
            // sender.ToString() equals the current page's type; the other is when the current page
            // is a BlankPage or SecondaryPage. For example, a request from a page's view model
            // after the user has moved to another page type is ignored. Here currnavigatetype is
            // the sender's type and destnavigatetype is the current page's type.
            if ((shellpage.ViewModel.CurrNavigatePage != null) && (sender != shellpage.ViewModel.CurrNavigatePage) && !isNavigateNoCheck)
            {
                Type currnavigatetype = App.GetService<IPageService>().GetPageType(sender.ToString());
                Type destnavigatetype = shellpage.ViewModel.CurrNavigatePage.GetType();
                if (!((currnavigatetype != null) && (currnavigatetype == destnavigatetype))
                    && (destnavigatetype != typeof(BlankPage))
                    && (destnavigatetype != typeof(SecondaryPage)))
                {
                    return;
                }
            }

            shellpage.ViewModel.NavigationService.NavigateTo(PageKey, param);
        }

        if (null != DispatcherQueue.GetForCurrentThread())
        {
            CommonNavigate();
        }
        else
        {
            UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, CommonNavigate);
        }
    }

    /// <summary>
    /// Builds one accelerator. Modifiers are set only when given, so a key such as F5 alone fires
    /// with no modifier.
    /// </summary>
    private static KeyboardAccelerator BuildKeyboardAccelerator(VirtualKey key, VirtualKeyModifiers? modifiers = null, TypedEventHandler<KeyboardAccelerator, KeyboardAcceleratorInvokedEventArgs> handle = null)
    {
        var keyboardAccelerator = new KeyboardAccelerator() { Key = key };
        if (modifiers.HasValue)
        {
            keyboardAccelerator.Modifiers = modifiers.Value;
        }

        keyboardAccelerator.Invoked += handle;
        return keyboardAccelerator;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Matches the system caption buttons to the page's RequestedTheme, because the content is
        // drawn into the title bar.
        ColorSchemeRefresher.UpdateSystemCaptionButtonColors(RequestedTheme);

        // Alt+Left, Ctrl+Left, the GoBack key, Escape and Backspace all lead to the same back
        // handler; F5 refreshes.
        KeyboardAccelerators.Add(BuildKeyboardAccelerator(key: VirtualKey.Left, modifiers: VirtualKeyModifiers.Menu, handle: KeyboardAccelerator_OnInvoked));
        KeyboardAccelerators.Add(BuildKeyboardAccelerator(key: VirtualKey.Left, modifiers: VirtualKeyModifiers.Control, handle: KeyboardAccelerator_OnInvoked));
        KeyboardAccelerators.Add(BuildKeyboardAccelerator(key: VirtualKey.GoBack, handle: KeyboardAccelerator_OnInvoked));
        KeyboardAccelerators.Add(BuildKeyboardAccelerator(key: VirtualKey.Escape, handle: KeyboardAccelerator_OnInvoked));//escape
        KeyboardAccelerators.Add(BuildKeyboardAccelerator(key: VirtualKey.Back, handle: KeyboardAccelerator_OnInvoked));//back
        KeyboardAccelerators.Add(BuildKeyboardAccelerator(key: VirtualKey.F5, handle: OnF5_TriggerRefresh));// Refresh
    }

    private void OnNavigationViewLoaded(object sender, RoutedEventArgs e)
    {
        // Only acts when the NavigationView exposes its built-in settings item as a
        // NavigationViewItem.
        if (sender is NavigationView navigationView && navigationView.SettingsItem is NavigationViewItem settingsItem)
        {
            settingsItem.Content = "SettingsPageTitle".GetLocalized();
            settingsItem.Padding = new Thickness(0, 0, 0, 1.4);

            // Keeps the notice grid's bottom margin equal to the settings item's height, so the
            // notice sits just above that item. A 40-high item gives a margin of 40; a later 40.3
            // is within the 0.5 tolerance and leaves it unchanged.
            void ResizeSettingsMargin()
            {
                if (AnnouncementNoticeGrid == null)
                {
                    return;
                }
                var actualHeight = settingsItem.ActualHeight;
                if (actualHeight <= 0)
                {
                    return;
                }
                var currentMargin = AnnouncementNoticeGrid.Margin;
                if (Math.Abs(currentMargin.Bottom - actualHeight) < 0.5)
                {
                    return;
                }
                AnnouncementNoticeGrid.Margin = new Thickness(
                    currentMargin.Left,
                    currentMargin.Top,
                    currentMargin.Right,
                    actualHeight);
            }

            // Re-runs on every size change of the settings item, and once immediately in case it
            // is already measured.
            settingsItem.SizeChanged += (_, _) => ResizeSettingsMargin();
            ResizeSettingsMargin();
        }
    }

    private void OnHamburgerButtonClick(object sender, RoutedEventArgs e)
    {
        NavigationView.IsPaneOpen = !NavigationView.IsPaneOpen;
    }

    private async void OnBackClick(object sender, RoutedEventArgs e)
    {
        await ViewModel.NavigationService.GoBack();
    }

    private void ShellPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only IsBackButtonVisible is watched. Callers assign IsBackButtonVisible = IsBackEnabled
        // = x, and C# sets IsBackEnabled first in that chain, so its new value is already in place
        // when this event arrives.
        if (e.PropertyName == nameof(ViewModel.IsBackButtonVisible))
        {
            VisualStateManager.GoToState(BackButton, ViewModel.IsBackEnabled ? BackEnabledState.Name : BackDisabledState.Name, false);
        }
    }

    private void OnDismissUpgradeTipsClick(object sender, RoutedEventArgs e)
    {
        this.ViewModel.IsShowAnnouncementNoticeTips = false;
        // Persisted, so UpdateAnnouncementNoticeTipsVisibility keeps the notice hidden in later
        // checks.
        App.GetService<ILocalSettingsService>().IsHideAnnouncementNoticeTips = true;
    }

    /// <summary>
    /// Stores the update text and type, then shows the dialog. If the page has no XamlRoot yet, it
    /// waits for Loaded. Checking IsLoaded after subscribing covers a Loaded event that has already
    /// fired, and TrySetResult makes a second completion harmless. If XamlRoot is still null, the
    /// dialog is not shown. The method is async void, so callers cannot await the dialog.
    /// </summary>
    public async void NavigateToUpdateContentDialog(NtHelperRecord.UpdateConfig_RES.Data data, UpdateService.UpdateType updateType)
    {
        ViewModel.UpgradeContent = data.desc;
        _visibleUpdateType = updateType;
        if (this.XamlRoot == null)
        {
            LogService.Log("NavigateToUpdateContentDialog XamlRoot is null", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber());
            var tcs = new TaskCompletionSource();
            RoutedEventHandler handler = null;
            handler = (_, _) =>
            {
                this.Loaded -= handler;
                tcs.TrySetResult();
            };
            this.Loaded += handler;
            // 防止事件错过
            if (this.IsLoaded)
            {
                this.Loaded -= handler;
                tcs.TrySetResult();
            }

            await tcs.Task;
        }

        if (this.XamlRoot == null)
        {
            LogService.Log("NavigateToUpdateContentDialog XamlRoot is still null, return", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber());
            return;
        }
        UpgradeContentDialog.XamlRoot = this.XamlRoot;
        await ContentDialogHelper.ShowAsync(UpgradeContentDialog);
    }

    /// <summary>
    /// Navigates to the page key stored on the selected menu item. After a successful navigation it
    /// drops the newest back entry, which is the page just left. For example, [Blank, Home] with
    /// Film showing, then selecting Music, ends as [Blank, Home].
    /// </summary>
    public async void NavigateToSelectItem()
    {
        if ((ViewModel.selected as NavigationViewItem)?.GetValue(NavigationHelper.NavigateToProperty) is string pageKey)
        {
            var ret = await ViewModel.NavigationService.NavigateTo(pageKey);
            if (ret)
            {
                if (ViewModel.NavigationService.Frame.BackStack.Count > 0)
                {
                    ViewModel.NavigationService.Frame.BackStack.RemoveAt(ViewModel.NavigationService.Frame.BackStack.Count - 1);
                }
            }
        }
    }

    private void KeyboardAccelerator_OnInvoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // FindDescendant returns the search box's inner TextBox, if one exists in its visual tree.
        var keyboardAcceleratorFocus = this.AutoSuggestBox.FindDescendant<TextBox>();
        // While that field has keyboard, pointer or programmatic focus, these keys do not navigate
        // back.
        if ((keyboardAcceleratorFocus != null && keyboardAcceleratorFocus.FocusState == FocusState.Keyboard) ||
            (keyboardAcceleratorFocus != null && keyboardAcceleratorFocus.FocusState == FocusState.Pointer) ||
            (keyboardAcceleratorFocus != null && keyboardAcceleratorFocus.FocusState == FocusState.Programmatic))
        {
            args.Handled = true;
            return;
        }
        var navigationService = ViewModel.NavigationService;
        if (navigationService != null)
        {
            if (navigationService.CanGoBack)
            {
                navigationService.GoBack();
            }
        }

        args.Handled = true;
    }

    private void OnF5_TriggerRefresh(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Clears the NetDiskHelper credentials on every F5. Only a current page view model that
        // implements INavigationApiCall is also asked to reload.
        NetDiskHelper.ClearAllCredentialsInfo();
        if (ViewModel.NavigationService.Frame.GetPageViewModel() is INavigationApiCall viewModel)
        {
            viewModel.RefreshPageData();
        }

        args.Handled = true;
    }

    private void ContentDialogButton_Click(object sender, RoutedEventArgs e)
    {
        // SilentUpdate only hides the dialog; every other update type exits the application.
        if (UpdateService.UpdateType.SilentUpdate == _visibleUpdateType)
        {
            UpgradeContentDialog.Hide();
        }
        else if (UpdateService.UpdateType.WindowsStableUpdate == _visibleUpdateType)
        {
            Application.Current.Exit();
        }
        else
        {
            Application.Current.Exit();
        }
    }

    private void CloseNotice_Click(object sender, RoutedEventArgs e)
    {
        // 使用同步方法调用异步方法，避免 async void 中的异常问题
        var task = Task.Run(async () =>
        {
            await Task.Yield();
            NtHelper.ForceUpdate();
        });
    }

    private void OnNavigationViewAccountButtonClick(object sender, RoutedEventArgs e)
    {
    }

    public void NavViewSearchBoxKeyboardAcceleratorFocus_OnInvoked(KeyboardAccelerator acc, KeyboardAcceleratorInvokedEventArgs args)
    {
        // Opens the pane first when it is closed, so the search box can take focus.
        if (!NavigationView.IsPaneOpen)
        {
            OnHamburgerButtonClick(null, null);
        }

        AutoSuggestBox.Focus(FocusState.Keyboard);
        // args may be null because OnNavigationViewBackButtonClick calls this directly.
        if (args != null)
        {
            args.Handled = true;
        }
    }

    private async void OnNavigationViewBackButtonClick(object sender, RoutedEventArgs e)
    {
        // This click opens the pane and focuses search; it does not navigate back.
        NavViewSearchBoxKeyboardAcceleratorFocus_OnInvoked(null, null);
    }

    private void OnAutoSuggestBoxSuggestionChosen(AutoSuggestBox sender, AutoSuggestBoxSuggestionChosenEventArgs args)
    {
        if (args.SelectedItem is string selectedText)
        {
            sender.Text = selectedText;
        }
    }

    private void OnAutoSuggestBoxTextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        // Only typing schedules work. Each keystroke stops the pending search, clears the list,
        // and schedules a search 100 ms later for the trimmed text. Typing "a" and then "b"
        // quickly ends in a single search for "ab". Whitespace-only input leaves the list empty.
        if (args.Reason == AutoSuggestionBoxTextChangeReason.UserInput)
        {
            if (_searchDebounceTimer.IsRunning)
            {
                _searchDebounceTimer.Stop();
            }

            ViewModel.SearchSuggestions.Clear();
            string neededQuery = sender.Text.Trim();
            if (!string.IsNullOrEmpty(neededQuery))
            {
                _searchDebounceTimer.Debounce(
                    () => SearchSuggestions(neededQuery),
                    TimeSpan.FromMilliseconds(100));
            }
        }
    }

    /// <summary>
    /// Case-insensitive prefix match over the search history. "Av" matches "avatar" and "AVA" but
    /// not "lava".
    /// </summary>
    private void SearchSuggestions(string searchText)
    {
        ViewModel.SearchSuggestions.Clear();
        foreach (string item in ViewModel.SearchItems)
        {
            if (item.StartsWith(searchText, StringComparison.OrdinalIgnoreCase) == true)
            {
                ViewModel.SearchSuggestions.Add(item);
            }
        }
    }

    /// <summary>
    /// Handles the inner TextBox. It copies the text into the AutoSuggestBox and reruns the
    /// suggestion logic as if the user had typed it.
    /// </summary>
    private void AutoSuggestBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            if (textBox.FindAscendant<AutoSuggestBox>() is AutoSuggestBox autoSuggestBox)
            {
                autoSuggestBox.Text = textBox.Text;
                OnAutoSuggestBoxTextChanged(autoSuggestBox, new AutoSuggestBoxTextChangedEventArgs { Reason = AutoSuggestionBoxTextChangeReason.UserInput });
            }
        }
    }

    private void OnAutoSuggestBoxKeyUp(object sender, KeyRoutedEventArgs e)
    {
        if (e.OriginalSource is TextBox)
        {
            // Enter submits with empty arguments, so the query falls back to the box's Text.
            if (e.Key == VirtualKey.Enter)
            {
                if ((sender as TextBox) is TextBox textBox)
                {
                    if (textBox.FindAscendant<AutoSuggestBox>() is AutoSuggestBox autoSuggestBox)
                    {
                        autoSuggestBox.Text = textBox.Text;
                        this.OnAutoSuggestBoxQuerySubmitted(autoSuggestBox, new AutoSuggestBoxQuerySubmittedEventArgs());
                    }
                }
            }
            else if (e.Key == VirtualKey.Back)
            {
                // Marks Backspace key-up as handled so it does not route further up from the text
                // field.
                e.Handled = true;
            }
        }
    }

    private void OnAutoSuggestBoxQuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
    {
        // The submitted text is preferred and the box text is used when it is empty, then trimmed.
        // "  Dune " becomes "Dune".
        string neededQuery = (string.IsNullOrEmpty(args.QueryText) ? sender.Text : args.QueryText)?.Trim();
        if (!string.IsNullOrEmpty(neededQuery))
        {
            GlobalSetting.Instance._bSearchVideoPageResourceNeedRefresh = true;
            // Sets the refresh flag first, then navigates to search with isNavigateNoCheck set,
            // which bypasses the sender check in ShellNavigateToPage.
            ShellNavigateToPage(this, typeof(SearchVideoViewModel).FullName, neededQuery, true);
            // IndexOf is an exact, case-sensitive match, so "Dune" is added even when "dune" is
            // already in the history.
            if (ViewModel.SearchItems.IndexOf(neededQuery) < 0)
            {
                ViewModel.SearchItems.Add(neededQuery);
            }

            // Clears the menu selection, because the search results page is not a menu entry.
            ViewModel.Selected = null;
        }

        // Runs on every submit, including an empty query. Suggestions are cleared and focus moves
        // to the search button.
        ViewModel.SearchSuggestions.Clear();
        NavigationViewSearchButton.Focus(FocusState.Keyboard);
    }
}
