/*
 * Backs a simplified media page: the view binds to the image list and loading flag, and
 * RefreshPageData raises RefreshPageHandler so the page reloads.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Text.Json;
namespace Evtavo.ViewModels;

public partial class ZspaceMediaSimplifiedViewModel : ObservableRecipient, INavigationApiCall
{

    public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;
    [ObservableProperty]
    public bool isShowLoadingProgress;



    /// <summary>
    /// Assigning a new collection raises PropertyChanged.
    /// </summary>
    public ObservableCollection<ZspaceMediaImageFileInfo> ZspaceMediaImages { get; set => SetProperty(ref field, value); } = [];


    public ZspaceMediaSimplifiedViewModel()
    {

    }

    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
}
