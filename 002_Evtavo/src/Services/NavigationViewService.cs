/*
 * Connects a WinUI NavigationView to the app's navigation service. Initialize stores the view and
 * subscribes to its back and item-invoked events, and UnregisterEvents removes those handlers
 * again. When an item is invoked, the handler reads the page key attached to the item through
 * NavigationHelper.NavigateToProperty and navigates to it. In some cases it first switches the
 * shell's frame, using the UI dispatcher to run the steps in order. GetSelectedItem works the
 * other way, finding the menu item whose key the page service maps to a given page type.
 * MenuItems, SettingsItem and GetSelectedItem yield null until Initialize has run.
 */
using System.Diagnostics.CodeAnalysis;

using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Evtavo.Views;

using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Services;

public class NavigationViewService : INavigationViewService
{
    private readonly INavigationService _navigationService;

    private readonly IPageService _pageService;

    private NavigationView? _navigationView;

    public IList<object>? MenuItems
        => _navigationView?.MenuItems;

    public object? SettingsItem
        => _navigationView?.SettingsItem;

    public NavigationViewService(INavigationService navigationService, IPageService pageService)
    {
        _navigationService = navigationService;
        _pageService = pageService;
    }

    /// <summary>
    /// MemberNotNull tells the compiler that _navigationView is non-null once this returns; the two
    /// handlers subscribed here are the ones UnregisterEvents removes.
    /// </summary>
    [MemberNotNull(nameof(_navigationView))]
    public void Initialize(NavigationView navigationView)
    {
        _navigationView = navigationView;
        _navigationView.BackRequested += OnBackRequested;
        _navigationView.ItemInvoked += OnItemInvoked;
    }

    public void UnregisterEvents()
    {
        // Does nothing if Initialize was never called.
        if (_navigationView != null)
        {
            _navigationView.BackRequested -= OnBackRequested;
            _navigationView.ItemInvoked -= OnItemInvoked;
        }
    }

    public NavigationViewItem? GetSelectedItem(Type pageType)
    {
        if (_navigationView != null)
        {
            // Main menu items are searched first, and footer items only when no main item matches.
            return GetSelectedItem(_navigationView.MenuItems, pageType) ?? GetSelectedItem(_navigationView.FooterMenuItems, pageType);
        }

        return null;
    }

    private void OnBackRequested(NavigationView _, NavigationViewBackRequestedEventArgs e)
        => _navigationService.GoBack();

    private void OnItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
    {
        // The direct cast throws InvalidCastException if the main window's content is not a
        // ShellPage.
        var mainWindow = (ShellPage)App.MainWindow.Content;
        if (args.IsSettingsInvoked == true)
        {
            var item = args.InvokedItemContainer as Microsoft.UI.Xaml.Controls.NavigationViewItem;
            // Invoking the settings item while it is already the shell's selected item does
            // nothing.
            if (mainWindow.ViewModel.Selected as Microsoft.UI.Xaml.Controls.NavigationViewItem != item)
            {
                // Enqueuing keeps the frame switch and the navigation in order, running after this
                // handler returns.
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, async () =>
                {
                    await mainWindow.SetNavigationServiceFrame(true);
                    await _navigationService.NavigateTo(typeof(SettingsViewModel).FullName!);
                });
            }
            return;
        }

        var selectedItem = args.InvokedItemContainer as Microsoft.UI.Xaml.Controls.NavigationViewItem;
        // An item with no attached string key leaves pageKey null, so the invocation is ignored.
        object? nav = selectedItem?.GetValue(NavigationHelper.NavigateToProperty);

        string? pageKey = nav as string;
        if (pageKey is not null)
        {
            // When the service's frame is not the one named by ConstantsService, navigation is
            // deferred to the dispatcher. A newly selected item also switches the shell frame
            // first, while the current item only navigates.
            if (!_navigationService.Frame.Name.Equals(App.GetService<ConstantsService>().NavigationServiceFrameToString()))
            {
                if (mainWindow.ViewModel.Selected as Microsoft.UI.Xaml.Controls.NavigationViewItem != selectedItem)
                {
                    // execute navigation after NavigationView animations to reduce lag
                    UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, async () =>
                    {
                        await mainWindow.SetNavigationServiceFrame(true);
                        await _navigationService.NavigateTo(pageKey);
                    });
                    return;
                }
                UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, async () =>
                {
                    await _navigationService.NavigateTo(pageKey);
                });
                return;
            }
            // The service is already on the named frame, so navigation starts directly; the
            // returned task is not awaited.
            _navigationService.NavigateTo(pageKey);
        }
    }

    private NavigationViewItem? GetSelectedItem(IEnumerable<object> menuItems, Type pageType)
    {
        // The search is depth-first: each item is tested before its children, and the first match
        // found is returned.
        foreach (var item in menuItems.OfType<NavigationViewItem>())
        {
            if (IsMenuItemForPageType(item, pageType))
            {
                return item;
            }

            var selectedChild = GetSelectedItem(item.MenuItems, pageType);
            if (selectedChild != null)
            {
                return selectedChild;
            }
        }

        return null;
    }

    private bool IsMenuItemForPageType(NavigationViewItem menuItem, Type sourcePageType)
    {
        var pageKey = menuItem.GetValue(NavigationHelper.NavigateToProperty) as string;
        // An item with no string key never matches.
        return pageKey != null && _pageService.GetPageType(pageKey) == sourcePageType;
    }
}
