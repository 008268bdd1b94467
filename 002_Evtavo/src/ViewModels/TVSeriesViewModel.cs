/*
 * View model for the TV series list page, exposing loading flags for the page to bind to and a
 * refresh event that the page subscribes to.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;

namespace Evtavo.ViewModels;

public partial class TVSeriesViewModel : ObservableRecipient, INavigationApiCall
{
    public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;

    [ObservableProperty]
    public bool isShowLoadingProgress = false;

    [ObservableProperty]
    public bool isLoadingNextPageProgress = false;

    public TVSeriesViewModel()
    {

    }

    /// <summary>
    /// 刷新页面数据，用于搜刮后的刷新
    /// </summary>
    public void RefreshPageData()
    {
        // Does nothing if no handler is attached.
        this.RefreshPageHandler?.Invoke();
    }
}
