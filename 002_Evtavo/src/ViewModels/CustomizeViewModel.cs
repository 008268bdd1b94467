/*
 * Page view model with two loading flags; RefreshPageData raises RefreshPageHandler so the
 * subscriber reloads, and it does nothing when no handler is attached.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

public partial class CustomizeViewModel : ObservableRecipient, INavigationApiCall
{
    public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;

    [ObservableProperty]
    public bool isShowLoadingProgress;

    [ObservableProperty]
    public bool isLoadingNextPageProgress;

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
}
