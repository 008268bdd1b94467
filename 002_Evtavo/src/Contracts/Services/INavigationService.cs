/*
 * Frame navigation contract. NavigateTo takes a page key, an optional parameter and a flag that
 * clears history. NavigateTo and GoBack both return Task<bool>, and a Navigated event is raised.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Contracts.Services;

public interface INavigationService
{
    event NavigatedEventHandler Navigated;

    bool CanGoBack
    {
        get;
    }

    Frame Frame
    {
        get; set;
    }

    Task<bool> NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false);

    Task<bool> GoBack();


}
