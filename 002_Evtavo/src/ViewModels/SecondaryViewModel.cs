/*
 * View model whose only behaviour is a refresh event. Handlers are added through
 * RefreshPageHandler, and RefreshPageData runs every added handler in the order they were added.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Windows.Foundation;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Core.Services.LocalStorageService;
using Evtavo.Models;

namespace Evtavo.ViewModels;

public class SecondaryViewModel : ObservableRecipient, INavigationApiCall
{




    private INavigationApiCall.RefreshPageEventHandler _refreshPageEvents;

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler
    {
        add => _refreshPageEvents += value;
        remove => _refreshPageEvents -= value;
    }

    public void RefreshPageData()
    {
        // Removing the last handler sets the delegate field back to null, so this check is what
        // keeps a refresh with no subscribers from throwing.
        if (_refreshPageEvents != null)
        {
            _refreshPageEvents();
        }
    }


    public SecondaryViewModel()
    {

    }






}
