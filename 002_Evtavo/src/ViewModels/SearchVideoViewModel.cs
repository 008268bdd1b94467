/*
 * View model whose only behaviour is a refresh event: handlers subscribe through
 * RefreshPageHandler, and RefreshPageData invokes them all in subscription order.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Windows.Foundation;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Models;

namespace Evtavo.ViewModels;

public class SearchVideoViewModel : ObservableRecipient, INavigationApiCall
{



    private INavigationApiCall.RefreshPageEventHandler _refreshPageEvents;

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler
    {
        add => _refreshPageEvents += value;
        remove => _refreshPageEvents -= value;
    }

    public void RefreshPageData()
    {
        // With no subscribers the delegate field is null, so this call does nothing.
        _refreshPageEvents?.Invoke();
    }


    public SearchVideoViewModel()
    {

    }


}
