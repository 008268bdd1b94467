/*
 * Initialize binds a NavigationView. The service exposes its menu and settings items, finds the
 * item for a page type, and unregisters events.
 */
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Contracts.Services;

public interface INavigationViewService
{
    IList<object>? MenuItems
    {
        get;
    }

    object? SettingsItem
    {
        get;
    }

    void Initialize(NavigationView navigationView);

    void UnregisterEvents();

    NavigationViewItem? GetSelectedItem(Type pageType);
}
