/*
 * Provides the item list page's loading flags and a refresh event, and gives each instance a new
 * Guid that is written to the log at construction so separate instances can be told apart.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Services;

namespace Evtavo.ViewModels;

public partial class FnosItemListViewModel : ObservableRecipient, INavigationApiCall
{
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    [ObservableProperty]
    public bool isShowLoadingProgress;

    [ObservableProperty]
    public bool isLoadingNextPageProgress;

    public Guid ClassUniqueId { get; private set; }

    public FnosItemListViewModel()
    {
        ClassUniqueId = Guid.NewGuid();
        // The log tag joins the numeric value of LOGID_APP, which is 0, with a dotted path, giving
        // "0.UI.FnosItemListViewModel.FnosItemListViewModel".
        LogService.Log($"{this}构造函数，ClassUniqueId={ClassUniqueId}", (
            (int)AppConstants.LogID.LOGID_APP) + ".UI.FnosItemListViewModel.FnosItemListViewModel",
            lineNumber: 25);
    }

    public void RefreshPageData()
    {
        if (this.RefreshPageHandler != null)
        {
            this.RefreshPageHandler();
        }
    }

    private static class AppConstants
    {
        public enum LogID
        {
            LOGID_APP,
        }
    }
}
