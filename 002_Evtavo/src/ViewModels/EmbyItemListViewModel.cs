using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

/// <summary>
/// The view model of EmbyItemListPage (one Emby library's items), the twin of
/// JellyfinItemListViewModel: the page's loading flags and its F5 refresh.
/// </summary>
public partial class EmbyItemListViewModel : ObservableRecipient, INavigationApiCall
{
    [ObservableProperty]
    public bool isShowLoadingProgress;

    [ObservableProperty]
    public bool isLoadingNextPageProgress;

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
}
