/*
 * Favorites page view model that exposes two loading flags, and whose RefreshPageData only raises
 * RefreshPageHandler for whatever the page has subscribed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.ViewModels;

public partial class FavoriteViewModel : ObservableRecipient, INavigationApiCall
{
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;
    /// <summary>
    /// The generator derives the IsShowLoadingProgress property from this field.
    /// </summary>
    [ObservableProperty]
    public bool isShowLoadingProgress;

    [ObservableProperty]
    public bool isLoadingNextPageProgress;

    public FavoriteViewModel()
    {
        
    }

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
}
