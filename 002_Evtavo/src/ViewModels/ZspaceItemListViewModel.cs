/*
 * Holds the loading flags of a Zspace item list and passes a refresh request on to whatever has
 * subscribed to RefreshPageHandler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

public partial class ZspaceItemListViewModel : ObservableRecipient, INavigationApiCall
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
